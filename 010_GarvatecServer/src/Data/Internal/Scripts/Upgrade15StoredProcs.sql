-- 1.5: the event queue, session analysis and log events.
-- Records how far a session has been analysed.
CREATE OR ALTER PROCEDURE msp_SessionAnalysisSet
    @i_uidSessionId UNIQUEIDENTIFIER,
    @i_strAnalysisVersion NVARCHAR(4000),
    @i_strOsFamilyName NVARCHAR(4000),
    @i_strOsEditionName NVARCHAR(4000),
    @i_strOsServicePack NVARCHAR(4000),
    @i_lLastSequence BIGINT,
    @i_bHasLocation BIT,
    @i_strCountry NVARCHAR(4000),
    @i_strState NVARCHAR(4000),
    @i_strCity NVARCHAR(4000),
    @i_strPostalCode NVARCHAR(4000),
    @i_intTimeZoneOffset INT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    INSERT OR REPLACE INTO Session_Analysis (Session_Id, Analysis_Version, OS_Family_Name, OS_Edition_Name, OS_Service_Pack, Last_Sequence,
        Has_Location, Country, State, City, Postal_Code, Time_Zone_Offset, Updated_Dt, Updated_Dt_Offset)
    VALUES (@i_uidSessionId, @i_strAnalysisVersion, @i_strOsFamilyName, @i_strOsEditionName, @i_strOsServicePack, @i_lLastSequence,
        @i_bHasLocation, @i_strCountry, @i_strState, @i_strCity, @i_strPostalCode, @i_intTimeZoneOffset, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER));
END
GO

-- Starts a session's analysis over and returns the sequence it restarts from.
CREATE OR ALTER PROCEDURE msp_SessionAnalysisReset
    @i_uidSessionId UNIQUEIDENTIFIER,
    @i_strAnalysisVersion NVARCHAR(4000),
    @i_strOsFamilyName NVARCHAR(4000),
    @i_strOsEditionName NVARCHAR(4000),
    @i_strOsServicePack NVARCHAR(4000),
    @i_bHasLocation BIT,
    @i_strCountry NVARCHAR(4000),
    @i_strState NVARCHAR(4000),
    @i_strCity NVARCHAR(4000),
    @i_strPostalCode NVARCHAR(4000),
    @i_intTimeZoneOffset INT,
    @o_lResult BIGINT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    -- The analysis starts over from the first packet, and every fragment waits for analysis again.
    INSERT OR REPLACE INTO Session_Analysis (Session_Id, Analysis_Version, OS_Family_Name, OS_Edition_Name, OS_Service_Pack, Last_Sequence,
        Has_Location, Country, State, City, Postal_Code, Time_Zone_Offset, Updated_Dt, Updated_Dt_Offset)
    VALUES (@i_uidSessionId, @i_strAnalysisVersion, @i_strOsFamilyName, @i_strOsEditionName, @i_strOsServicePack, 0,
        @i_bHasLocation, @i_strCountry, @i_strState, @i_strCity, @i_strPostalCode, @i_intTimeZoneOffset, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER));
    UPDATE Session_Fragment_File SET Analysis_Required = 1 WHERE FK_Session_Id = @i_uidSessionId;
    DELETE FROM Exception_Info WHERE FK_Log_Event_Id IN (SELECT Log_Event_Id FROM Log_Event WHERE FK_Session_Id = @i_uidSessionId);
    DELETE FROM Log_Event WHERE FK_Session_Id = @i_uidSessionId;
    DELETE FROM Metric_Instance WHERE FK_Session_Id = @i_uidSessionId;
    SET @o_lResult = 0;
END
GO

-- Records a log event of a session and files it under the session event with the same fingerprint.
CREATE OR ALTER PROCEDURE msp_LogEventSet
    @i_uidSessionId UNIQUEIDENTIFIER,
    @i_strSeverityName NVARCHAR(4000),
    @i_strClassName NVARCHAR(4000),
    @i_strCategoryName NVARCHAR(4000),
    @i_strCaption NVARCHAR(4000),
    @i_strTitle NVARCHAR(4000),
    @i_strCaptionHash NVARCHAR(4000),
    @i_strDetailHash NVARCHAR(4000),
    @i_intOccurrences INT,
    @i_dtFirstOccurrenceDt DATETIME,
    @i_intFirstOccurrenceDtOffset INT,
    @i_dtLastOccurrenceDt DATETIME,
    @i_intLastOccurrenceDtOffset INT,
    @i_strDescription NVARCHAR(4000),
    @i_strDetails NVARCHAR(4000),
    @i_strMethodName NVARCHAR(4000),
    @i_strFileName NVARCHAR(4000),
    @i_intLineNumber INT,
    @o_uidEventIssueId UNIQUEIDENTIFIER OUTPUT,
    @o_uidLogEventId UNIQUEIDENTIFIER OUTPUT,
    @o_uidSessionEventId UNIQUEIDENTIFIER OUTPUT,
    @o_uidIssueId UNIQUEIDENTIFIER OUTPUT,
    @o_bIsNew BIT OUTPUT,
    @o_bIsNewSessionEvent BIT OUTPUT,
    @o_bIsSuppressed BIT OUTPUT,
    @o_bAddedToReview BIT OUTPUT,
    @o_bExceptionInfoChanged BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    DECLARE @l_ApplicationId UNIQUEIDENTIFIER;
    DECLARE @l_VersionId UNIQUEIDENTIFIER;
    DECLARE @l_ClientHostId UNIQUEIDENTIFIER;
    SELECT @l_ApplicationId = FK_Application_Id, @l_VersionId = FK_Application_Version_Id FROM Session_Categorization WHERE Session_Id = @i_uidSessionId;
    SET @l_ClientHostId = (SELECT FK_Client_Host_Id FROM Client_Host_Session WHERE FK_Session_Id = @i_uidSessionId LIMIT 1);
    IF @l_ApplicationId IS NULL BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'The session has not been categorized: ' || quote(@i_uidSessionId);
        RETURN;
    END;
    -- The session event is the application's event with the same fingerprint.
    SET @o_uidSessionEventId = (SELECT Session_Event_Id FROM Session_Event WHERE FK_Application_Id = @l_ApplicationId AND Detail_Hash = @i_strDetailHash);
    SET @o_bIsNewSessionEvent = 0;
    SET @o_bAddedToReview = 0;
    IF @o_uidSessionEventId IS NULL BEGIN
        SET @o_uidSessionEventId = randomblob(16);
        SET @o_bIsNewSessionEvent = 1;
        INSERT INTO Session_Event (Session_Event_Id, FK_Application_Id, Detail_Hash, Caption_Hash, Caption, Severity_Name, Occurrence_Count,
            First_Occurred_Dt, First_Occurred_Dt_Offset, Last_Occurred_Dt, Last_Occurred_Dt_Offset, FK_First_Version_Id, FK_Last_Version_Id,
            FK_Last_Client_Host_Id, Is_Suppressed, Needs_Review, Added_Dt, Added_Dt_Offset)
        VALUES (@o_uidSessionEventId, @l_ApplicationId, @i_strDetailHash, @i_strCaptionHash, @i_strTitle, @i_strSeverityName, 0,
            @i_dtFirstOccurrenceDt, @i_intFirstOccurrenceDtOffset, @i_dtLastOccurrenceDt, @i_intLastOccurrenceDtOffset, @l_VersionId, @l_VersionId,
            @l_ClientHostId, 0, 1, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER));
        UPDATE Session_Event SET FK_Log_Message_Severity_Id = (SELECT Log_Message_Severity_Id FROM Log_Message_Severity WHERE Name = @i_strSeverityName)
            WHERE Session_Event_Id = @o_uidSessionEventId;
        INSERT INTO Session_Event_Review (Session_Event_Id, Added_Dt, Added_Dt_Offset)
        VALUES (@o_uidSessionEventId, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER));
        SET @o_bAddedToReview = 1;
    END;
    -- The log event is the session's event with the same fingerprint.
    SET @o_uidLogEventId = (SELECT Log_Event_Id FROM Log_Event WHERE FK_Session_Id = @i_uidSessionId AND Detail_Hash = @i_strDetailHash);
    IF @o_uidLogEventId IS NULL BEGIN
        SET @o_uidLogEventId = randomblob(16);
        SET @o_bIsNew = 1;
        SET @o_bExceptionInfoChanged = 1;
        INSERT INTO Log_Event (Log_Event_Id, FK_Session_Id, FK_Session_Event_Id, Severity_Name, Class_Name, Category_Name, Caption, Title,
            Caption_Hash, Detail_Hash, Occurrences, First_Occurrence_Dt, First_Occurrence_Dt_Offset, Last_Occurrence_Dt, Last_Occurrence_Dt_Offset,
            Description, Details, Method_Name, File_Name, Line_Number)
        VALUES (@o_uidLogEventId, @i_uidSessionId, @o_uidSessionEventId, @i_strSeverityName, @i_strClassName, @i_strCategoryName, @i_strCaption, @i_strTitle,
            @i_strCaptionHash, @i_strDetailHash, @i_intOccurrences, @i_dtFirstOccurrenceDt, @i_intFirstOccurrenceDtOffset, @i_dtLastOccurrenceDt,
            @i_intLastOccurrenceDtOffset, @i_strDescription, @i_strDetails, @i_strMethodName, @i_strFileName, @i_intLineNumber);
        UPDATE Log_Event SET FK_Log_Message_Severity_Id = (SELECT Log_Message_Severity_Id FROM Log_Message_Severity WHERE Name = @i_strSeverityName)
            WHERE Log_Event_Id = @o_uidLogEventId;
        UPDATE Session_Event SET Occurrence_Count = Occurrence_Count + @i_intOccurrences, FK_Last_Log_Event_Id = @o_uidLogEventId WHERE Session_Event_Id = @o_uidSessionEventId;
    END ELSE BEGIN
        SET @o_bIsNew = 0;
        SET @o_bExceptionInfoChanged = 0;
        UPDATE Session_Event SET Occurrence_Count = Occurrence_Count - (SELECT Occurrences FROM Log_Event WHERE Log_Event_Id = @o_uidLogEventId) + @i_intOccurrences
            WHERE Session_Event_Id = @o_uidSessionEventId;
        UPDATE Log_Event SET Occurrences = @i_intOccurrences, Last_Occurrence_Dt = @i_dtLastOccurrenceDt, Last_Occurrence_Dt_Offset = @i_intLastOccurrenceDtOffset
            WHERE Log_Event_Id = @o_uidLogEventId;
    END;
    UPDATE Session_Event
    SET Last_Occurred_Dt = @i_dtLastOccurrenceDt, Last_Occurred_Dt_Offset = @i_intLastOccurrenceDtOffset, FK_Last_Version_Id = @l_VersionId,
        FK_Last_Client_Host_Id = IFNULL(@l_ClientHostId, FK_Last_Client_Host_Id)
    WHERE Session_Event_Id = @o_uidSessionEventId AND Last_Occurred_Dt <= @i_dtLastOccurrenceDt;
    SELECT @o_uidIssueId = FK_Issue_Id, @o_uidEventIssueId = FK_Issue_Id, @o_bIsSuppressed = Is_Suppressed
    FROM Session_Event WHERE Session_Event_Id = @o_uidSessionEventId;
END
GO

-- Removes the exceptions of a log event.
CREATE OR ALTER PROCEDURE msp_ExceptionInfosRemove
    @i_uidLogEventId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    DELETE FROM Exception_Info WHERE FK_Log_Event_Id = @i_uidLogEventId;
END
GO

-- Adds one exception (outermost first) of a log event.
CREATE OR ALTER PROCEDURE msp_ExceptionInfoAdd
    @i_uidId UNIQUEIDENTIFIER,
    @i_uidLogEventId UNIQUEIDENTIFIER,
    @i_intSequence INT,
    @i_strTypeName NVARCHAR(4000),
    @i_strSource NVARCHAR(4000),
    @i_strMessage NVARCHAR(4000),
    @i_strStackTrace NVARCHAR(4000),
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    INSERT INTO Exception_Info (Exception_Info_Id, FK_Log_Event_Id, Sequence, Type_Name, Source, Message, Stack_Trace)
    VALUES (@i_uidId, @i_uidLogEventId, @i_intSequence, @i_strTypeName, @i_strSource, @i_strMessage, @i_strStackTrace);
END
GO

-- Queues a processing event; with duplicates refused an equal waiting event is reused.
CREATE OR ALTER PROCEDURE msp_EventQueueAdd
    @i_uidRepositoryId UNIQUEIDENTIFIER,
    @i_strSourceName NVARCHAR(4000),
    @i_strEventName NVARCHAR(4000),
    @i_uidSourceItemId UNIQUEIDENTIFIER,
    @i_uidSourceUserId UNIQUEIDENTIFIER,
    @i_bAllowDuplicateEvent BIT,
    @o_lQueueIdent BIGINT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_lQueueIdent = NULL;
    IF @i_bAllowDuplicateEvent = 0 BEGIN
        SET @o_lQueueIdent = (SELECT Event_Queue_Ident FROM Event_Queue WHERE FK_Repository_Id = @i_uidRepositoryId
            AND Source_Name = @i_strSourceName AND Source_Event_Name = @i_strEventName AND Source_Item_Id IS @i_uidSourceItemId
            AND In_Process = 0 AND Held = 0 LIMIT 1);
    END;
    IF @o_lQueueIdent IS NULL BEGIN
        INSERT INTO Event_Queue (FK_Repository_Id, Source_Name, Source_Event_Name, Source_Item_Id, Source_User_Id, Queue_Entry_Dt, In_Process, Held)
        VALUES (@i_uidRepositoryId, @i_strSourceName, @i_strEventName, @i_uidSourceItemId, @i_uidSourceUserId, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), 0, 0);
        SET @o_lQueueIdent = last_insert_rowid();
    END;
END
GO

-- Hands the oldest waiting event to the named worker; the identity is null when none waits.
CREATE OR ALTER PROCEDURE msp_EventQueueDequeue
    @i_strProcessingHost NVARCHAR(4000),
    @i_intProcessingPid INT,
    @o_lQueueIdent BIGINT OUTPUT,
    @o_uidRepositoryId UNIQUEIDENTIFIER OUTPUT,
    @o_strSourceName NVARCHAR(4000) OUTPUT,
    @o_strEventName NVARCHAR(4000) OUTPUT,
    @o_uidSourceItemId UNIQUEIDENTIFIER OUTPUT,
    @o_uidSourceUserId UNIQUEIDENTIFIER OUTPUT,
    @o_dtQueueEntryDt DATETIME OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_lQueueIdent = (SELECT Event_Queue_Ident FROM Event_Queue WHERE In_Process = 0 AND Held = 0 ORDER BY Event_Queue_Ident LIMIT 1);
    IF @o_lQueueIdent IS NOT NULL BEGIN
        UPDATE Event_Queue SET In_Process = 1, Processing_Host = @i_strProcessingHost, Processing_Pid = @i_intProcessingPid
        WHERE Event_Queue_Ident = @o_lQueueIdent;
        SELECT @o_uidRepositoryId = FK_Repository_Id, @o_strSourceName = Source_Name, @o_strEventName = Source_Event_Name,
               @o_uidSourceItemId = Source_Item_Id, @o_uidSourceUserId = Source_User_Id, @o_dtQueueEntryDt = Queue_Entry_Dt
        FROM Event_Queue WHERE Event_Queue_Ident = @o_lQueueIdent;
    END;
END
GO

-- Holds an event back until it is requeued.
CREATE OR ALTER PROCEDURE msp_EventQueuePend
    @i_lQueueIdent BIGINT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    UPDATE Event_Queue SET Held = 1, In_Process = 0 WHERE Event_Queue_Ident = @i_lQueueIdent;
END
GO

-- Removes a processed event.
CREATE OR ALTER PROCEDURE msp_EventQueueRemove
    @i_lQueueIdent BIGINT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    DELETE FROM Event_Queue WHERE Event_Queue_Ident = @i_lQueueIdent;
END
GO

-- Puts the events a worker holds back in the queue.
CREATE OR ALTER PROCEDURE msp_EventQueueRequeue
    @i_strProcessingHost NVARCHAR(4000),
    @i_intProcessingPid INT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    UPDATE Event_Queue SET In_Process = 0, Processing_Host = NULL, Processing_Pid = NULL
    WHERE Processing_Host = @i_strProcessingHost AND Processing_Pid = @i_intProcessingPid;
END
GO

-- Puts every held event of a repository back in the queue.
CREATE OR ALTER PROCEDURE msp_EventQueueRepositoryRequeue
    @i_uidRepositoryId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    UPDATE Event_Queue SET In_Process = 0, Held = 0, Processing_Host = NULL, Processing_Pid = NULL WHERE FK_Repository_Id = @i_uidRepositoryId;
END
GO
