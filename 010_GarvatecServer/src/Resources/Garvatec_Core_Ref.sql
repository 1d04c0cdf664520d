-- The management database of a multitenant hub, for SQL Server, at version 1.0: the tenants'
-- repositories and where they are kept, the hub's clusters and servers, the users shared by the
-- tenants, the event queue, and the stored procedures the management data layer calls.
-- Garvatec_Core_Ref_Data.sql beside this file adds the reference rows and the schema version; the
-- resources Garvatec_Core_Ref.sql.gz and Garvatec_Core_Ref_Data.sql.gz are these files gzipped.

CREATE TABLE Repository_Attribute (
    Attribute_Name NVARCHAR(50) NOT NULL PRIMARY KEY,
    Caption NVARCHAR(80) NOT NULL,
    Description NVARCHAR(1024) NULL,
    String_Value NVARCHAR(1024) NULL,
    Numeric_Value INT NULL,
    DateTime_Value DATETIME NULL
);

CREATE TABLE Server_Status (
    PK_Server_Status_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE User_Type (
    PK_User_Type_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Database_Server (
    PK_Database_Server_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Server_Instance_Name NVARCHAR(256) NOT NULL,
    Database_Prefix NVARCHAR(50) NULL,
    Use_Integrated_Auth BIT NOT NULL DEFAULT 1,
    Sql_User NVARCHAR(120) NULL,
    Sql_Password NVARCHAR(120) NULL
);

CREATE TABLE Storage_Server (
    PK_Storage_Server_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Server_Unc_Path NVARCHAR(1024) NOT NULL,
    User_Name NVARCHAR(120) NULL,
    Password NVARCHAR(120) NULL
);

CREATE TABLE Cluster (
    PK_Cluster_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Caption NVARCHAR(120) NULL,
    Description NVARCHAR(1024) NULL,
    External_Dns_Name NVARCHAR(256) NOT NULL,
    Port INT NULL,
    FK_Default_Database_Server_Id UNIQUEIDENTIFIER NOT NULL REFERENCES Database_Server (PK_Database_Server_Id),
    FK_Default_Storage_Server_Id UNIQUEIDENTIFIER NOT NULL REFERENCES Storage_Server (PK_Storage_Server_Id),
    Supports_Ssl BIT NOT NULL DEFAULT 0,
    FK_Status_Id UNIQUEIDENTIFIER NOT NULL REFERENCES Server_Status (PK_Server_Status_Id),
    Application_Base_Directory NVARCHAR(256) NULL
);

CREATE TABLE Application_Server (
    PK_Application_Server_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(120) NOT NULL UNIQUE,
    FK_Cluster_Id UNIQUEIDENTIFIER NOT NULL REFERENCES Cluster (PK_Cluster_Id),
    Supports_Transport BIT NOT NULL DEFAULT 1,
    Supports_Background_Tasks BIT NOT NULL DEFAULT 1,
    FK_Status_Id UNIQUEIDENTIFIER NOT NULL REFERENCES Server_Status (PK_Server_Status_Id)
);

CREATE TABLE Repository_Redirect (
    PK_Repository_Redirect_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Use_Garvatec_Sds BIT NOT NULL DEFAULT 0,
    Customer_Name NVARCHAR(50) NULL,
    Host_Name NVARCHAR(256) NULL,
    Port INT NULL,
    Use_Ssl BIT NULL,
    Application_Base_Directory NVARCHAR(256) NULL
);

CREATE TABLE Repository (
    PK_Repository_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    FK_Status_Id UNIQUEIDENTIFIER NOT NULL REFERENCES Server_Status (PK_Server_Status_Id),
    FK_Redirect_Id UNIQUEIDENTIFIER NULL REFERENCES Repository_Redirect (PK_Repository_Redirect_Id),
    FK_Cluster_Id UNIQUEIDENTIFIER NOT NULL REFERENCES Cluster (PK_Cluster_Id),
    File_Repository_Path NVARCHAR(1024) NOT NULL,
    FK_Database_Server_Id UNIQUEIDENTIFIER NULL REFERENCES Database_Server (PK_Database_Server_Id),
    FK_Storage_Server_Id UNIQUEIDENTIFIER NULL REFERENCES Storage_Server (PK_Storage_Server_Id),
    Index_Database NVARCHAR(128) NULL,
    Is_Trial_Flag BIT NOT NULL DEFAULT 0,
    Expiration_Dt DATETIME NULL,
    Expiration_Dt_Offset INT NULL,
    Full_User_Limit INT NULL,
    Reviewer_User_Limit INT NULL,
    Storage_Limit_MB BIGINT NULL,
    Update_Time_To_Live INT NOT NULL DEFAULT 60,
    Updated_Dt DATETIME NOT NULL,
    Updated_Dt_Offset INT NOT NULL DEFAULT 0
);

CREATE TABLE User_Profile (
    PK_User_Profile_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_User_Type_Id UNIQUEIDENTIFIER NOT NULL REFERENCES User_Type (PK_User_Type_Id),
    User_Name NVARCHAR(120) NOT NULL UNIQUE,
    User_Caption NVARCHAR(120) NULL,
    Email_Address NVARCHAR(512) NULL,
    Use_Html_Email BIT NOT NULL DEFAULT 1,
    Version BIGINT NOT NULL DEFAULT 0,
    Deleted BIT NOT NULL DEFAULT 0,
    Password NVARCHAR(256) NULL,
    Password_Failures INT NOT NULL DEFAULT 0,
    Is_Locked_Out BIT NOT NULL DEFAULT 0,
    Is_Approved BIT NOT NULL DEFAULT 1,
    Time_Zone_Code NVARCHAR(120) NULL,
    Password_Salt VARBINARY(64) NULL,
    Password_Algorithm INT NOT NULL DEFAULT 1,
    Last_Accessed_Dt DATETIME NOT NULL,
    Last_Accessed_Dt_Offset INT NOT NULL DEFAULT 0,
    Last_Locked_Out_Dt DATETIME NULL,
    Last_Locked_Out_Dt_Offset INT NULL,
    Last_Password_Change_Dt DATETIME NULL,
    Last_Password_Change_Dt_Offset INT NULL,
    Last_Password_Failure_Dt DATETIME NULL,
    Last_Password_Failure_Dt_Offset INT NULL,
    Created_Dt DATETIME NOT NULL,
    Created_Dt_Offset INT NOT NULL DEFAULT 0
);

CREATE TABLE User_Repository (
    PK_User_Repository_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_User_Profile_Id UNIQUEIDENTIFIER NOT NULL REFERENCES User_Profile (PK_User_Profile_Id),
    FK_Repository_Id UNIQUEIDENTIFIER NOT NULL REFERENCES Repository (PK_Repository_Id),
    UNIQUE (FK_User_Profile_Id, FK_Repository_Id)
);

CREATE TABLE dbo.Event_Queue (
    PK_Event_Queue_Ident BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    FK_Repository_Id UNIQUEIDENTIFIER NOT NULL,
    Source_Name NVARCHAR(50) NOT NULL,
    Source_Event_Name NVARCHAR(50) NOT NULL,
    Source_Item_Id UNIQUEIDENTIFIER NULL,
    Source_User_Id UNIQUEIDENTIFIER NULL,
    Queue_Entry_Dt DATETIME NOT NULL,
    In_Process BIT NOT NULL DEFAULT 0,
    Held BIT NOT NULL DEFAULT 0,
    Processing_Host NVARCHAR(50) NULL,
    Processing_Pid INT NULL
);
GO

CREATE PROCEDURE msp_RepositoryAttributeExists
    @i_strAttributeName NVARCHAR(50),
    @o_bExists BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_bExists = CASE WHEN EXISTS (SELECT 1 FROM Repository_Attribute WHERE Attribute_Name = @i_strAttributeName) THEN 1 ELSE 0 END;
END
GO

CREATE PROCEDURE msp_RepositoryAttributeAdd
    @i_strAttributeName NVARCHAR(50),
    @i_strCaption NVARCHAR(80),
    @i_strDescription NVARCHAR(1024),
    @i_strStringValue NVARCHAR(1024),
    @i_intNumericValue INT,
    @i_dtDateTimeValue DATETIME,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    INSERT INTO Repository_Attribute (Attribute_Name, Caption, Description, String_Value, Numeric_Value, DateTime_Value)
    VALUES (@i_strAttributeName, @i_strCaption, @i_strDescription, @i_strStringValue, @i_intNumericValue, @i_dtDateTimeValue);
END
GO

CREATE PROCEDURE msp_RepositoryAttributeUpdate
    @i_strAttributeName NVARCHAR(50),
    @i_strCaption NVARCHAR(80),
    @i_strDescription NVARCHAR(1024),
    @i_strStringValue NVARCHAR(1024),
    @i_intNumericValue INT,
    @i_dtDateTimeValue DATETIME,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    UPDATE Repository_Attribute
    SET Caption = @i_strCaption, Description = @i_strDescription, String_Value = @i_strStringValue,
        Numeric_Value = @i_intNumericValue, DateTime_Value = @i_dtDateTimeValue
    WHERE Attribute_Name = @i_strAttributeName;
END
GO

CREATE PROCEDURE msp_RepositoryAttributeGet
    @i_strAttributeName NVARCHAR(50),
    @o_strCaption NVARCHAR(80) OUTPUT,
    @o_strDescription NVARCHAR(1024) OUTPUT,
    @o_strStringValue NVARCHAR(1024) OUTPUT,
    @o_intNumericValue INT OUTPUT,
    @o_dtDateTimeValue DATETIME OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Repository_Attribute WHERE Attribute_Name = @i_strAttributeName) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no repository attribute named ' + @i_strAttributeName;
        RETURN;
    END;
    SELECT @o_strCaption = Caption, @o_strDescription = Description, @o_strStringValue = String_Value,
           @o_intNumericValue = Numeric_Value, @o_dtDateTimeValue = DateTime_Value
    FROM Repository_Attribute WHERE Attribute_Name = @i_strAttributeName;
END
GO

CREATE PROCEDURE msp_RepositoryAttributesGet
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT Attribute_Name, Caption, Description, String_Value, Numeric_Value, DateTime_Value
    FROM Repository_Attribute ORDER BY Attribute_Name;
END
GO

CREATE OR ALTER PROCEDURE msp_EventQueueAdd
    @i_uidRepositoryId UNIQUEIDENTIFIER,
    @i_strSourceName NVARCHAR(50),
    @i_strSourceEventName NVARCHAR(50),
    @i_uidSourceItemId UNIQUEIDENTIFIER,
    @i_uidSourceUserId UNIQUEIDENTIFIER,
    @i_bAllowDuplicateEvent BIT,
    @o_lQueueIdent BIGINT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @o_lQueueIdent = NULL;
    IF @i_bAllowDuplicateEvent = 0
        SET @o_lQueueIdent = (SELECT TOP 1 PK_Event_Queue_Ident FROM dbo.Event_Queue
            WHERE FK_Repository_Id = @i_uidRepositoryId AND Source_Name = @i_strSourceName AND Source_Event_Name = @i_strSourceEventName
              AND (Source_Item_Id = @i_uidSourceItemId OR (Source_Item_Id IS NULL AND @i_uidSourceItemId IS NULL))
              AND In_Process = 0 AND Held = 0);
    IF @o_lQueueIdent IS NULL
    BEGIN
        INSERT INTO dbo.Event_Queue (FK_Repository_Id, Source_Name, Source_Event_Name, Source_Item_Id, Source_User_Id, Queue_Entry_Dt, In_Process, Held)
        VALUES (@i_uidRepositoryId, @i_strSourceName, @i_strSourceEventName, @i_uidSourceItemId, @i_uidSourceUserId, SYSUTCDATETIME(), 0, 0);
        SET @o_lQueueIdent = SCOPE_IDENTITY();
    END;
END
GO

CREATE OR ALTER PROCEDURE msp_EventQueueDequeue
    @i_strProcessingHost NVARCHAR(50),
    @i_intProcessingPid INT,
    @o_lQueueIdent BIGINT OUTPUT,
    @o_uidRepositoryId UNIQUEIDENTIFIER OUTPUT,
    @o_strSourceName NVARCHAR(50) OUTPUT,
    @o_strSourceEventName NVARCHAR(50) OUTPUT,
    @o_uidSourceItemId UNIQUEIDENTIFIER OUTPUT,
    @o_uidSourceUserId UNIQUEIDENTIFIER OUTPUT,
    @o_dtQueueEntryDt DATETIME OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    -- The oldest waiting event is claimed in one statement, so two workers never take the same one.
    DECLARE @claimed TABLE (Ident BIGINT);
    UPDATE TOP (1) q SET In_Process = 1, Processing_Host = @i_strProcessingHost, Processing_Pid = @i_intProcessingPid
    OUTPUT inserted.PK_Event_Queue_Ident INTO @claimed
    FROM dbo.Event_Queue q WITH (UPDLOCK, READPAST)
    WHERE q.PK_Event_Queue_Ident = (SELECT MIN(PK_Event_Queue_Ident) FROM dbo.Event_Queue WITH (READPAST) WHERE In_Process = 0 AND Held = 0);
    SET @o_lQueueIdent = (SELECT Ident FROM @claimed);
    SELECT @o_uidRepositoryId = FK_Repository_Id, @o_strSourceName = Source_Name, @o_strSourceEventName = Source_Event_Name,
           @o_uidSourceItemId = Source_Item_Id, @o_uidSourceUserId = Source_User_Id, @o_dtQueueEntryDt = Queue_Entry_Dt
    FROM dbo.Event_Queue WHERE PK_Event_Queue_Ident = @o_lQueueIdent;
END
GO

CREATE OR ALTER PROCEDURE msp_EventQueuePend
    @i_lQueueIdent BIGINT
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Event_Queue SET Held = 1, In_Process = 0 WHERE PK_Event_Queue_Ident = @i_lQueueIdent;
END
GO

CREATE OR ALTER PROCEDURE msp_EventQueueRemove
    @i_lQueueIdent BIGINT
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.Event_Queue WHERE PK_Event_Queue_Ident = @i_lQueueIdent;
END
GO

CREATE OR ALTER PROCEDURE msp_EventQueueRequeue
    @i_strProcessingHost NVARCHAR(50),
    @i_intProcessingPid INT
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Event_Queue SET In_Process = 0, Processing_Host = NULL, Processing_Pid = NULL
    WHERE Processing_Host = @i_strProcessingHost AND Processing_Pid = @i_intProcessingPid;
END
GO

CREATE OR ALTER PROCEDURE msp_EventQueueRepositoryRequeue
    @i_uidRepositoryId UNIQUEIDENTIFIER
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.Event_Queue SET In_Process = 0, Held = 0, Processing_Host = NULL, Processing_Pid = NULL
    WHERE FK_Repository_Id = @i_uidRepositoryId;
END
GO

-- A customer is a tenant's repository row; a new one goes to the first cluster, on its default
-- servers, and starts available.
CREATE OR ALTER PROCEDURE msp_CustomerAdd
    @i_uidId UNIQUEIDENTIFIER,
    @i_strName NVARCHAR(50),
    @i_dtServiceExpirationDt DATETIME,
    @i_intServiceExpirationDtOffset INT,
    @i_strRepositoryPath NVARCHAR(1024),
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Cluster)
    BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no cluster to place the customer on';
        RETURN;
    END;
    INSERT INTO Repository (PK_Repository_Id, Name, FK_Status_Id, FK_Cluster_Id, File_Repository_Path, FK_Database_Server_Id, FK_Storage_Server_Id,
        Expiration_Dt, Expiration_Dt_Offset, Updated_Dt, Updated_Dt_Offset)
    SELECT TOP 1 @i_uidId, @i_strName, (SELECT PK_Server_Status_Id FROM Server_Status WHERE Name = 'Available'), c.PK_Cluster_Id,
        @i_strRepositoryPath, c.FK_Default_Database_Server_Id, c.FK_Default_Storage_Server_Id,
        @i_dtServiceExpirationDt, @i_intServiceExpirationDtOffset, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME())
    FROM Cluster c ORDER BY c.Name;
END
GO

CREATE OR ALTER PROCEDURE msp_CustomerExists
    @i_uidId UNIQUEIDENTIFIER,
    @o_bExists BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_bExists = CASE WHEN EXISTS (SELECT 1 FROM Repository WHERE PK_Repository_Id = @i_uidId) THEN 1 ELSE 0 END;
END
GO

CREATE OR ALTER PROCEDURE msp_CustomerGet
    @i_uidId UNIQUEIDENTIFIER,
    @o_strName NVARCHAR(50) OUTPUT,
    @o_dtServiceExpirationDt DATETIME OUTPUT,
    @o_intServiceExpirationDtOffset INT OUTPUT,
    @o_strRepositoryPath NVARCHAR(1024) OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Repository WHERE PK_Repository_Id = @i_uidId)
    BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no customer with the id ' + CONVERT(NVARCHAR(36), @i_uidId);
        RETURN;
    END;
    SELECT @o_strName = Name, @o_dtServiceExpirationDt = Expiration_Dt, @o_intServiceExpirationDtOffset = Expiration_Dt_Offset,
           @o_strRepositoryPath = File_Repository_Path
    FROM Repository WHERE PK_Repository_Id = @i_uidId;
END
GO

CREATE OR ALTER PROCEDURE msp_CustomerUpdate
    @i_uidId UNIQUEIDENTIFIER,
    @i_strName NVARCHAR(50),
    @i_dtServiceExpirationDt DATETIME,
    @i_intServiceExpirationDtOffset INT,
    @i_strRepositoryPath NVARCHAR(1024),
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    UPDATE Repository SET Name = @i_strName, Expiration_Dt = @i_dtServiceExpirationDt, Expiration_Dt_Offset = @i_intServiceExpirationDtOffset,
        File_Repository_Path = @i_strRepositoryPath, Updated_Dt = SYSUTCDATETIME(), Updated_Dt_Offset = DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME())
    WHERE PK_Repository_Id = @i_uidId;
    IF @@ROWCOUNT = 0
    BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no customer with the id ' + CONVERT(NVARCHAR(36), @i_uidId);
    END;
END
GO

CREATE OR ALTER PROCEDURE msp_CustomersGet
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT PK_Repository_Id AS Customer_Id, Name, Expiration_Dt AS Service_Expiration_Dt, Expiration_Dt_Offset AS Service_Expiration_Dt_Offset,
           File_Repository_Path AS Repository_Path
    FROM Repository ORDER BY Name;
END
GO
