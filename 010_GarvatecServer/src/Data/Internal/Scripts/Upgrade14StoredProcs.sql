-- 1.4: client repositories and the mailbox.
-- Adds a client repository or updates it when it exists.
CREATE OR ALTER PROCEDURE msp_ClientRepositorySet
    @i_uidId UNIQUEIDENTIFIER,
    @i_strHostName NVARCHAR(4000),
    @i_strComputerKey NVARCHAR(4000),
    @i_lSessionsVersion BIGINT,
    @i_strPublicKey NVARCHAR(4000),
    @i_strStatusName NVARCHAR(4000),
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF EXISTS (SELECT 1 FROM Client_Repository WHERE Client_Repository_Id = @i_uidId) BEGIN
    UPDATE Client_Repository
    SET Host_Name = @i_strHostName, Computer_Key = @i_strComputerKey, Sessions_Version = @i_lSessionsVersion,
        Public_Key = @i_strPublicKey, Status_Name = @i_strStatusName, Updated_Dt = strftime('%Y-%m-%d %H:%M:%f0000', 'now'), Updated_Dt_Offset = CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER)
    WHERE Client_Repository_Id = @i_uidId;
    END ELSE BEGIN
    INSERT INTO Client_Repository (Client_Repository_Id, Host_Name, Computer_Key, Sessions_Version, Public_Key, Status_Name,
        Added_Dt, Added_Dt_Offset, Updated_Dt, Updated_Dt_Offset)
    VALUES (@i_uidId, @i_strHostName, @i_strComputerKey, @i_lSessionsVersion, @i_strPublicKey, @i_strStatusName, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER), strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER));
    END;
END
GO

-- Updates an existing client repository.
CREATE OR ALTER PROCEDURE msp_ClientRepositoryUpdate
    @i_uidId UNIQUEIDENTIFIER,
    @i_strHostName NVARCHAR(4000),
    @i_strComputerKey NVARCHAR(4000),
    @i_lSessionsVersion BIGINT,
    @i_strPublicKey NVARCHAR(4000),
    @i_strStatusName NVARCHAR(4000),
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Client_Repository WHERE Client_Repository_Id = @i_uidId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no client repository with the id ' || quote(@i_uidId);
        RETURN;
    END;
    UPDATE Client_Repository
    SET Host_Name = @i_strHostName, Computer_Key = @i_strComputerKey, Sessions_Version = @i_lSessionsVersion,
        Public_Key = @i_strPublicKey, Status_Name = @i_strStatusName, Updated_Dt = strftime('%Y-%m-%d %H:%M:%f0000', 'now'), Updated_Dt_Offset = CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER)
    WHERE Client_Repository_Id = @i_uidId;
END
GO

-- Reads a client repository; an unknown id is an error.
CREATE OR ALTER PROCEDURE msp_ClientRepositoryGet
    @i_uidId UNIQUEIDENTIFIER,
    @o_strHostName NVARCHAR(4000) OUTPUT,
    @o_strComputerKey NVARCHAR(4000) OUTPUT,
    @o_dtAddedDt DATETIME OUTPUT,
    @o_intAddedDtOffset INT OUTPUT,
    @o_dtUpdatedDt DATETIME OUTPUT,
    @o_intUpdatedDtOffset INT OUTPUT,
    @o_lSessionsVersion BIGINT OUTPUT,
    @o_strPublicKey NVARCHAR(4000) OUTPUT,
    @o_strStatusName NVARCHAR(4000) OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Client_Repository WHERE Client_Repository_Id = @i_uidId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no client repository with the id ' || quote(@i_uidId);
        RETURN;
    END;
    SELECT @o_strHostName = Host_Name, @o_strComputerKey = Computer_Key, @o_dtAddedDt = Added_Dt, @o_intAddedDtOffset = Added_Dt_Offset,
           @o_dtUpdatedDt = Updated_Dt, @o_intUpdatedDtOffset = Updated_Dt_Offset, @o_lSessionsVersion = Sessions_Version,
           @o_strPublicKey = Public_Key, @o_strStatusName = Status_Name
    FROM Client_Repository WHERE Client_Repository_Id = @i_uidId;
END
GO

-- True when the client repository is known.
CREATE OR ALTER PROCEDURE msp_ClientRepositoryExists
    @i_uidId UNIQUEIDENTIFIER,
    @o_bResult BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_bResult = EXISTS (SELECT 1 FROM Client_Repository WHERE Client_Repository_Id = @i_uidId);
END
GO

-- Removes a client repository.
CREATE OR ALTER PROCEDURE msp_ClientRepositoryRemove
    @i_uidId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    DELETE FROM Client_Repository WHERE Client_Repository_Id = @i_uidId;
END
GO

-- Lists every client repository.
CREATE OR ALTER PROCEDURE msp_ClientRepositorysGet
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT Client_Repository_Id, Host_Name, Computer_Key, Sessions_Version, Public_Key, Status_Name,
           Added_Dt, Added_Dt_Offset, Updated_Dt, Updated_Dt_Offset
    FROM Client_Repository ORDER BY Host_Name COLLATE NOCASE;
END
GO

-- Lists every client repository with the number and size of the sessions it sent.
CREATE OR ALTER PROCEDURE msp_ClientRepositoryStatisticsGet
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT r.Client_Repository_Id, r.Host_Name, r.Status_Name, r.Updated_Dt,
           (SELECT COUNT(*) FROM Client_Host_Session chs JOIN Session s ON s.Session_Id = chs.FK_Session_Id
                WHERE chs.FK_Client_Host_Id = r.Client_Repository_Id AND s.Deleted = 0) AS Session_Count,
           (SELECT IFNULL(SUM(f.File_Size), 0) FROM Client_Host_Session chs JOIN Session_File f ON f.Session_Id = chs.FK_Session_Id
                WHERE chs.FK_Client_Host_Id = r.Client_Repository_Id)
         + (SELECT IFNULL(SUM(g.File_Size), 0) FROM Client_Host_Session chs JOIN Session_Fragment_File g ON g.FK_Session_Id = chs.FK_Session_Id
                WHERE chs.FK_Client_Host_Id = r.Client_Repository_Id) AS Total_Bytes
    FROM Client_Repository r ORDER BY r.Host_Name COLLATE NOCASE;
END
GO

-- True when the mailbox exists.
CREATE OR ALTER PROCEDURE msp_MailboxExists
    @i_uidId UNIQUEIDENTIFIER,
    @o_bResult BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_bResult = EXISTS (SELECT 1 FROM Mailbox WHERE Mailbox_Id = @i_uidId);
END
GO

-- Reads a mailbox.
CREATE OR ALTER PROCEDURE msp_MailboxGet
    @i_uidId UNIQUEIDENTIFIER,
    @o_strServer NVARCHAR(4000) OUTPUT,
    @o_intPort INT OUTPUT,
    @o_strUserName NVARCHAR(4000) OUTPUT,
    @o_strPassword NVARCHAR(4000) OUTPUT,
    @o_bUseSsl BIT OUTPUT,
    @o_dtUpdatedDt DATETIME OUTPUT,
    @o_intUpdatedDtOffset INT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Mailbox WHERE Mailbox_Id = @i_uidId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no mailbox with the id ' || quote(@i_uidId);
        RETURN;
    END;
    SELECT @o_strServer = Server, @o_intPort = Port, @o_strUserName = User_Name, @o_strPassword = Password, @o_bUseSsl = Use_Ssl,
           @o_dtUpdatedDt = Updated_Dt, @o_intUpdatedDtOffset = Updated_Dt_Offset
    FROM Mailbox WHERE Mailbox_Id = @i_uidId;
END
GO

-- Adds a mailbox or updates it when it exists.
CREATE OR ALTER PROCEDURE msp_MailboxSet
    @i_uidId UNIQUEIDENTIFIER,
    @i_strServer NVARCHAR(4000),
    @i_intPort INT,
    @i_strUserName NVARCHAR(4000),
    @i_strPassword NVARCHAR(4000),
    @i_bUseSsl BIT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    INSERT OR REPLACE INTO Mailbox (Mailbox_Id, Server, Port, User_Name, Password, Use_Ssl, Updated_Dt, Updated_Dt_Offset)
    VALUES (@i_uidId, @i_strServer, @i_intPort, @i_strUserName, @i_strPassword, @i_bUseSsl, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER));
END
GO

-- Removes a mailbox and its tracking; false when there was none.
CREATE OR ALTER PROCEDURE msp_MailboxRemove
    @i_uidId UNIQUEIDENTIFIER,
    @o_bResult BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_bResult = EXISTS (SELECT 1 FROM Mailbox WHERE Mailbox_Id = @i_uidId);
    DELETE FROM Mailbox_Tracking WHERE Mailbox_Id = @i_uidId;
    DELETE FROM Mailbox WHERE Mailbox_Id = @i_uidId;
END
GO

-- True when the mailbox has been checked at least once.
CREATE OR ALTER PROCEDURE msp_MailboxTrackingExists
    @i_uidId UNIQUEIDENTIFIER,
    @o_bResult BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_bResult = EXISTS (SELECT 1 FROM Mailbox_Tracking WHERE Mailbox_Id = @i_uidId);
END
GO

-- Reads the outcome of the last mailbox check.
CREATE OR ALTER PROCEDURE msp_MailboxTrackingGet
    @i_uidId UNIQUEIDENTIFIER,
    @o_dtLastContactDt DATETIME OUTPUT,
    @o_intLastContactDtOffset INT OUTPUT,
    @o_bIsError BIT OUTPUT,
    @o_strStatusMessage NVARCHAR(4000) OUTPUT,
    @o_dtUpdatedDt DATETIME OUTPUT,
    @o_intUpdatedDtOffset INT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Mailbox_Tracking WHERE Mailbox_Id = @i_uidId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no mailbox tracking with the id ' || quote(@i_uidId);
        RETURN;
    END;
    SELECT @o_dtLastContactDt = Last_Contact_Dt, @o_intLastContactDtOffset = Last_Contact_Dt_Offset,
           @o_bIsError = Error, @o_strStatusMessage = Status_Message, @o_dtUpdatedDt = Updated_Dt, @o_intUpdatedDtOffset = Updated_Dt_Offset
    FROM Mailbox_Tracking WHERE Mailbox_Id = @i_uidId;
END
GO

-- Records the outcome of a mailbox check.
CREATE OR ALTER PROCEDURE msp_MailboxTrackingSet
    @i_uidId UNIQUEIDENTIFIER,
    @i_dtLastContactDt DATETIME,
    @i_intLastContactDtOffset INT,
    @i_bIsError BIT,
    @i_strStatusMessage NVARCHAR(4000),
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    INSERT OR REPLACE INTO Mailbox_Tracking (Mailbox_Id, Last_Contact_Dt, Last_Contact_Dt_Offset, Error, Status_Message, Updated_Dt, Updated_Dt_Offset)
    VALUES (@i_uidId, @i_dtLastContactDt, @i_intLastContactDtOffset, @i_bIsError, @i_strStatusMessage, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER));
END
GO
