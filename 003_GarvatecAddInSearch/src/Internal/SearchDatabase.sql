-- The search index's schema on SQL Server (2008 or later, with the Full-Text Search engine), for the database named in
-- the add-in's configuration. SearchRepository calls the three procedures at the end; run this script once in an empty
-- database (e.g. sqlcmd -S <server> -d <database> -i SearchDatabase.sql).
--
-- Each distinct text (a caption, description, details or exception of a message) is stored once in LogContent and
-- full-text indexed there; SessionLogContent records in which sessions it occurred, how often and when.

SET ANSI_NULLS ON;
SET QUOTED_IDENTIFIER ON;
GO

CREATE TABLE dbo.LogContent
(
    LogContentId bigint IDENTITY(1, 1) NOT NULL,
    DataElementName nvarchar(50) NOT NULL,
    DataContent nvarchar(max) NOT NULL,
    -- Finds an existing text without comparing every row; the full text is compared among the rows sharing the hash.
    ContentHash AS CAST(HASHBYTES('SHA1', CAST(LEFT(DataContent, 4000) AS nvarchar(4000))) AS binary(20)) PERSISTED,
    CONSTRAINT PK_LogContent PRIMARY KEY CLUSTERED (LogContentId)
);
GO

CREATE NONCLUSTERED INDEX IX_LogContent_Hash ON dbo.LogContent (DataElementName, ContentHash);
GO

CREATE TABLE dbo.SessionLogContent
(
    SessionId uniqueidentifier NOT NULL,
    LogContentId bigint NOT NULL,
    FirstOccurrence datetimeoffset(7) NOT NULL,
    LastOccurrence datetimeoffset(7) NOT NULL,
    Occurrences int NOT NULL,
    CONSTRAINT PK_SessionLogContent PRIMARY KEY CLUSTERED (SessionId, LogContentId),
    CONSTRAINT FK_SessionLogContent_LogContent FOREIGN KEY (LogContentId) REFERENCES dbo.LogContent (LogContentId)
);
GO

CREATE NONCLUSTERED INDEX IX_SessionLogContent_LogContent ON dbo.SessionLogContent (LogContentId);
GO

CREATE FULLTEXT CATALOG LogContentCatalog;
GO

-- Changes are tracked automatically, so added texts become searchable shortly after they are stored.
CREATE FULLTEXT INDEX ON dbo.LogContent (DataContent) KEY INDEX PK_LogContent ON LogContentCatalog WITH CHANGE_TRACKING AUTO;
GO

-- Removes a session from the index, and the texts no other session has.
CREATE PROCEDURE dbo.msp_SessionRemove
    @SessionId uniqueidentifier
AS
BEGIN
    SET NOCOUNT ON;

    DECLARE @Removed TABLE (LogContentId bigint PRIMARY KEY);

    BEGIN TRANSACTION;

    DELETE FROM dbo.SessionLogContent
    OUTPUT deleted.LogContentId INTO @Removed
    WHERE SessionId = @SessionId;

    DELETE content
    FROM dbo.LogContent AS content
    INNER JOIN @Removed AS removed ON removed.LogContentId = content.LogContentId
    WHERE NOT EXISTS (SELECT 1 FROM dbo.SessionLogContent AS other WHERE other.LogContentId = content.LogContentId);

    COMMIT TRANSACTION;
END
GO

-- Records that a text occurred in a session; adding the same text of a session again replaces its counts.
CREATE PROCEDURE dbo.msp_LogContentAdd
    @SessionId uniqueidentifier,
    @DataElementName nvarchar(50),
    @DataContent nvarchar(max),
    @FirstOccurrence datetimeoffset(7),
    @LastOccurrence datetimeoffset(7),
    @Occurrences int
AS
BEGIN
    SET NOCOUNT ON;

    DECLARE @Hash binary(20) = CAST(HASHBYTES('SHA1', CAST(LEFT(@DataContent, 4000) AS nvarchar(4000))) AS binary(20));
    DECLARE @LogContentId bigint;

    BEGIN TRANSACTION;

    -- The lock keeps two sessions adding the same new text from storing it twice.
    SELECT @LogContentId = LogContentId
    FROM dbo.LogContent WITH (UPDLOCK, HOLDLOCK)
    WHERE DataElementName = @DataElementName AND ContentHash = @Hash AND DataContent = @DataContent;

    IF @LogContentId IS NULL
    BEGIN
        INSERT INTO dbo.LogContent (DataElementName, DataContent) VALUES (@DataElementName, @DataContent);
        SET @LogContentId = SCOPE_IDENTITY();
    END

    UPDATE dbo.SessionLogContent
    SET FirstOccurrence = @FirstOccurrence, LastOccurrence = @LastOccurrence, Occurrences = @Occurrences
    WHERE SessionId = @SessionId AND LogContentId = @LogContentId;

    IF @@ROWCOUNT = 0
    BEGIN
        INSERT INTO dbo.SessionLogContent (SessionId, LogContentId, FirstOccurrence, LastOccurrence, Occurrences)
        VALUES (@SessionId, @LogContentId, @FirstOccurrence, @LastOccurrence, @Occurrences);
    END

    COMMIT TRANSACTION;
END
GO

-- Finds the texts matching a full-text search condition. The first result set holds one row per text (most
-- occurrences first), the second the sessions each text occurred in; both keep only occurrences within the session
-- and time range filters (a null filter does not restrict).
CREATE PROCEDURE dbo.msp_LogContentSearch
    @SearchCondition nvarchar(4000),
    @TopNResults int,
    @SessionIdFilter uniqueidentifier = NULL,
    @DataElementNameFilter nvarchar(50) = NULL,
    @TimeRangeStart datetimeoffset(7) = NULL,
    @TimeRangeEnd datetimeoffset(7) = NULL
AS
BEGIN
    SET NOCOUNT ON;

    DECLARE @Matches TABLE
    (
        LogContentId bigint PRIMARY KEY,
        DataElementName nvarchar(50) NOT NULL,
        DataContent nvarchar(max) NOT NULL,
        Sessions int NOT NULL,
        Occurrences int NOT NULL,
        FirstOccurrence datetimeoffset(7) NOT NULL,
        LastOccurrence datetimeoffset(7) NOT NULL
    );

    INSERT INTO @Matches (LogContentId, DataElementName, DataContent, Sessions, Occurrences, FirstOccurrence, LastOccurrence)
    SELECT TOP (@TopNResults)
        content.LogContentId, content.DataElementName, content.DataContent,
        COUNT(*), SUM(link.Occurrences), MIN(link.FirstOccurrence), MAX(link.LastOccurrence)
    FROM dbo.LogContent AS content
    INNER JOIN dbo.SessionLogContent AS link ON link.LogContentId = content.LogContentId
    WHERE CONTAINS(content.DataContent, @SearchCondition)
        AND (@DataElementNameFilter IS NULL OR content.DataElementName = @DataElementNameFilter)
        AND (@SessionIdFilter IS NULL OR link.SessionId = @SessionIdFilter)
        AND (@TimeRangeStart IS NULL OR link.LastOccurrence >= @TimeRangeStart)
        AND (@TimeRangeEnd IS NULL OR link.FirstOccurrence <= @TimeRangeEnd)
    GROUP BY content.LogContentId, content.DataElementName, content.DataContent
    ORDER BY SUM(link.Occurrences) DESC, content.LogContentId;

    SELECT LogContentId, DataElementName, DataContent, Sessions, Occurrences, FirstOccurrence, LastOccurrence
    FROM @Matches
    ORDER BY Occurrences DESC, LogContentId;

    SELECT link.LogContentId, link.SessionId, link.FirstOccurrence, link.LastOccurrence, link.Occurrences
    FROM dbo.SessionLogContent AS link
    INNER JOIN @Matches AS matches ON matches.LogContentId = link.LogContentId
    WHERE (@SessionIdFilter IS NULL OR link.SessionId = @SessionIdFilter)
        AND (@TimeRangeStart IS NULL OR link.LastOccurrence >= @TimeRangeStart)
        AND (@TimeRangeEnd IS NULL OR link.FirstOccurrence <= @TimeRangeEnd)
    ORDER BY link.LogContentId, link.FirstOccurrence;
END
GO
