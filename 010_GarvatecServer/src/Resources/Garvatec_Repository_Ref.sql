-- The repository database for SQL Server, at version 2.2: every table of the repository and the
-- stored procedures the repository's data layer calls. Garvatec_Repository_Ref_Data.sql beside
-- this file adds the reference rows and the schema version. This is the T-SQL form of
-- Garvatec_Repository_Ref.vdb4.sql and the embedded database's upgrade scripts; the resource
-- Garvatec_Repository_Ref.sql.gz is this file gzipped.

CREATE TABLE Repository_Attribute (
    Attribute_Name NVARCHAR(50) NOT NULL PRIMARY KEY,
    Caption NVARCHAR(80) NOT NULL,
    Description NVARCHAR(1024) NULL,
    String_Value NVARCHAR(1024) NULL,
    Numeric_Value INT NULL,
    DateTime_Value DATETIME NULL
);

CREATE TABLE Repository (
    Repository_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Auto_Prune_Data BIT NOT NULL,
    Maximum_Size_Bytes BIGINT NOT NULL,
    Minimum_Age_Days INT NOT NULL,
    Maximum_Age_Days INT NOT NULL,
    Client_Repository_Limit INT NOT NULL,
    Shared_Secret NVARCHAR(1024) NULL,
    Default_Time_Zone_Code NVARCHAR(120) NOT NULL,
    FK_Default_Environment_Id UNIQUEIDENTIFIER NULL,
    FK_Default_Promotion_Level_Id UNIQUEIDENTIFIER NULL
);

CREATE TABLE Sessions_Version (
    Last_Version BIGINT IDENTITY(1,1) PRIMARY KEY,
    Added_Dt DATETIME NOT NULL
);

CREATE TABLE Folders_Version (
    Last_Version BIGINT IDENTITY(1,1) PRIMARY KEY,
    Added_Dt DATETIME NOT NULL
);

CREATE TABLE Users_Version (
    Last_Version BIGINT IDENTITY(1,1) PRIMARY KEY,
    Added_Dt DATETIME NOT NULL
);

CREATE TABLE Rules_Version (
    Last_Version BIGINT IDENTITY(1,1) PRIMARY KEY,
    Added_Dt DATETIME NOT NULL
);

CREATE TABLE Issues_Version (
    Last_Version BIGINT IDENTITY(1,1) PRIMARY KEY,
    Added_Dt DATETIME NOT NULL
);

CREATE TABLE User_Type (
    User_Type_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Application_Type (
    Application_Type_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Environment (
    Environment_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Promotion_Level (
    Promotion_Level_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Release_Type (
    Release_Type_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Issue_Status (
    Issue_Status_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Issue_Note_Category (
    Issue_Note_Category_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Client_Repository_Status (
    Client_Repository_Status_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE User_Profile (
    User_Profile_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Version BIGINT NOT NULL,
    Name NVARCHAR(120) NOT NULL UNIQUE,
    Caption NVARCHAR(120) NULL,
    Is_Email_User BIT NOT NULL DEFAULT 0,
    Email NVARCHAR(512) NULL,
    Settings NVARCHAR(4000) NULL,
    Display_Welcome BIT NOT NULL DEFAULT 0,
    Deleted BIT NOT NULL DEFAULT 0,
    FK_User_Type_Id UNIQUEIDENTIFIER NULL,
    Added_Dt DATETIME NOT NULL,
    Added_Dt_Offset INT NOT NULL DEFAULT 0,
    Password NVARCHAR(128) NULL,
    Password_Salt VARBINARY(64) NULL,
    Password_Algorithm INT NOT NULL DEFAULT 0,
    Password_Failures INT NOT NULL DEFAULT 0,
    Is_Locked_Out BIT NOT NULL DEFAULT 0,
    Is_Approved BIT NOT NULL DEFAULT 1
);

CREATE TABLE Client_Repository (
    Client_Repository_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Host_Name NVARCHAR(120) NULL,
    Computer_Key NVARCHAR(1024) NULL,
    Sessions_Version BIGINT NOT NULL DEFAULT 0,
    Public_Key NVARCHAR(4000) NULL,
    Status_Name NVARCHAR(50) NOT NULL,
    Added_Dt DATETIME NOT NULL,
    Added_Dt_Offset INT NOT NULL DEFAULT 0,
    Updated_Dt DATETIME NOT NULL,
    Updated_Dt_Offset INT NOT NULL DEFAULT 0
);

CREATE TABLE Client_Host (
    Client_Host_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Host_Name NVARCHAR(120) NOT NULL,
    DNS_Domain_Name NVARCHAR(512) NULL,
    Caption NVARCHAR(120) NULL,
    FK_Environment_Id UNIQUEIDENTIFIER NULL,
    FK_Promotion_Level_Id UNIQUEIDENTIFIER NULL,
    Added_Dt DATETIME NOT NULL,
    Added_Dt_Offset INT NOT NULL DEFAULT 0,
    Updated_Dt DATETIME NOT NULL,
    Updated_Dt_Offset INT NOT NULL DEFAULT 0
);

CREATE TABLE Client_Host_Session (
    FK_Client_Host_Id UNIQUEIDENTIFIER NOT NULL,
    FK_Session_Id UNIQUEIDENTIFIER NOT NULL,
    Network_Address NVARCHAR(120) NULL,
    Added_Dt DATETIME NOT NULL,
    Added_Dt_Offset INT NOT NULL DEFAULT 0,
    PRIMARY KEY (FK_Client_Host_Id, FK_Session_Id)
);

CREATE TABLE Client_Host_Requested_Session (
    FK_Client_Host_Id UNIQUEIDENTIFIER NOT NULL,
    FK_Session_Id UNIQUEIDENTIFIER NOT NULL,
    PRIMARY KEY (FK_Client_Host_Id, FK_Session_Id)
);

CREATE TABLE Folder (
    Folder_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Version BIGINT NOT NULL,
    Name NVARCHAR(120) NOT NULL,
    FK_Parent_Folder_Id UNIQUEIDENTIFIER NULL,
    Description NVARCHAR(1024) NULL,
    Deleted BIT NOT NULL DEFAULT 0,
    FK_Added_User_Id UNIQUEIDENTIFIER NULL,
    Added_Dt DATETIME NOT NULL,
    Added_Dt_Offset INT NOT NULL DEFAULT 0
);

CREATE TABLE Folder_Session (
    Folder_Session_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Folder_Id UNIQUEIDENTIFIER NOT NULL,
    FK_Session_Id UNIQUEIDENTIFIER NOT NULL,
    UNIQUE (FK_Folder_Id, FK_Session_Id)
);

CREATE TABLE Product (
    Product_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(120) NOT NULL UNIQUE,
    Caption NVARCHAR(120) NULL
);

CREATE TABLE Application (
    Application_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Product_Id UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(120) NOT NULL,
    Caption NVARCHAR(120) NULL,
    UNIQUE (FK_Product_Id, Name)
);

CREATE TABLE Application_Version (
    Application_Version_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Application_Id UNIQUEIDENTIFIER NOT NULL,
    Version NVARCHAR(50) NOT NULL,
    Display_Version NVARCHAR(50) NULL,
    Caption NVARCHAR(120) NULL,
    Major INT NOT NULL DEFAULT 0,
    Minor INT NOT NULL DEFAULT 0,
    Build INT NOT NULL DEFAULT 0,
    Revision INT NOT NULL DEFAULT 0,
    FK_Release_Type_Id UNIQUEIDENTIFIER NULL,
    FK_Promotion_Level_Id UNIQUEIDENTIFIER NULL,
    UNIQUE (FK_Application_Id, Version)
);

CREATE TABLE Product_Application_Mapping_Rule (
    Product_Application_Mapping_Rule_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Sequence INT NOT NULL DEFAULT 0,
    Product_Name NVARCHAR(120) NOT NULL,
    Application_Name NVARCHAR(120) NOT NULL,
    Target_Product_Name NVARCHAR(120) NOT NULL,
    Target_Application_Name NVARCHAR(120) NOT NULL
);

CREATE TABLE Session (
    Session_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Version BIGINT NOT NULL,
    Deleted BIT NOT NULL DEFAULT 0,
    Is_Complete BIT NOT NULL DEFAULT 0,
    Is_New BIT NOT NULL DEFAULT 1,
    FK_Updated_User_Id UNIQUEIDENTIFIER NULL,
    Added_Dt DATETIME NOT NULL,
    Added_Dt_Offset INT NOT NULL DEFAULT 0,
    Updated_Dt DATETIME NOT NULL,
    Updated_Dt_Offset INT NOT NULL DEFAULT 0
);

CREATE TABLE Session_Detail (
    Session_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Product_Name NVARCHAR(120) NULL,
    Application_Name NVARCHAR(120) NULL,
    Application_Version NVARCHAR(120) NULL,
    Application_Type_Name NVARCHAR(120) NULL,
    Application_Description NVARCHAR(1024) NULL,
    Caption NVARCHAR(1024) NULL,
    Status_Name NVARCHAR(120) NULL,
    Time_Zone_Caption NVARCHAR(120) NULL,
    Start_Dt DATETIME NOT NULL,
    Start_Dt_Offset INT NOT NULL,
    End_Dt DATETIME NOT NULL,
    End_Dt_Offset INT NOT NULL,
    Duration_Sec INT NOT NULL DEFAULT 0,
    Agent_Version NVARCHAR(120) NULL,
    User_Name NVARCHAR(120) NULL,
    User_Domain_Name NVARCHAR(120) NULL,
    Host_Name NVARCHAR(120) NULL,
    DNS_Domain_Name NVARCHAR(120) NULL,
    Message_Count INT NOT NULL DEFAULT 0,
    Critical_Message_Count INT NOT NULL DEFAULT 0,
    Error_Message_Count INT NOT NULL DEFAULT 0,
    Warning_Message_Count INT NOT NULL DEFAULT 0,
    OS_Platform_Code INT NOT NULL DEFAULT 0,
    OS_Version NVARCHAR(120) NULL,
    OS_Service_Pack NVARCHAR(120) NULL,
    OS_Culture_Name NVARCHAR(120) NULL,
    OS_Architecture_Name NVARCHAR(120) NULL,
    OS_Boot_Mode_Name NVARCHAR(120) NULL,
    OS_Suite_Mask_Code INT NOT NULL DEFAULT 0,
    OS_Product_Type_Code INT NOT NULL DEFAULT 0,
    Runtime_Version NVARCHAR(120) NULL,
    Runtime_Architecture_Name NVARCHAR(120) NULL,
    Current_Culture_Name NVARCHAR(120) NULL,
    Current_UI_Culture_Name NVARCHAR(120) NULL,
    Memory_MB INT NOT NULL DEFAULT 0,
    Processors INT NOT NULL DEFAULT 0,
    Processor_Cores INT NOT NULL DEFAULT 0,
    User_Interactive BIT NOT NULL DEFAULT 0,
    Terminal_Server BIT NOT NULL DEFAULT 0,
    Screen_Width INT NOT NULL DEFAULT 0,
    Screen_Height INT NOT NULL DEFAULT 0,
    Color_Depth INT NOT NULL DEFAULT 0,
    Command_Line NVARCHAR(4000) NULL,
    Promotion_Level_Name NVARCHAR(120) NULL,
    Environment_Name NVARCHAR(120) NULL
);

CREATE TABLE Session_Property (
    Session_Property_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Session_Id UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(120) NOT NULL,
    Value NVARCHAR(4000) NULL,
    UNIQUE (FK_Session_Id, Name)
);

CREATE TABLE Session_Categorization (
    Session_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Product_Id UNIQUEIDENTIFIER NULL,
    FK_Application_Id UNIQUEIDENTIFIER NULL,
    FK_Application_Version_Id UNIQUEIDENTIFIER NULL,
    FK_Application_Type_Id UNIQUEIDENTIFIER NULL,
    FK_Environment_Id UNIQUEIDENTIFIER NULL,
    FK_Promotion_Level_Id UNIQUEIDENTIFIER NULL
);

CREATE TABLE Session_File (
    Session_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Version BIGINT NOT NULL,
    File_Name_Path NVARCHAR(1024) NOT NULL,
    File_Size INT NOT NULL,
    FK_Updated_User_Id UNIQUEIDENTIFIER NULL,
    Updated_Dt DATETIME NOT NULL,
    Updated_Dt_Offset INT NOT NULL DEFAULT 0
);

CREATE TABLE Session_Fragment_File (
    Session_Fragment_File_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Session_Id UNIQUEIDENTIFIER NOT NULL,
    Version BIGINT NOT NULL,
    Sequence_Num INT NOT NULL,
    File_Name_Path NVARCHAR(1024) NOT NULL,
    File_Size INT NOT NULL,
    Received_Dt DATETIME NOT NULL,
    Received_Dt_Offset INT NOT NULL DEFAULT 0,
    Start_Dt DATETIME NOT NULL,
    Start_Dt_Offset INT NOT NULL DEFAULT 0,
    End_Dt DATETIME NOT NULL,
    End_Dt_Offset INT NOT NULL DEFAULT 0,
    Analysis_Required BIT NOT NULL DEFAULT 1
);

-- Work tables the pruning procedures fill with the sessions they remove and the files those held.
CREATE TABLE Pruned_Session (
    Session_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY
);

CREATE TABLE Pruned_Session_File (
    Session_Id UNIQUEIDENTIFIER NOT NULL,
    File_Name_Path NVARCHAR(1024) NOT NULL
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

-- Adds the row describing the repository itself.
CREATE OR ALTER PROCEDURE msp_RepositoryAdd
    @i_uidId UNIQUEIDENTIFIER,
    @i_bAutoPruneData BIT,
    @i_lMaximumSizeBytes BIGINT,
    @i_intMinimumAgeDays INT,
    @i_intMaximumAgeDays INT,
    @i_intClientRepositoryLimit INT,
    @i_strSharedSecret NVARCHAR(4000),
    @i_strDefaultTimeZoneCode NVARCHAR(4000),
    @i_uidDefaultEnvironmentId UNIQUEIDENTIFIER,
    @i_uidDefaultPromotionLevelId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    INSERT INTO Repository (Repository_Id, Auto_Prune_Data, Maximum_Size_Bytes, Minimum_Age_Days, Maximum_Age_Days,
        Client_Repository_Limit, Shared_Secret, Default_Time_Zone_Code, FK_Default_Environment_Id, FK_Default_Promotion_Level_Id)
    VALUES (@i_uidId, @i_bAutoPruneData, @i_lMaximumSizeBytes, @i_intMinimumAgeDays, @i_intMaximumAgeDays,
        @i_intClientRepositoryLimit, @i_strSharedSecret, @i_strDefaultTimeZoneCode, @i_uidDefaultEnvironmentId, @i_uidDefaultPromotionLevelId);
END
GO

-- Reads the row describing the repository.
CREATE OR ALTER PROCEDURE msp_RepositoryGet
    @o_uidId UNIQUEIDENTIFIER OUTPUT,
    @o_bAutoPruneData BIT OUTPUT,
    @o_lMaximumSizeBytes BIGINT OUTPUT,
    @o_intMinimumAgeDays INT OUTPUT,
    @o_intMaximumAgeDays INT OUTPUT,
    @o_intClientRepositoryLimit INT OUTPUT,
    @o_strSharedSecret NVARCHAR(4000) OUTPUT,
    @o_strDefaultTimeZoneCode NVARCHAR(4000) OUTPUT,
    @o_uidDefaultEnvironmentId UNIQUEIDENTIFIER OUTPUT,
    @o_uidDefaultPromotionLevelId UNIQUEIDENTIFIER OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Repository) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'The repository row is missing';
        RETURN;
    END;
    SELECT TOP 1 @o_uidId = Repository_Id, @o_bAutoPruneData = Auto_Prune_Data, @o_lMaximumSizeBytes = Maximum_Size_Bytes,
           @o_intMinimumAgeDays = Minimum_Age_Days, @o_intMaximumAgeDays = Maximum_Age_Days,
           @o_intClientRepositoryLimit = Client_Repository_Limit, @o_strSharedSecret = Shared_Secret,
           @o_strDefaultTimeZoneCode = Default_Time_Zone_Code, @o_uidDefaultEnvironmentId = FK_Default_Environment_Id,
           @o_uidDefaultPromotionLevelId = FK_Default_Promotion_Level_Id
    FROM Repository;
END
GO

-- Saves the repository's settings; the shared secret is kept.
CREATE OR ALTER PROCEDURE msp_RepositoryUpdate
    @i_uidId UNIQUEIDENTIFIER,
    @i_bAutoPruneData BIT,
    @i_lMaximumSizeBytes BIGINT,
    @i_intMinimumAgeDays INT,
    @i_intMaximumAgeDays INT,
    @i_intClientRepositoryLimit INT,
    @i_strDefaultTimeZoneCode NVARCHAR(4000),
    @i_uidDefaultEnvironmentId UNIQUEIDENTIFIER,
    @i_uidDefaultPromotionLevelId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Repository WHERE Repository_Id = @i_uidId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no repository with the id ' + CONVERT(NVARCHAR(36), @i_uidId);
        RETURN;
    END;
    UPDATE Repository
    SET Auto_Prune_Data = @i_bAutoPruneData, Maximum_Size_Bytes = @i_lMaximumSizeBytes, Minimum_Age_Days = @i_intMinimumAgeDays,
        Maximum_Age_Days = @i_intMaximumAgeDays, Client_Repository_Limit = @i_intClientRepositoryLimit,
        Default_Time_Zone_Code = @i_strDefaultTimeZoneCode, FK_Default_Environment_Id = @i_uidDefaultEnvironmentId,
        FK_Default_Promotion_Level_Id = @i_uidDefaultPromotionLevelId
    WHERE Repository_Id = @i_uidId;
END
GO

-- Replaces the secret clients authenticate with.
CREATE OR ALTER PROCEDURE msp_RepositorySharedSecretSet
    @i_uidId UNIQUEIDENTIFIER,
    @i_strSharedSecret NVARCHAR(4000),
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Repository WHERE Repository_Id = @i_uidId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no repository with the id ' + CONVERT(NVARCHAR(36), @i_uidId);
        RETURN;
    END;
    UPDATE Repository SET Shared_Secret = @i_strSharedSecret WHERE Repository_Id = @i_uidId;
END
GO

-- Takes the next folders version number.
CREATE OR ALTER PROCEDURE msp_FoldersVersionAssign
    @o_lResult BIGINT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    INSERT INTO Folders_Version (Added_Dt) VALUES (SYSUTCDATETIME());
    SET @o_lResult = SCOPE_IDENTITY();
END
GO

-- Takes the next sessions version number.
CREATE OR ALTER PROCEDURE msp_SessionsVersionAssign
    @o_lResult BIGINT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    INSERT INTO Sessions_Version (Added_Dt) VALUES (SYSUTCDATETIME());
    SET @o_lResult = SCOPE_IDENTITY();
END
GO

-- Takes the next users version number.
CREATE OR ALTER PROCEDURE msp_UsersVersionAssign
    @o_lResult BIGINT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    INSERT INTO Users_Version (Added_Dt) VALUES (SYSUTCDATETIME());
    SET @o_lResult = SCOPE_IDENTITY();
END
GO

-- Returns the latest sessions version number handed out.
CREATE OR ALTER PROCEDURE msp_SessionsVersionGet
    @o_lResult BIGINT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_lResult = (SELECT ISNULL(MAX(Last_Version), 0) FROM Sessions_Version);
END
GO

-- Removes sessions that were never completed by an interrupted upload and left no data.
CREATE OR ALTER PROCEDURE msp_PerformPartialSessionCleanup
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    -- A session left without details and without any file by an interrupted upload is removed.
    DELETE FROM Session_Property WHERE FK_Session_Id IN (SELECT Session_Id FROM Session s WHERE s.Deleted = 0
        AND NOT EXISTS (SELECT 1 FROM Session_Detail d WHERE d.Session_Id = s.Session_Id)
        AND NOT EXISTS (SELECT 1 FROM Session_File f WHERE f.Session_Id = s.Session_Id)
        AND NOT EXISTS (SELECT 1 FROM Session_Fragment_File g WHERE g.FK_Session_Id = s.Session_Id));
    DELETE FROM Session WHERE Deleted = 0
        AND NOT EXISTS (SELECT 1 FROM Session_Detail d WHERE d.Session_Id = Session.Session_Id)
        AND NOT EXISTS (SELECT 1 FROM Session_File f WHERE f.Session_Id = Session.Session_Id)
        AND NOT EXISTS (SELECT 1 FROM Session_Fragment_File g WHERE g.FK_Session_Id = Session.Session_Id);
END
GO

-- Removes sessions older than the maximum age and returns the files they held.
CREATE OR ALTER PROCEDURE msp_PerformRepositoryAgePruning
    @i_intMinimumAgeDays INT,
    @i_intMaximumAgeDays INT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    -- Sessions that ended before the maximum age are removed; the files they held are returned for deletion.
    DELETE FROM Pruned_Session;
    INSERT INTO Pruned_Session (Session_Id)
        SELECT s.Session_Id FROM Session s JOIN Session_Detail d ON d.Session_Id = s.Session_Id
        WHERE s.Deleted = 0 AND d.End_Dt < DATEADD(day, -@i_intMaximumAgeDays, SYSUTCDATETIME());
    DELETE FROM Pruned_Session_File;
    INSERT INTO Pruned_Session_File (Session_Id, File_Name_Path)
        SELECT Session_Id, File_Name_Path FROM Session_File WHERE Session_Id IN (SELECT Session_Id FROM Pruned_Session)
        UNION ALL
        SELECT FK_Session_Id, File_Name_Path FROM Session_Fragment_File WHERE FK_Session_Id IN (SELECT Session_Id FROM Pruned_Session);
    INSERT INTO Sessions_Version (Added_Dt) VALUES (SYSUTCDATETIME());
    DECLARE @l_Version BIGINT;
    SET @l_Version = SCOPE_IDENTITY();
    SELECT Session_Id, File_Name_Path FROM Pruned_Session_File;
    UPDATE Session SET Deleted = 1, Version = @l_Version, Updated_Dt = SYSUTCDATETIME() WHERE Session_Id IN (SELECT Session_Id FROM Pruned_Session);
    DELETE FROM Session_Detail WHERE Session_Id IN (SELECT Session_Id FROM Pruned_Session);
    DELETE FROM Session_Property WHERE FK_Session_Id IN (SELECT Session_Id FROM Pruned_Session);
    DELETE FROM Session_File WHERE Session_Id IN (SELECT Session_Id FROM Pruned_Session);
    DELETE FROM Session_Fragment_File WHERE FK_Session_Id IN (SELECT Session_Id FROM Pruned_Session);
    DELETE FROM Folder_Session WHERE FK_Session_Id IN (SELECT Session_Id FROM Pruned_Session);
END
GO

-- Removes the oldest sessions beyond the size limit (never younger than the minimum age) and returns the files they held.
CREATE OR ALTER PROCEDURE msp_PerformRepositorySizePruning
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    -- While the stored files exceed the size limit, the oldest sessions older than the minimum age are removed.
    DECLARE @l_MaxBytes BIGINT;
    DECLARE @l_MinAgeDays INT;
    SELECT TOP 1 @l_MaxBytes = Maximum_Size_Bytes, @l_MinAgeDays = Minimum_Age_Days FROM Repository;
    DELETE FROM Pruned_Session;
    INSERT INTO Pruned_Session (Session_Id)
        SELECT Session_Id FROM (
            SELECT s.Session_Id AS Session_Id, d.End_Dt AS End_Dt,
                (SELECT ISNULL(SUM(f.File_Size), 0) FROM Session_File f JOIN Session_Detail d2 ON d2.Session_Id = f.Session_Id
                    WHERE d2.End_Dt >= d.End_Dt)
              + (SELECT ISNULL(SUM(g.File_Size), 0) FROM Session_Fragment_File g JOIN Session_Detail d3 ON d3.Session_Id = g.FK_Session_Id
                    WHERE d3.End_Dt >= d.End_Dt) AS Newer_Bytes
            FROM Session s JOIN Session_Detail d ON d.Session_Id = s.Session_Id
            WHERE s.Deleted = 0 AND d.End_Dt < DATEADD(day, -@l_MinAgeDays, SYSUTCDATETIME()))
        WHERE Newer_Bytes > @l_MaxBytes;
    DELETE FROM Pruned_Session_File;
    INSERT INTO Pruned_Session_File (Session_Id, File_Name_Path)
        SELECT Session_Id, File_Name_Path FROM Session_File WHERE Session_Id IN (SELECT Session_Id FROM Pruned_Session)
        UNION ALL
        SELECT FK_Session_Id, File_Name_Path FROM Session_Fragment_File WHERE FK_Session_Id IN (SELECT Session_Id FROM Pruned_Session);
    INSERT INTO Sessions_Version (Added_Dt) VALUES (SYSUTCDATETIME());
    DECLARE @l_Version BIGINT;
    SET @l_Version = SCOPE_IDENTITY();
    SELECT Session_Id, File_Name_Path FROM Pruned_Session_File;
    UPDATE Session SET Deleted = 1, Version = @l_Version, Updated_Dt = SYSUTCDATETIME() WHERE Session_Id IN (SELECT Session_Id FROM Pruned_Session);
    DELETE FROM Session_Detail WHERE Session_Id IN (SELECT Session_Id FROM Pruned_Session);
    DELETE FROM Session_Property WHERE FK_Session_Id IN (SELECT Session_Id FROM Pruned_Session);
    DELETE FROM Session_File WHERE Session_Id IN (SELECT Session_Id FROM Pruned_Session);
    DELETE FROM Session_Fragment_File WHERE FK_Session_Id IN (SELECT Session_Id FROM Pruned_Session);
    DELETE FROM Folder_Session WHERE FK_Session_Id IN (SELECT Session_Id FROM Pruned_Session);
END
GO

-- Lists the sessions the repository asked a client host to send.
CREATE OR ALTER PROCEDURE msp_ClientHostRequestedSessionsGet
    @i_uidClientHostId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT s.Session_Id, s.Version, s.Deleted, s.Is_Complete, s.Is_New, s.Added_Dt, s.Added_Dt_Offset, s.Updated_Dt, s.Updated_Dt_Offset
    FROM Client_Host_Requested_Session r JOIN Session s ON s.Session_Id = r.FK_Session_Id
    WHERE r.FK_Client_Host_Id = @i_uidClientHostId ORDER BY s.Version;
END
GO

-- Records which client host sent a session and from where.
CREATE OR ALTER PROCEDURE msp_ClientHostSessionSet
    @i_uidClientHostId UNIQUEIDENTIFIER,
    @i_uidSessionId UNIQUEIDENTIFIER,
    @i_strNetworkAddress NVARCHAR(4000),
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    INSERT INTO Client_Host (Client_Host_Id, Host_Name, Added_Dt, Added_Dt_Offset, Updated_Dt, Updated_Dt_Offset) SELECT * FROM (SELECT @i_uidClientHostId, ISNULL((SELECT Host_Name FROM Session_Detail WHERE Session_Id = @i_uidSessionId), ''), SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()), SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME())) AS n (Client_Host_Id, Host_Name, Added_Dt, Added_Dt_Offset, Updated_Dt, Updated_Dt_Offset) WHERE NOT EXISTS (SELECT 1 FROM Client_Host e WHERE e.Client_Host_Id = n.Client_Host_Id);
    UPDATE Client_Host SET Updated_Dt = SYSUTCDATETIME(), Updated_Dt_Offset = DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()) WHERE Client_Host_Id = @i_uidClientHostId;
    DELETE FROM Client_Host_Session WHERE FK_Client_Host_Id = @i_uidClientHostId AND FK_Session_Id = @i_uidSessionId;
INSERT INTO Client_Host_Session (FK_Client_Host_Id, FK_Session_Id, Network_Address, Added_Dt, Added_Dt_Offset) SELECT @i_uidClientHostId, @i_uidSessionId, @i_strNetworkAddress, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME());
    DELETE FROM Client_Host_Requested_Session WHERE FK_Client_Host_Id = @i_uidClientHostId AND FK_Session_Id = @i_uidSessionId;
END
GO

-- Adds a user profile of the System type: the repository's own user, which the user lists leave out.
CREATE OR ALTER PROCEDURE msp_UserProfileAdd
    @i_uidId UNIQUEIDENTIFIER,
    @i_lVersion BIGINT,
    @i_strName NVARCHAR(4000),
    @i_strCaption NVARCHAR(4000),
    @i_bIsEmailUser BIT,
    @i_strEmail NVARCHAR(4000),
    @i_strSettings NVARCHAR(4000),
    @i_bDisplayWelcome BIT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    INSERT INTO User_Profile (User_Profile_Id, Version, Name, Caption, Is_Email_User, Email, Settings, Display_Welcome, Deleted,
        FK_User_Type_Id, Added_Dt, Added_Dt_Offset)
    SELECT @i_uidId, @i_lVersion, @i_strName, @i_strCaption, @i_bIsEmailUser, @i_strEmail, @i_strSettings, @i_bDisplayWelcome, 0,
        User_Type_Id, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()) FROM User_Type WHERE Name = 'System';
END
GO

-- Reads a user profile by key.
CREATE OR ALTER PROCEDURE msp_UserProfileGet
    @i_uidId UNIQUEIDENTIFIER,
    @o_lVersion BIGINT OUTPUT,
    @o_strName NVARCHAR(4000) OUTPUT,
    @o_strCaption NVARCHAR(4000) OUTPUT,
    @o_dtAddedDt DATETIME OUTPUT,
    @o_intAddedDtOffset INT OUTPUT,
    @o_bIsEmailUser BIT OUTPUT,
    @o_strEmail NVARCHAR(4000) OUTPUT,
    @o_strSettings NVARCHAR(4000) OUTPUT,
    @o_bDisplayWelcome BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM User_Profile WHERE User_Profile_Id = @i_uidId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no user profile with the id ' + CONVERT(NVARCHAR(36), @i_uidId);
        RETURN;
    END;
    SELECT @o_lVersion = Version, @o_strName = Name, @o_strCaption = Caption, @o_dtAddedDt = Added_Dt, @o_intAddedDtOffset = Added_Dt_Offset,
           @o_bIsEmailUser = Is_Email_User, @o_strEmail = Email, @o_strSettings = Settings, @o_bDisplayWelcome = Display_Welcome
    FROM User_Profile WHERE User_Profile_Id = @i_uidId;
END
GO

-- Reads a user profile by name.
CREATE OR ALTER PROCEDURE msp_UserProfileGetByName
    @i_strName NVARCHAR(4000),
    @o_uidId UNIQUEIDENTIFIER OUTPUT,
    @o_lVersion BIGINT OUTPUT,
    @o_strCaption NVARCHAR(4000) OUTPUT,
    @o_dtAddedDt DATETIME OUTPUT,
    @o_intAddedDtOffset INT OUTPUT,
    @o_bIsEmailUser BIT OUTPUT,
    @o_strEmail NVARCHAR(4000) OUTPUT,
    @o_strSettings NVARCHAR(4000) OUTPUT,
    @o_bDisplayWelcome BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM User_Profile WHERE Name = @i_strName) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no user profile named ' + @i_strName;
        RETURN;
    END;
    SELECT @o_uidId = User_Profile_Id, @o_lVersion = Version, @o_strCaption = Caption, @o_dtAddedDt = Added_Dt, @o_intAddedDtOffset = Added_Dt_Offset,
           @o_bIsEmailUser = Is_Email_User, @o_strEmail = Email, @o_strSettings = Settings, @o_bDisplayWelcome = Display_Welcome
    FROM User_Profile WHERE Name = @i_strName;
END
GO

-- Lists every user profile.
CREATE OR ALTER PROCEDURE msp_UserProfilesGet
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT User_Profile_Id, Version, Name, Caption, Is_Email_User, Email, Display_Welcome, Deleted, Added_Dt, Added_Dt_Offset
    FROM User_Profile ORDER BY Name;
END
GO

-- True when the folder exists and is not deleted.
CREATE OR ALTER PROCEDURE msp_FolderExists
    @i_uidFolderId UNIQUEIDENTIFIER,
    @o_bResult BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_bResult = CASE WHEN EXISTS (SELECT 1 FROM Folder WHERE Folder_Id = @i_uidFolderId AND Deleted = 0) THEN 1 ELSE 0 END;
END
GO

-- Adds a folder.
CREATE OR ALTER PROCEDURE msp_FolderAdd
    @i_uidFolderId UNIQUEIDENTIFIER,
    @i_lVersion BIGINT,
    @i_strName NVARCHAR(4000),
    @i_uidParentFolderId UNIQUEIDENTIFIER,
    @i_strDescription NVARCHAR(4000),
    @i_bDeleted BIT,
    @i_uidAddUserId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    INSERT INTO Folder (Folder_Id, Version, Name, FK_Parent_Folder_Id, Description, Deleted, FK_Added_User_Id, Added_Dt, Added_Dt_Offset)
    VALUES (@i_uidFolderId, @i_lVersion, @i_strName, @i_uidParentFolderId, @i_strDescription, @i_bDeleted, @i_uidAddUserId, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()));
END
GO

-- Updates a folder.
CREATE OR ALTER PROCEDURE msp_FolderUpdate
    @i_uidFolderId UNIQUEIDENTIFIER,
    @i_lVersion BIGINT,
    @i_strName NVARCHAR(4000),
    @i_uidParentFolderId UNIQUEIDENTIFIER,
    @i_strDescription NVARCHAR(4000),
    @i_bDeleted BIT,
    @i_uidUpdateUserId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Folder WHERE Folder_Id = @i_uidFolderId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no folder with the id ' + CONVERT(NVARCHAR(36), @i_uidFolderId);
        RETURN;
    END;
    UPDATE Folder SET Version = @i_lVersion, Name = @i_strName, FK_Parent_Folder_Id = @i_uidParentFolderId,
        Description = @i_strDescription, Deleted = @i_bDeleted
    WHERE Folder_Id = @i_uidFolderId;
END
GO

-- Marks a folder deleted under a new folders version.
CREATE OR ALTER PROCEDURE msp_FolderMarkDeleted
    @i_uidFolderId UNIQUEIDENTIFIER,
    @i_lVersion BIGINT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    UPDATE Folder SET Deleted = 1, Version = @i_lVersion WHERE Folder_Id = @i_uidFolderId;
    DELETE FROM Folder_Session WHERE FK_Folder_Id = @i_uidFolderId;
END
GO

-- Reads a folder.
CREATE OR ALTER PROCEDURE msp_FolderGet
    @i_uidFolderId UNIQUEIDENTIFIER,
    @o_lVersion BIGINT OUTPUT,
    @o_strName NVARCHAR(4000) OUTPUT,
    @o_uidParentFolderId UNIQUEIDENTIFIER OUTPUT,
    @o_strDescription NVARCHAR(4000) OUTPUT,
    @o_bDeleted BIT OUTPUT,
    @o_uidAddUserId UNIQUEIDENTIFIER OUTPUT,
    @o_dtAddedDt DATETIME OUTPUT,
    @o_intAddedDtOffset INT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Folder WHERE Folder_Id = @i_uidFolderId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no folder with the id ' + CONVERT(NVARCHAR(36), @i_uidFolderId);
        RETURN;
    END;
    SELECT @o_lVersion = Version, @o_strName = Name, @o_uidParentFolderId = FK_Parent_Folder_Id, @o_strDescription = Description,
           @o_bDeleted = Deleted, @o_uidAddUserId = FK_Added_User_Id, @o_dtAddedDt = Added_Dt, @o_intAddedDtOffset = Added_Dt_Offset
    FROM Folder WHERE Folder_Id = @i_uidFolderId;
END
GO

-- Lists the folders changed after the given folders version.
CREATE OR ALTER PROCEDURE msp_FoldersGetByVersion
    @i_lVersion BIGINT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT Folder_Id, Version, Deleted, Name, FK_Parent_Folder_Id, Description
    FROM Folder WHERE Version > @i_lVersion ORDER BY Version;
END
GO

-- Lists the sessions in a folder.
CREATE OR ALTER PROCEDURE msp_FolderSessionsGet
    @i_uidFolderId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT s.Session_Id, s.Version, s.Deleted, s.Is_Complete, s.Is_New, s.Added_Dt, s.Added_Dt_Offset, s.Updated_Dt, s.Updated_Dt_Offset
    FROM Folder_Session fs JOIN Session s ON s.Session_Id = fs.FK_Session_Id
    WHERE fs.FK_Folder_Id = @i_uidFolderId AND s.Deleted = 0 ORDER BY s.Version;
END
GO

-- Puts a session in a folder.
CREATE OR ALTER PROCEDURE msp_FolderSessionAdd
    @i_uidId UNIQUEIDENTIFIER,
    @i_uidFolderId UNIQUEIDENTIFIER,
    @i_uidSessionId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    INSERT INTO Folder_Session (Folder_Session_Id, FK_Folder_Id, FK_Session_Id) SELECT * FROM (SELECT @i_uidId, @i_uidFolderId, @i_uidSessionId) AS n (Folder_Session_Id, FK_Folder_Id, FK_Session_Id) WHERE NOT EXISTS (SELECT 1 FROM Folder_Session e WHERE e.FK_Folder_Id = n.FK_Folder_Id AND e.FK_Session_Id = n.FK_Session_Id);
END
GO

-- Takes a session out of a folder.
CREATE OR ALTER PROCEDURE msp_FolderSessionRemove
    @i_uidFolderId UNIQUEIDENTIFIER,
    @i_uidSessionId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    DELETE FROM Folder_Session WHERE FK_Folder_Id = @i_uidFolderId AND FK_Session_Id = @i_uidSessionId;
END
GO

-- True when the session is stored.
CREATE OR ALTER PROCEDURE msp_SessionExists
    @i_uidSessionId UNIQUEIDENTIFIER,
    @o_bResult BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_bResult = CASE WHEN EXISTS (SELECT 1 FROM Session WHERE Session_Id = @i_uidSessionId AND Deleted = 0) THEN 1 ELSE 0 END;
END
GO

-- Adds a session.
CREATE OR ALTER PROCEDURE msp_SessionAdd
    @i_uidSessionId UNIQUEIDENTIFIER,
    @i_lVersion BIGINT,
    @i_bDeleted BIT,
    @i_bIsComplete BIT,
    @i_bIsNew BIT,
    @i_uidUpdateUserId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    DELETE FROM Session WHERE Session_Id = @i_uidSessionId AND Deleted = 1;
    INSERT INTO Session (Session_Id, Version, Deleted, Is_Complete, Is_New, FK_Updated_User_Id, Added_Dt, Added_Dt_Offset, Updated_Dt, Updated_Dt_Offset)
    VALUES (@i_uidSessionId, @i_lVersion, @i_bDeleted, @i_bIsComplete, @i_bIsNew, @i_uidUpdateUserId, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()), SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()));
END
GO

-- Updates a session under a new sessions version.
CREATE OR ALTER PROCEDURE msp_SessionUpdate
    @i_uidSessionId UNIQUEIDENTIFIER,
    @i_lVersion BIGINT,
    @i_bDeleted BIT,
    @i_bIsComplete BIT,
    @i_bIsNew BIT,
    @i_uidUpdateUserId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Session WHERE Session_Id = @i_uidSessionId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no session with the id ' + CONVERT(NVARCHAR(36), @i_uidSessionId);
        RETURN;
    END;
    UPDATE Session SET Version = @i_lVersion, Deleted = @i_bDeleted, Is_Complete = @i_bIsComplete, Is_New = @i_bIsNew,
        FK_Updated_User_Id = @i_uidUpdateUserId, Updated_Dt = SYSUTCDATETIME(), Updated_Dt_Offset = DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME())
    WHERE Session_Id = @i_uidSessionId;
END
GO

-- Reads a session's state.
CREATE OR ALTER PROCEDURE msp_SessionGet
    @i_uidSessionId UNIQUEIDENTIFIER,
    @o_lVersion BIGINT OUTPUT,
    @o_bDeleted BIT OUTPUT,
    @o_bIsComplete BIT OUTPUT,
    @o_bIsProcessed BIT OUTPUT,
    @o_dtAddedDt DATETIME OUTPUT,
    @o_intAddedDtOffset INT OUTPUT,
    @o_uidUpdateUserId UNIQUEIDENTIFIER OUTPUT,
    @o_dtUpdatedDt DATETIME OUTPUT,
    @o_intUpdatedDtOffset INT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Session WHERE Session_Id = @i_uidSessionId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no session with the id ' + CONVERT(NVARCHAR(36), @i_uidSessionId);
        RETURN;
    END;
    SELECT @o_lVersion = Version, @o_bDeleted = Deleted, @o_bIsComplete = Is_Complete, @o_bIsProcessed = 1 - Is_New,
           @o_dtAddedDt = Added_Dt, @o_intAddedDtOffset = Added_Dt_Offset, @o_uidUpdateUserId = FK_Updated_User_Id,
           @o_dtUpdatedDt = Updated_Dt, @o_intUpdatedDtOffset = Updated_Dt_Offset
    FROM Session WHERE Session_Id = @i_uidSessionId;
END
GO

-- Marks a session deleted, removes its rows and returns the file it held; false when there was no session.
CREATE OR ALTER PROCEDURE msp_SessionRemove
    @i_uidSessionId UNIQUEIDENTIFIER,
    @o_strFileName NVARCHAR(4000) OUTPUT,
    @o_bResult BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_bResult = CASE WHEN EXISTS (SELECT 1 FROM Session WHERE Session_Id = @i_uidSessionId AND Deleted = 0) THEN 1 ELSE 0 END;
    SET @o_strFileName = (SELECT File_Name_Path FROM Session_File WHERE Session_Id = @i_uidSessionId);
    INSERT INTO Sessions_Version (Added_Dt) VALUES (SYSUTCDATETIME());
    UPDATE Session SET Deleted = 1, Version = SCOPE_IDENTITY(), Updated_Dt = SYSUTCDATETIME(), Updated_Dt_Offset = DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()) WHERE Session_Id = @i_uidSessionId;
    DELETE FROM Session_Detail WHERE Session_Id = @i_uidSessionId;
    DELETE FROM Session_Property WHERE FK_Session_Id = @i_uidSessionId;
    DELETE FROM Session_Categorization WHERE Session_Id = @i_uidSessionId;
    DELETE FROM Session_File WHERE Session_Id = @i_uidSessionId;
    DELETE FROM Session_Fragment_File WHERE FK_Session_Id = @i_uidSessionId;
    DELETE FROM Session_Analysis WHERE Session_Id = @i_uidSessionId;
    DELETE FROM Folder_Session WHERE FK_Session_Id = @i_uidSessionId;
    DELETE FROM Client_Host_Session WHERE FK_Session_Id = @i_uidSessionId;
END
GO

-- True when the session's details are stored.
CREATE OR ALTER PROCEDURE msp_SessionDetailExists
    @i_uidSessionId UNIQUEIDENTIFIER,
    @o_bResult BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_bResult = CASE WHEN EXISTS (SELECT 1 FROM Session_Detail WHERE Session_Id = @i_uidSessionId) THEN 1 ELSE 0 END;
END
GO

-- Adds the details of a session.
CREATE OR ALTER PROCEDURE msp_SessionDetailAdd
    @i_uidSessionId UNIQUEIDENTIFIER,
    @i_strProductName NVARCHAR(4000),
    @i_strApplicationName NVARCHAR(4000),
    @i_strApplicationVersion NVARCHAR(4000),
    @i_strApplicationTypeName NVARCHAR(4000),
    @i_strApplicationDescription NVARCHAR(4000),
    @i_strCaption NVARCHAR(4000),
    @i_strStatusName NVARCHAR(4000),
    @i_strTimeZoneCaption NVARCHAR(4000),
    @i_dtStartDt DATETIME,
    @i_intStartDtOffset INT,
    @i_dtEndDt DATETIME,
    @i_intEndDtOffset INT,
    @i_intDurationSec INT,
    @i_strAgentVersion NVARCHAR(4000),
    @i_strUserName NVARCHAR(4000),
    @i_strUserDomainName NVARCHAR(4000),
    @i_strHostName NVARCHAR(4000),
    @i_strDnsDomainName NVARCHAR(4000),
    @i_intMessageCount INT,
    @i_intCriticalMessageCount INT,
    @i_intErrorMessageCount INT,
    @i_intWarningMessageCount INT,
    @i_intOsPlatformCode INT,
    @i_strOsVersion NVARCHAR(4000),
    @i_strOsServicePack NVARCHAR(4000),
    @i_strOsCultureName NVARCHAR(4000),
    @i_strOsArchitectureName NVARCHAR(4000),
    @i_strOsBootModeName NVARCHAR(4000),
    @i_intOsSuiteMaskCode INT,
    @i_intOsProductTypeCode INT,
    @i_strRuntimeVersion NVARCHAR(4000),
    @i_strRuntimeArchitectureName NVARCHAR(4000),
    @i_strCurrentCultureName NVARCHAR(4000),
    @i_strCurrentUiCultureName NVARCHAR(4000),
    @i_intMemoryMb INT,
    @i_intProcessors INT,
    @i_intProcessorCores INT,
    @i_bUserInteractive BIT,
    @i_bTerminalServer BIT,
    @i_intScreenWidth INT,
    @i_intScreenHeight INT,
    @i_intColorDepth INT,
    @i_strCommandLine NVARCHAR(4000),
    @i_strPromotionLevelName NVARCHAR(4000),
    @i_strEnvironmentName NVARCHAR(4000),
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    INSERT INTO Session_Detail (Session_Id, Product_Name, Application_Name, Application_Version, Application_Type_Name, Application_Description, Caption, Status_Name, Time_Zone_Caption, Start_Dt, Start_Dt_Offset, End_Dt, End_Dt_Offset, Duration_Sec, Agent_Version, User_Name, User_Domain_Name, Host_Name, DNS_Domain_Name, Message_Count, Critical_Message_Count, Error_Message_Count, Warning_Message_Count, OS_Platform_Code, OS_Version, OS_Service_Pack, OS_Culture_Name, OS_Architecture_Name, OS_Boot_Mode_Name, OS_Suite_Mask_Code, OS_Product_Type_Code, Runtime_Version, Runtime_Architecture_Name, Current_Culture_Name, Current_UI_Culture_Name, Memory_MB, Processors, Processor_Cores, User_Interactive, Terminal_Server, Screen_Width, Screen_Height, Color_Depth, Command_Line, Promotion_Level_Name, Environment_Name)
    VALUES (@i_uidSessionId, @i_strProductName, @i_strApplicationName, @i_strApplicationVersion, @i_strApplicationTypeName, @i_strApplicationDescription, @i_strCaption, @i_strStatusName, @i_strTimeZoneCaption, @i_dtStartDt, @i_intStartDtOffset, @i_dtEndDt, @i_intEndDtOffset, @i_intDurationSec, @i_strAgentVersion, @i_strUserName, @i_strUserDomainName, @i_strHostName, @i_strDnsDomainName, @i_intMessageCount, @i_intCriticalMessageCount, @i_intErrorMessageCount, @i_intWarningMessageCount, @i_intOsPlatformCode, @i_strOsVersion, @i_strOsServicePack, @i_strOsCultureName, @i_strOsArchitectureName, @i_strOsBootModeName, @i_intOsSuiteMaskCode, @i_intOsProductTypeCode, @i_strRuntimeVersion, @i_strRuntimeArchitectureName, @i_strCurrentCultureName, @i_strCurrentUiCultureName, @i_intMemoryMb, @i_intProcessors, @i_intProcessorCores, @i_bUserInteractive, @i_bTerminalServer, @i_intScreenWidth, @i_intScreenHeight, @i_intColorDepth, @i_strCommandLine, @i_strPromotionLevelName, @i_strEnvironmentName);
END
GO

-- Updates the details of a session.
CREATE OR ALTER PROCEDURE msp_SessionDetailUpdate
    @i_uidSessionId UNIQUEIDENTIFIER,
    @i_strProductName NVARCHAR(4000),
    @i_strApplicationName NVARCHAR(4000),
    @i_strApplicationVersion NVARCHAR(4000),
    @i_strApplicationTypeName NVARCHAR(4000),
    @i_strApplicationDescription NVARCHAR(4000),
    @i_strCaption NVARCHAR(4000),
    @i_strStatusName NVARCHAR(4000),
    @i_strTimeZoneCaption NVARCHAR(4000),
    @i_dtStartDt DATETIME,
    @i_intStartDtOffset INT,
    @i_dtEndDt DATETIME,
    @i_intEndDtOffset INT,
    @i_intDurationSec INT,
    @i_strAgentVersion NVARCHAR(4000),
    @i_strUserName NVARCHAR(4000),
    @i_strUserDomainName NVARCHAR(4000),
    @i_strHostName NVARCHAR(4000),
    @i_strDnsDomainName NVARCHAR(4000),
    @i_intMessageCount INT,
    @i_intCriticalMessageCount INT,
    @i_intErrorMessageCount INT,
    @i_intWarningMessageCount INT,
    @i_intOsPlatformCode INT,
    @i_strOsVersion NVARCHAR(4000),
    @i_strOsServicePack NVARCHAR(4000),
    @i_strOsCultureName NVARCHAR(4000),
    @i_strOsArchitectureName NVARCHAR(4000),
    @i_strOsBootModeName NVARCHAR(4000),
    @i_intOsSuiteMaskCode INT,
    @i_intOsProductTypeCode INT,
    @i_strRuntimeVersion NVARCHAR(4000),
    @i_strRuntimeArchitectureName NVARCHAR(4000),
    @i_strCurrentCultureName NVARCHAR(4000),
    @i_strCurrentUiCultureName NVARCHAR(4000),
    @i_intMemoryMb INT,
    @i_intProcessors INT,
    @i_intProcessorCores INT,
    @i_bUserInteractive BIT,
    @i_bTerminalServer BIT,
    @i_intScreenWidth INT,
    @i_intScreenHeight INT,
    @i_intColorDepth INT,
    @i_strCommandLine NVARCHAR(4000),
    @i_strPromotionLevelName NVARCHAR(4000),
    @i_strEnvironmentName NVARCHAR(4000),
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Session_Detail WHERE Session_Id = @i_uidSessionId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no session detail with the id ' + CONVERT(NVARCHAR(36), @i_uidSessionId);
        RETURN;
    END;
    UPDATE Session_Detail SET Product_Name = @i_strProductName,
        Application_Name = @i_strApplicationName,
        Application_Version = @i_strApplicationVersion,
        Application_Type_Name = @i_strApplicationTypeName,
        Application_Description = @i_strApplicationDescription,
        Caption = @i_strCaption,
        Status_Name = @i_strStatusName,
        Time_Zone_Caption = @i_strTimeZoneCaption,
        Start_Dt = @i_dtStartDt,
        Start_Dt_Offset = @i_intStartDtOffset,
        End_Dt = @i_dtEndDt,
        End_Dt_Offset = @i_intEndDtOffset,
        Duration_Sec = @i_intDurationSec,
        Agent_Version = @i_strAgentVersion,
        User_Name = @i_strUserName,
        User_Domain_Name = @i_strUserDomainName,
        Host_Name = @i_strHostName,
        DNS_Domain_Name = @i_strDnsDomainName,
        Message_Count = @i_intMessageCount,
        Critical_Message_Count = @i_intCriticalMessageCount,
        Error_Message_Count = @i_intErrorMessageCount,
        Warning_Message_Count = @i_intWarningMessageCount,
        OS_Platform_Code = @i_intOsPlatformCode,
        OS_Version = @i_strOsVersion,
        OS_Service_Pack = @i_strOsServicePack,
        OS_Culture_Name = @i_strOsCultureName,
        OS_Architecture_Name = @i_strOsArchitectureName,
        OS_Boot_Mode_Name = @i_strOsBootModeName,
        OS_Suite_Mask_Code = @i_intOsSuiteMaskCode,
        OS_Product_Type_Code = @i_intOsProductTypeCode,
        Runtime_Version = @i_strRuntimeVersion,
        Runtime_Architecture_Name = @i_strRuntimeArchitectureName,
        Current_Culture_Name = @i_strCurrentCultureName,
        Current_UI_Culture_Name = @i_strCurrentUiCultureName,
        Memory_MB = @i_intMemoryMb,
        Processors = @i_intProcessors,
        Processor_Cores = @i_intProcessorCores,
        User_Interactive = @i_bUserInteractive,
        Terminal_Server = @i_bTerminalServer,
        Screen_Width = @i_intScreenWidth,
        Screen_Height = @i_intScreenHeight,
        Color_Depth = @i_intColorDepth,
        Command_Line = @i_strCommandLine,
        Promotion_Level_Name = @i_strPromotionLevelName,
        Environment_Name = @i_strEnvironmentName
    WHERE Session_Id = @i_uidSessionId;
END
GO

-- Reads the details of a session.
CREATE OR ALTER PROCEDURE msp_SessionDetailGet
    @i_uidSessionId UNIQUEIDENTIFIER,
    @o_strProductName NVARCHAR(4000) OUTPUT,
    @o_strApplicationName NVARCHAR(4000) OUTPUT,
    @o_strApplicationVersion NVARCHAR(4000) OUTPUT,
    @o_strApplicationTypeName NVARCHAR(4000) OUTPUT,
    @o_strApplicationDescription NVARCHAR(4000) OUTPUT,
    @o_strCaption NVARCHAR(4000) OUTPUT,
    @o_strStatusName NVARCHAR(4000) OUTPUT,
    @o_strTimeZoneCaption NVARCHAR(4000) OUTPUT,
    @o_dtStartDt DATETIME OUTPUT,
    @o_intStartDtOffset INT OUTPUT,
    @o_dtEndDt DATETIME OUTPUT,
    @o_intEndDtOffset INT OUTPUT,
    @o_intDurationSec INT OUTPUT,
    @o_strAgentVersion NVARCHAR(4000) OUTPUT,
    @o_strUserName NVARCHAR(4000) OUTPUT,
    @o_strUserDomainName NVARCHAR(4000) OUTPUT,
    @o_strHostName NVARCHAR(4000) OUTPUT,
    @o_strDnsDomainName NVARCHAR(4000) OUTPUT,
    @o_intMessageCount INT OUTPUT,
    @o_intCriticalMessageCount INT OUTPUT,
    @o_intErrorMessageCount INT OUTPUT,
    @o_intWarningMessageCount INT OUTPUT,
    @o_intOsPlatformCode INT OUTPUT,
    @o_strOsVersion NVARCHAR(4000) OUTPUT,
    @o_strOsServicePack NVARCHAR(4000) OUTPUT,
    @o_strOsCultureName NVARCHAR(4000) OUTPUT,
    @o_strOsArchitectureName NVARCHAR(4000) OUTPUT,
    @o_strOsBootModeName NVARCHAR(4000) OUTPUT,
    @o_intOsSuiteMaskCode INT OUTPUT,
    @o_intOsProductTypeCode INT OUTPUT,
    @o_strRuntimeVersion NVARCHAR(4000) OUTPUT,
    @o_strRuntimeArchitectureName NVARCHAR(4000) OUTPUT,
    @o_strCurrentCultureName NVARCHAR(4000) OUTPUT,
    @o_strCurrentUiCultureName NVARCHAR(4000) OUTPUT,
    @o_intMemoryMb INT OUTPUT,
    @o_intProcessors INT OUTPUT,
    @o_intProcessorCores INT OUTPUT,
    @o_bUserInteractive BIT OUTPUT,
    @o_bTerminalServer BIT OUTPUT,
    @o_intScreenWidth INT OUTPUT,
    @o_intScreenHeight INT OUTPUT,
    @o_intColorDepth INT OUTPUT,
    @o_strCommandLine NVARCHAR(4000) OUTPUT,
    @o_strPromotionLevelName NVARCHAR(4000) OUTPUT,
    @o_strEnvironmentName NVARCHAR(4000) OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Session_Detail WHERE Session_Id = @i_uidSessionId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no session detail with the id ' + CONVERT(NVARCHAR(36), @i_uidSessionId);
        RETURN;
    END;
    SELECT @o_strProductName = Product_Name,
        @o_strApplicationName = Application_Name,
        @o_strApplicationVersion = Application_Version,
        @o_strApplicationTypeName = Application_Type_Name,
        @o_strApplicationDescription = Application_Description,
        @o_strCaption = Caption,
        @o_strStatusName = Status_Name,
        @o_strTimeZoneCaption = Time_Zone_Caption,
        @o_dtStartDt = Start_Dt,
        @o_intStartDtOffset = Start_Dt_Offset,
        @o_dtEndDt = End_Dt,
        @o_intEndDtOffset = End_Dt_Offset,
        @o_intDurationSec = Duration_Sec,
        @o_strAgentVersion = Agent_Version,
        @o_strUserName = User_Name,
        @o_strUserDomainName = User_Domain_Name,
        @o_strHostName = Host_Name,
        @o_strDnsDomainName = DNS_Domain_Name,
        @o_intMessageCount = Message_Count,
        @o_intCriticalMessageCount = Critical_Message_Count,
        @o_intErrorMessageCount = Error_Message_Count,
        @o_intWarningMessageCount = Warning_Message_Count,
        @o_intOsPlatformCode = OS_Platform_Code,
        @o_strOsVersion = OS_Version,
        @o_strOsServicePack = OS_Service_Pack,
        @o_strOsCultureName = OS_Culture_Name,
        @o_strOsArchitectureName = OS_Architecture_Name,
        @o_strOsBootModeName = OS_Boot_Mode_Name,
        @o_intOsSuiteMaskCode = OS_Suite_Mask_Code,
        @o_intOsProductTypeCode = OS_Product_Type_Code,
        @o_strRuntimeVersion = Runtime_Version,
        @o_strRuntimeArchitectureName = Runtime_Architecture_Name,
        @o_strCurrentCultureName = Current_Culture_Name,
        @o_strCurrentUiCultureName = Current_UI_Culture_Name,
        @o_intMemoryMb = Memory_MB,
        @o_intProcessors = Processors,
        @o_intProcessorCores = Processor_Cores,
        @o_bUserInteractive = User_Interactive,
        @o_bTerminalServer = Terminal_Server,
        @o_intScreenWidth = Screen_Width,
        @o_intScreenHeight = Screen_Height,
        @o_intColorDepth = Color_Depth,
        @o_strCommandLine = Command_Line,
        @o_strPromotionLevelName = Promotion_Level_Name,
        @o_strEnvironmentName = Environment_Name
    FROM Session_Detail WHERE Session_Id = @i_uidSessionId;
END
GO

-- Adds a name and value to a session.
CREATE OR ALTER PROCEDURE msp_SessionPropertyAdd
    @i_uidId UNIQUEIDENTIFIER,
    @i_uidSessionId UNIQUEIDENTIFIER,
    @i_strName NVARCHAR(4000),
    @i_strValue NVARCHAR(4000),
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    INSERT INTO Session_Property (Session_Property_Id, FK_Session_Id, Name, Value) VALUES (@i_uidId, @i_uidSessionId, @i_strName, @i_strValue);
END
GO

-- Lists the properties of a session.
CREATE OR ALTER PROCEDURE msp_SessionPropertysGet
    @i_uidSessionId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT Session_Property_Id, FK_Session_Id AS Session_Id, Name, Value FROM Session_Property WHERE FK_Session_Id = @i_uidSessionId ORDER BY Name;
END
GO

-- Files a session under its product, application, version, environment and promotion level, adding those that are new.
CREATE OR ALTER PROCEDURE msp_SessionCategorizationAssign
    @i_uidSessionId UNIQUEIDENTIFIER,
    @i_strProductName NVARCHAR(4000),
    @i_strApplicationName NVARCHAR(4000),
    @i_strApplicationTypeName NVARCHAR(4000),
    @i_strApplicationVersion NVARCHAR(4000),
    @i_strEnvironmentName NVARCHAR(4000),
    @i_strPromotionLevelName NVARCHAR(4000),
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    -- Products, applications, versions, environments and promotion levels are added the first time a session names them.
    INSERT INTO Product (Product_Id, Name, Caption) SELECT * FROM (SELECT NEWID(), @i_strProductName, @i_strProductName) AS n (Product_Id, Name, Caption) WHERE NOT EXISTS (SELECT 1 FROM Product e WHERE e.Name = n.Name);
    INSERT INTO Application (Application_Id, FK_Product_Id, Name, Caption) SELECT * FROM (SELECT NEWID(), Product_Id, @i_strApplicationName, @i_strApplicationName FROM Product WHERE Name = @i_strProductName) AS n (Application_Id, FK_Product_Id, Name, Caption) WHERE NOT EXISTS (SELECT 1 FROM Application e WHERE e.FK_Product_Id = n.FK_Product_Id AND e.Name = n.Name);
    INSERT INTO Application_Version (Application_Version_Id, FK_Application_Id, Version, Display_Version, Major, Minor, Build, Revision) SELECT * FROM (SELECT NEWID(), a.Application_Id, @i_strApplicationVersion, @i_strApplicationVersion,
            CAST(ISNULL(NULLIF(SUBSTRING(@i_strApplicationVersion, 1, CHARINDEX('.', @i_strApplicationVersion + '.') - 1), ''), '0') AS INTEGER), 0, 0, 0
        FROM Application a JOIN Product p ON p.Product_Id = a.FK_Product_Id
        WHERE p.Name = @i_strProductName AND a.Name = @i_strApplicationName) AS n (Application_Version_Id, FK_Application_Id, Version, Display_Version, Major, Minor, Build, Revision) WHERE NOT EXISTS (SELECT 1 FROM Application_Version e WHERE e.FK_Application_Id = n.FK_Application_Id AND e.Version = n.Version);
    IF @i_strEnvironmentName IS NOT NULL BEGIN
        INSERT INTO Environment (Environment_Id, Name, Sequence, Caption) SELECT * FROM (SELECT NEWID(), @i_strEnvironmentName, 0, @i_strEnvironmentName) AS n (Environment_Id, Name, Sequence, Caption) WHERE NOT EXISTS (SELECT 1 FROM Environment e WHERE e.Name = n.Name);
    END;
    IF @i_strPromotionLevelName IS NOT NULL BEGIN
        INSERT INTO Promotion_Level (Promotion_Level_Id, Name, Sequence, Caption) SELECT * FROM (SELECT NEWID(), @i_strPromotionLevelName, 0, @i_strPromotionLevelName) AS n (Promotion_Level_Id, Name, Sequence, Caption) WHERE NOT EXISTS (SELECT 1 FROM Promotion_Level e WHERE e.Name = n.Name);
    END;
    DELETE FROM Session_Categorization WHERE Session_Id IN (SELECT Session_Id FROM (SELECT @i_uidSessionId, p.Product_Id, a.Application_Id, v.Application_Version_Id,
        (SELECT Application_Type_Id FROM Application_Type WHERE Name = @i_strApplicationTypeName),
        (SELECT Environment_Id FROM Environment WHERE Name = @i_strEnvironmentName),
        (SELECT Promotion_Level_Id FROM Promotion_Level WHERE Name = @i_strPromotionLevelName)
    FROM Product p JOIN Application a ON a.FK_Product_Id = p.Product_Id
        JOIN Application_Version v ON v.FK_Application_Id = a.Application_Id AND v.Version = @i_strApplicationVersion
    WHERE p.Name = @i_strProductName AND a.Name = @i_strApplicationName) AS n (Session_Id, FK_Product_Id, FK_Application_Id, FK_Application_Version_Id, FK_Application_Type_Id,
        FK_Environment_Id, FK_Promotion_Level_Id));
INSERT INTO Session_Categorization (Session_Id, FK_Product_Id, FK_Application_Id, FK_Application_Version_Id, FK_Application_Type_Id,
        FK_Environment_Id, FK_Promotion_Level_Id) SELECT @i_uidSessionId, p.Product_Id, a.Application_Id, v.Application_Version_Id,
        (SELECT Application_Type_Id FROM Application_Type WHERE Name = @i_strApplicationTypeName),
        (SELECT Environment_Id FROM Environment WHERE Name = @i_strEnvironmentName),
        (SELECT Promotion_Level_Id FROM Promotion_Level WHERE Name = @i_strPromotionLevelName)
    FROM Product p JOIN Application a ON a.FK_Product_Id = p.Product_Id
        JOIN Application_Version v ON v.FK_Application_Id = a.Application_Id AND v.Version = @i_strApplicationVersion
    WHERE p.Name = @i_strProductName AND a.Name = @i_strApplicationName;
END
GO

-- Lists the sessions changed after the given sessions version.
CREATE OR ALTER PROCEDURE msp_SessionsGetByVersion
    @i_lVersion BIGINT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT s.Session_Id, s.Version, s.Deleted, s.Is_Complete, s.Is_New, s.Added_Dt, s.Added_Dt_Offset, s.Updated_Dt, s.Updated_Dt_Offset FROM Session s WHERE s.Version > @i_lVersion ORDER BY s.Version;
END
GO

-- Lists the details of the sessions changed after the given sessions version.
CREATE OR ALTER PROCEDURE msp_SessionDetailsGetByVersion
    @i_lVersion BIGINT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT d.Session_Id, d.Product_Name, d.Application_Name, d.Application_Version, d.Application_Type_Name, d.Application_Description, d.Caption, d.Status_Name, d.Time_Zone_Caption, d.Start_Dt, d.Start_Dt_Offset, d.End_Dt, d.End_Dt_Offset, d.Duration_Sec, d.Agent_Version, d.User_Name, d.User_Domain_Name, d.Host_Name, d.DNS_Domain_Name, d.Message_Count, d.Critical_Message_Count, d.Error_Message_Count, d.Warning_Message_Count, d.OS_Platform_Code, d.OS_Version, d.OS_Service_Pack, d.OS_Culture_Name, d.OS_Architecture_Name, d.OS_Boot_Mode_Name, d.OS_Suite_Mask_Code, d.OS_Product_Type_Code, d.Runtime_Version, d.Runtime_Architecture_Name, d.Current_Culture_Name, d.Current_UI_Culture_Name, d.Memory_MB, d.Processors, d.Processor_Cores, d.User_Interactive, d.Terminal_Server, d.Screen_Width, d.Screen_Height, d.Color_Depth, d.Command_Line, d.Promotion_Level_Name, d.Environment_Name
    FROM Session_Detail d JOIN Session s ON s.Session_Id = d.Session_Id WHERE s.Version > @i_lVersion;
END
GO

-- Lists the properties of the sessions changed after the given sessions version.
CREATE OR ALTER PROCEDURE msp_SessionPropertiesGetByVersion
    @i_lVersion BIGINT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT p.Session_Property_Id, p.FK_Session_Id AS Session_Id, p.Name, p.Value
    FROM Session_Property p JOIN Session s ON s.Session_Id = p.FK_Session_Id WHERE s.Version > @i_lVersion;
END
GO

-- Lists the files of the sessions changed after the given sessions version.
CREATE OR ALTER PROCEDURE msp_SessionFilesGetByVersion
    @i_lVersion BIGINT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT f.Session_Id, f.Version, f.File_Name_Path, f.File_Size
    FROM Session_File f JOIN Session s ON s.Session_Id = f.Session_Id WHERE s.Version > @i_lVersion;
END
GO

-- Lists the fragment files of the sessions changed after the given sessions version.
CREATE OR ALTER PROCEDURE msp_SessionFragmentFilesGetByVersion
    @i_lVersion BIGINT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT g.Session_Fragment_File_Id, g.Session_Fragment_File_Id AS Session_Fragment_Id, g.FK_Session_Id AS Session_Id, g.Version, g.Sequence_Num, g.File_Name_Path, g.File_Size, g.Received_Dt, g.Received_Dt_Offset, g.Start_Dt, g.Start_Dt_Offset, g.End_Dt, g.End_Dt_Offset, g.Analysis_Required
    FROM Session_Fragment_File g JOIN Session s ON s.Session_Id = g.FK_Session_Id WHERE s.Version > @i_lVersion ORDER BY g.Sequence_Num;
END
GO

-- Lists the products, applications and versions of the stored sessions with their counts.
CREATE OR ALTER PROCEDURE msp_SessionProductsGet
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT MIN(d.Product_Name) AS Product_Name, MIN(d.Application_Name) AS Application_Name,
           MIN(d.Application_Version) AS Application_Version, COUNT(*) AS Session_Count
    FROM Session_Detail d JOIN Session s ON s.Session_Id = d.Session_Id
    WHERE s.Deleted = 0
    GROUP BY d.Product_Name, d.Application_Name, d.Application_Version
    ORDER BY d.Product_Name, d.Application_Name, d.Application_Version;
END
GO

-- True when the session has a whole-session file.
CREATE OR ALTER PROCEDURE msp_SessionFileExists
    @i_uidSessionId UNIQUEIDENTIFIER,
    @o_bResult BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_bResult = CASE WHEN EXISTS (SELECT 1 FROM Session_File WHERE Session_Id = @i_uidSessionId) THEN 1 ELSE 0 END;
END
GO

-- Reads the whole-session file of a session.
CREATE OR ALTER PROCEDURE msp_SessionFileGet
    @i_uidSessionId UNIQUEIDENTIFIER,
    @o_strFileName NVARCHAR(4000) OUTPUT,
    @o_intFileSize INT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Session_File WHERE Session_Id = @i_uidSessionId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no session file with the id ' + CONVERT(NVARCHAR(36), @i_uidSessionId);
        RETURN;
    END;
    SELECT @o_strFileName = File_Name_Path, @o_intFileSize = File_Size FROM Session_File WHERE Session_Id = @i_uidSessionId;
END
GO

-- Records the whole-session file of a session.
CREATE OR ALTER PROCEDURE msp_SessionFileSet
    @i_uidSessionId UNIQUEIDENTIFIER,
    @i_lVersion BIGINT,
    @i_strFileName NVARCHAR(4000),
    @i_intFileSize INT,
    @i_uidUpdateUserId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    DELETE FROM Session_File WHERE Session_Id = @i_uidSessionId;
INSERT INTO Session_File (Session_Id, Version, File_Name_Path, File_Size, FK_Updated_User_Id, Updated_Dt, Updated_Dt_Offset) SELECT @i_uidSessionId, @i_lVersion, @i_strFileName, @i_intFileSize, @i_uidUpdateUserId, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME());
END
GO

-- Forgets the whole-session file of a session; false when there was none.
CREATE OR ALTER PROCEDURE msp_SessionFileRemove
    @i_uidSessionId UNIQUEIDENTIFIER,
    @o_bResult BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_bResult = CASE WHEN EXISTS (SELECT 1 FROM Session_File WHERE Session_Id = @i_uidSessionId) THEN 1 ELSE 0 END;
    DELETE FROM Session_File WHERE Session_Id = @i_uidSessionId;
END
GO

-- True when the fragment file is recorded.
CREATE OR ALTER PROCEDURE msp_SessionFragmentFileExists
    @i_uidFileId UNIQUEIDENTIFIER,
    @o_bResult BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_bResult = CASE WHEN EXISTS (SELECT 1 FROM Session_Fragment_File WHERE Session_Fragment_File_Id = @i_uidFileId) THEN 1 ELSE 0 END;
END
GO

-- Records a fragment file of a session.
CREATE OR ALTER PROCEDURE msp_SessionFragmentFileAdd
    @i_uidFileId UNIQUEIDENTIFIER,
    @i_uidSessionId UNIQUEIDENTIFIER,
    @i_lVersion BIGINT,
    @i_intSequenceNum INT,
    @i_strFileName NVARCHAR(4000),
    @i_intFileSize INT,
    @i_dtStartDt DATETIME,
    @i_intStartDtOffset INT,
    @i_dtEndDt DATETIME,
    @i_intEndDtOffset INT,
    @i_bAnalysisRequired BIT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    DELETE FROM Session_Fragment_File WHERE Session_Fragment_File_Id = @i_uidFileId;
INSERT INTO Session_Fragment_File (Session_Fragment_File_Id, FK_Session_Id, Version, Sequence_Num, File_Name_Path, File_Size,
        Received_Dt, Received_Dt_Offset, Start_Dt, Start_Dt_Offset, End_Dt, End_Dt_Offset, Analysis_Required) SELECT @i_uidFileId, @i_uidSessionId, @i_lVersion, @i_intSequenceNum, @i_strFileName, @i_intFileSize, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()), @i_dtStartDt, @i_intStartDtOffset, @i_dtEndDt, @i_intEndDtOffset, @i_bAnalysisRequired;
END
GO

-- Updates a fragment file of a session.
CREATE OR ALTER PROCEDURE msp_SessionFragmentFileUpdate
    @i_uidFileId UNIQUEIDENTIFIER,
    @i_uidSessionId UNIQUEIDENTIFIER,
    @i_lVersion BIGINT,
    @i_intSequenceNum INT,
    @i_strFileName NVARCHAR(4000),
    @i_intFileSize INT,
    @i_dtStartDt DATETIME,
    @i_intStartDtOffset INT,
    @i_dtEndDt DATETIME,
    @i_intEndDtOffset INT,
    @i_bAnalysisRequired BIT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Session_Fragment_File WHERE Session_Fragment_File_Id = @i_uidFileId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no session fragment file with the id ' + CONVERT(NVARCHAR(36), @i_uidFileId);
        RETURN;
    END;
    UPDATE Session_Fragment_File SET FK_Session_Id = @i_uidSessionId, Version = @i_lVersion, Sequence_Num = @i_intSequenceNum,
        File_Name_Path = @i_strFileName, File_Size = @i_intFileSize, Start_Dt = @i_dtStartDt, Start_Dt_Offset = @i_intStartDtOffset,
        End_Dt = @i_dtEndDt, End_Dt_Offset = @i_intEndDtOffset, Analysis_Required = @i_bAnalysisRequired
    WHERE Session_Fragment_File_Id = @i_uidFileId;
END
GO

-- Reads a fragment file.
CREATE OR ALTER PROCEDURE msp_SessionFragmentFileGet
    @i_uidFileId UNIQUEIDENTIFIER,
    @o_uidSessionId UNIQUEIDENTIFIER OUTPUT,
    @o_lVersion BIGINT OUTPUT,
    @o_intSequenceNum INT OUTPUT,
    @o_strFileName NVARCHAR(4000) OUTPUT,
    @o_intFileSize INT OUTPUT,
    @o_dtReceivedDt DATETIME OUTPUT,
    @o_intReceivedDtOffset INT OUTPUT,
    @o_dtStartDt DATETIME OUTPUT,
    @o_intStartDtOffset INT OUTPUT,
    @o_dtEndDt DATETIME OUTPUT,
    @o_intEndDtOffset INT OUTPUT,
    @o_bAnalysisRequired BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Session_Fragment_File WHERE Session_Fragment_File_Id = @i_uidFileId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no session fragment file with the id ' + CONVERT(NVARCHAR(36), @i_uidFileId);
        RETURN;
    END;
    SELECT @o_uidSessionId = FK_Session_Id, @o_lVersion = Version, @o_intSequenceNum = Sequence_Num, @o_strFileName = File_Name_Path,
        @o_intFileSize = File_Size, @o_dtReceivedDt = Received_Dt, @o_intReceivedDtOffset = Received_Dt_Offset,
        @o_dtStartDt = Start_Dt, @o_intStartDtOffset = Start_Dt_Offset, @o_dtEndDt = End_Dt, @o_intEndDtOffset = End_Dt_Offset,
        @o_bAnalysisRequired = Analysis_Required
    FROM Session_Fragment_File WHERE Session_Fragment_File_Id = @i_uidFileId;
END
GO

-- Forgets a fragment file; false when there was none.
CREATE OR ALTER PROCEDURE msp_SessionFragmentFileRemove
    @i_uidFileId UNIQUEIDENTIFIER,
    @o_bResult BIT OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SET @o_bResult = CASE WHEN EXISTS (SELECT 1 FROM Session_Fragment_File WHERE Session_Fragment_File_Id = @i_uidFileId) THEN 1 ELSE 0 END;
    DELETE FROM Session_Fragment_File WHERE Session_Fragment_File_Id = @i_uidFileId;
END
GO

-- Lists the fragment files of a session in sequence.
CREATE OR ALTER PROCEDURE msp_SessionFragmentFilesGet
    @i_uidSessionId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT g.Session_Fragment_File_Id, g.Session_Fragment_File_Id AS Session_Fragment_Id, g.FK_Session_Id AS Session_Id, g.Version, g.Sequence_Num, g.File_Name_Path, g.File_Size, g.Received_Dt, g.Received_Dt_Offset, g.Start_Dt, g.Start_Dt_Offset, g.End_Dt, g.End_Dt_Offset, g.Analysis_Required FROM Session_Fragment_File g WHERE g.FK_Session_Id = @i_uidSessionId ORDER BY g.Sequence_Num;
END
GO

-- Lists the fragment files of a session still waiting for analysis.
CREATE OR ALTER PROCEDURE msp_SessionAnalysisFragmentFilesGet
    @i_uidSessionId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT g.Session_Fragment_File_Id, g.Session_Fragment_File_Id AS Session_Fragment_Id, g.FK_Session_Id AS Session_Id, g.Version, g.Sequence_Num, g.File_Name_Path, g.File_Size, g.Received_Dt, g.Received_Dt_Offset, g.Start_Dt, g.Start_Dt_Offset, g.End_Dt, g.End_Dt_Offset, g.Analysis_Required FROM Session_Fragment_File g WHERE g.FK_Session_Id = @i_uidSessionId AND g.Analysis_Required = 1 ORDER BY g.Sequence_Num;
END
GO

-- 1.4: the repository's mailbox and the outcome of its checks.
CREATE TABLE Mailbox (
    Mailbox_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Server NVARCHAR(512) NULL,
    Port INT NOT NULL DEFAULT 0,
    User_Name NVARCHAR(120) NULL,
    Password NVARCHAR(120) NULL,
    Use_Ssl BIT NOT NULL DEFAULT 0,
    Updated_Dt DATETIME NOT NULL,
    Updated_Dt_Offset INT NOT NULL DEFAULT 0
);

CREATE TABLE Mailbox_Tracking (
    Mailbox_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Last_Contact_Dt DATETIME NOT NULL,
    Last_Contact_Dt_Offset INT NOT NULL DEFAULT 0,
    Error BIT NOT NULL DEFAULT 0,
    Status_Message NVARCHAR(4000) NULL,
    Updated_Dt DATETIME NOT NULL,
    Updated_Dt_Offset INT NOT NULL DEFAULT 0
);
GO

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
        Public_Key = @i_strPublicKey, Status_Name = @i_strStatusName, Updated_Dt = SYSUTCDATETIME(), Updated_Dt_Offset = DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME())
    WHERE Client_Repository_Id = @i_uidId;
    END ELSE BEGIN
    INSERT INTO Client_Repository (Client_Repository_Id, Host_Name, Computer_Key, Sessions_Version, Public_Key, Status_Name,
        Added_Dt, Added_Dt_Offset, Updated_Dt, Updated_Dt_Offset)
    VALUES (@i_uidId, @i_strHostName, @i_strComputerKey, @i_lSessionsVersion, @i_strPublicKey, @i_strStatusName, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()), SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()));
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
        SET @o_strErrorMessage = 'There is no client repository with the id ' + CONVERT(NVARCHAR(36), @i_uidId);
        RETURN;
    END;
    UPDATE Client_Repository
    SET Host_Name = @i_strHostName, Computer_Key = @i_strComputerKey, Sessions_Version = @i_lSessionsVersion,
        Public_Key = @i_strPublicKey, Status_Name = @i_strStatusName, Updated_Dt = SYSUTCDATETIME(), Updated_Dt_Offset = DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME())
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
        SET @o_strErrorMessage = 'There is no client repository with the id ' + CONVERT(NVARCHAR(36), @i_uidId);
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
    SET @o_bResult = CASE WHEN EXISTS (SELECT 1 FROM Client_Repository WHERE Client_Repository_Id = @i_uidId) THEN 1 ELSE 0 END;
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
    FROM Client_Repository ORDER BY Host_Name;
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
           (SELECT ISNULL(SUM(f.File_Size), 0) FROM Client_Host_Session chs JOIN Session_File f ON f.Session_Id = chs.FK_Session_Id
                WHERE chs.FK_Client_Host_Id = r.Client_Repository_Id)
         + (SELECT ISNULL(SUM(g.File_Size), 0) FROM Client_Host_Session chs JOIN Session_Fragment_File g ON g.FK_Session_Id = chs.FK_Session_Id
                WHERE chs.FK_Client_Host_Id = r.Client_Repository_Id) AS Total_Bytes
    FROM Client_Repository r ORDER BY r.Host_Name;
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
    SET @o_bResult = CASE WHEN EXISTS (SELECT 1 FROM Mailbox WHERE Mailbox_Id = @i_uidId) THEN 1 ELSE 0 END;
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
        SET @o_strErrorMessage = 'There is no mailbox with the id ' + CONVERT(NVARCHAR(36), @i_uidId);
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
    DELETE FROM Mailbox WHERE Mailbox_Id = @i_uidId;
INSERT INTO Mailbox (Mailbox_Id, Server, Port, User_Name, Password, Use_Ssl, Updated_Dt, Updated_Dt_Offset) SELECT @i_uidId, @i_strServer, @i_intPort, @i_strUserName, @i_strPassword, @i_bUseSsl, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME());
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
    SET @o_bResult = CASE WHEN EXISTS (SELECT 1 FROM Mailbox WHERE Mailbox_Id = @i_uidId) THEN 1 ELSE 0 END;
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
    SET @o_bResult = CASE WHEN EXISTS (SELECT 1 FROM Mailbox_Tracking WHERE Mailbox_Id = @i_uidId) THEN 1 ELSE 0 END;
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
        SET @o_strErrorMessage = 'There is no mailbox tracking with the id ' + CONVERT(NVARCHAR(36), @i_uidId);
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
    DELETE FROM Mailbox_Tracking WHERE Mailbox_Id = @i_uidId;
INSERT INTO Mailbox_Tracking (Mailbox_Id, Last_Contact_Dt, Last_Contact_Dt_Offset, Error, Status_Message, Updated_Dt, Updated_Dt_Offset) SELECT @i_uidId, @i_dtLastContactDt, @i_intLastContactDtOffset, @i_bIsError, @i_strStatusMessage, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME());
END
GO

-- 1.5: the event queue, session analysis, log and session events, metrics and issues.
CREATE TABLE Event_Queue (
    Event_Queue_Ident BIGINT IDENTITY(1,1) PRIMARY KEY,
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

CREATE TABLE Session_Analysis (
    Session_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Analysis_Version NVARCHAR(50) NOT NULL,
    OS_Family_Name NVARCHAR(120) NULL,
    OS_Edition_Name NVARCHAR(120) NULL,
    OS_Service_Pack NVARCHAR(120) NULL,
    Last_Sequence BIGINT NOT NULL DEFAULT 0,
    Has_Location BIT NOT NULL DEFAULT 0,
    Country NVARCHAR(120) NULL,
    State NVARCHAR(120) NULL,
    City NVARCHAR(120) NULL,
    Postal_Code NVARCHAR(50) NULL,
    Time_Zone_Offset INT NULL,
    Updated_Dt DATETIME NOT NULL,
    Updated_Dt_Offset INT NOT NULL DEFAULT 0
);

CREATE TABLE Session_Event (
    Session_Event_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Application_Id UNIQUEIDENTIFIER NOT NULL,
    Detail_Hash NVARCHAR(120) NOT NULL,
    Caption_Hash NVARCHAR(120) NULL,
    Caption NVARCHAR(1024) NULL,
    Severity_Name NVARCHAR(50) NULL,
    Occurrence_Count INT NOT NULL DEFAULT 0,
    First_Occurred_Dt DATETIME NOT NULL,
    First_Occurred_Dt_Offset INT NOT NULL DEFAULT 0,
    Last_Occurred_Dt DATETIME NOT NULL,
    Last_Occurred_Dt_Offset INT NOT NULL DEFAULT 0,
    FK_First_Version_Id UNIQUEIDENTIFIER NULL,
    FK_Last_Version_Id UNIQUEIDENTIFIER NULL,
    FK_Last_Client_Host_Id UNIQUEIDENTIFIER NULL,
    FK_Issue_Id UNIQUEIDENTIFIER NULL,
    Is_Suppressed BIT NOT NULL DEFAULT 0,
    Needs_Review BIT NOT NULL DEFAULT 0,
    Added_Dt DATETIME NOT NULL,
    Added_Dt_Offset INT NOT NULL DEFAULT 0,
    FK_Last_Log_Event_Id UNIQUEIDENTIFIER NULL,
    FK_Log_Message_Severity_Id UNIQUEIDENTIFIER NULL,
    UNIQUE (FK_Application_Id, Detail_Hash)
);

CREATE TABLE Log_Event (
    Log_Event_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Session_Id UNIQUEIDENTIFIER NOT NULL,
    FK_Session_Event_Id UNIQUEIDENTIFIER NOT NULL,
    Severity_Name NVARCHAR(50) NOT NULL,
    Class_Name NVARCHAR(512) NULL,
    Category_Name NVARCHAR(512) NULL,
    Caption NVARCHAR(1024) NULL,
    Title NVARCHAR(1024) NULL,
    Caption_Hash NVARCHAR(120) NULL,
    Detail_Hash NVARCHAR(120) NOT NULL,
    Occurrences INT NOT NULL DEFAULT 1,
    First_Occurrence_Dt DATETIME NOT NULL,
    First_Occurrence_Dt_Offset INT NOT NULL DEFAULT 0,
    Last_Occurrence_Dt DATETIME NOT NULL,
    Last_Occurrence_Dt_Offset INT NOT NULL DEFAULT 0,
    Description NVARCHAR(4000) NULL,
    Details NVARCHAR(4000) NULL,
    Method_Name NVARCHAR(512) NULL,
    File_Name NVARCHAR(1024) NULL,
    Line_Number INT NOT NULL DEFAULT 0,
    FK_Log_Message_Severity_Id UNIQUEIDENTIFIER NULL,
    FK_Method_Source_Info_Id UNIQUEIDENTIFIER NULL,
    UNIQUE (FK_Session_Id, Detail_Hash)
);

CREATE TABLE Exception_Info (
    Exception_Info_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Log_Event_Id UNIQUEIDENTIFIER NOT NULL,
    Sequence INT NOT NULL,
    Type_Name NVARCHAR(512) NULL,
    Source NVARCHAR(512) NULL,
    Message NVARCHAR(4000) NULL,
    Stack_Trace NVARCHAR(4000) NULL
);

CREATE TABLE Metric_Definition (
    Metric_Definition_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Application_Id UNIQUEIDENTIFIER NULL,
    Name NVARCHAR(512) NOT NULL,
    Metric_Type NVARCHAR(120) NULL,
    Category NVARCHAR(512) NULL,
    Counter_Name NVARCHAR(512) NULL,
    Caption NVARCHAR(1024) NULL,
    Description NVARCHAR(4000) NULL
);

CREATE TABLE Metric_Instance (
    Metric_Instance_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Metric_Definition_Id UNIQUEIDENTIFIER NOT NULL,
    FK_Session_Id UNIQUEIDENTIFIER NOT NULL,
    Instance_Name NVARCHAR(512) NULL,
    Sample_Count INT NOT NULL DEFAULT 0,
    Min_Value FLOAT NULL,
    Max_Value FLOAT NULL,
    Average_Value FLOAT NULL,
    Percentile_Value FLOAT NULL
);

CREATE TABLE Issue (
    Issue_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Application_Id UNIQUEIDENTIFIER NOT NULL,
    Version BIGINT NOT NULL,
    Status_Name NVARCHAR(50) NOT NULL,
    Caption NVARCHAR(1024) NOT NULL,
    Description NVARCHAR(4000) NULL,
    Workaround NVARCHAR(4000) NULL,
    Is_Public BIT NOT NULL DEFAULT 0,
    Public_Caption NVARCHAR(1024) NULL,
    Public_Description NVARCHAR(4000) NULL,
    Public_Workaround NVARCHAR(4000) NULL,
    FK_Assigned_User_Id UNIQUEIDENTIFIER NULL,
    FK_Fixed_In_Version_Id UNIQUEIDENTIFIER NULL,
    FK_Added_User_Id UNIQUEIDENTIFIER NULL,
    Added_Dt DATETIME NOT NULL,
    Added_Dt_Offset INT NOT NULL DEFAULT 0,
    FK_Updated_User_Id UNIQUEIDENTIFIER NULL,
    Updated_Dt DATETIME NOT NULL,
    Updated_Dt_Offset INT NOT NULL DEFAULT 0
);

CREATE TABLE Issue_Note (
    Issue_Note_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Issue_Id UNIQUEIDENTIFIER NOT NULL,
    Note NVARCHAR(4000) NOT NULL,
    Category_Name NVARCHAR(50) NOT NULL,
    FK_Added_User_Id UNIQUEIDENTIFIER NULL,
    Added_Dt DATETIME NOT NULL,
    Added_Dt_Offset INT NOT NULL DEFAULT 0
);

-- The lookups, filter rules and method sources that session analysis and notification read.
CREATE TABLE Log_Message_Severity (
    Log_Message_Severity_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Filter_Operator (
    Filter_Operator_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Session_Event_Action (
    Session_Event_Action_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Notification_Source (
    Notification_Source_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Notification_Type (
    Notification_Type_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Notification_Event (
    Notification_Event_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Notification_Source_Id UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

-- The filter columns both kinds of rule share; each kind adds its own row, under the same key, in its table.
CREATE TABLE Session_Filter (
    Session_Filter_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Version BIGINT NOT NULL DEFAULT 0,
    Caption NVARCHAR(1024) NULL,
    Product_Name NVARCHAR(120) NULL,
    Application_Name NVARCHAR(120) NULL,
    FK_Application_Version_Operator_Id UNIQUEIDENTIFIER NULL,
    Application_Version NVARCHAR(50) NULL,
    Host_Name NVARCHAR(120) NULL,
    FK_Minimum_Severity_Id UNIQUEIDENTIFIER NULL,
    FK_Release_Type_Id UNIQUEIDENTIFIER NULL,
    FK_Environment_Id UNIQUEIDENTIFIER NULL,
    FK_Promotion_Level_Id UNIQUEIDENTIFIER NULL,
    FK_Updated_User_Id UNIQUEIDENTIFIER NOT NULL,
    Updated_Dt DATETIME NOT NULL,
    Updated_Dt_Offset INT NOT NULL DEFAULT 0
);

CREATE TABLE Session_Event_Rule (
    Session_Event_Rule_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY REFERENCES Session_Filter (Session_Filter_Id) ON DELETE CASCADE,
    FK_Session_Event_Action_Id UNIQUEIDENTIFIER NOT NULL,
    Sequence INT NOT NULL DEFAULT 0,
    FK_Assigned_User_Id UNIQUEIDENTIFIER NULL
);

CREATE TABLE Notification_Rule (
    Notification_Rule_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY REFERENCES Session_Filter (Session_Filter_Id) ON DELETE CASCADE,
    FK_User_Id UNIQUEIDENTIFIER NOT NULL,
    FK_Notification_Type_Id UNIQUEIDENTIFIER NULL,
    FK_Notification_Event_Id UNIQUEIDENTIFIER NOT NULL,
    Enabled BIT NOT NULL DEFAULT 1
);

CREATE TABLE Notification_Suppression_Rule (
    Notification_Suppression_Rule_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Version BIGINT NOT NULL DEFAULT 0,
    Host_Name NVARCHAR(120) NULL,
    FK_Updated_User_Id UNIQUEIDENTIFIER NOT NULL,
    Updated_Dt DATETIME NOT NULL,
    Updated_Dt_Offset INT NOT NULL DEFAULT 0
);

CREATE TABLE Method_Source_Info (
    Method_Source_Info_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Class_Name NVARCHAR(512) NULL,
    Method_Name NVARCHAR(512) NULL,
    File_Name NVARCHAR(1024) NULL,
    Line_Number INT NULL
);

-- A session event waits here for review until a rule or a user handles it.
CREATE TABLE Session_Event_Review (
    Session_Event_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Added_Dt DATETIME NOT NULL,
    Added_Dt_Offset INT NOT NULL DEFAULT 0
);

CREATE INDEX IX_Log_Event_Session ON Log_Event (FK_Session_Id);
CREATE INDEX IX_Session_Event_Issue ON Session_Event (FK_Issue_Id);
CREATE INDEX IX_Session_Fragment_File_Session ON Session_Fragment_File (FK_Session_Id);
GO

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
    DELETE FROM Session_Analysis WHERE Session_Id = @i_uidSessionId;
INSERT INTO Session_Analysis (Session_Id, Analysis_Version, OS_Family_Name, OS_Edition_Name, OS_Service_Pack, Last_Sequence,
        Has_Location, Country, State, City, Postal_Code, Time_Zone_Offset, Updated_Dt, Updated_Dt_Offset) SELECT @i_uidSessionId, @i_strAnalysisVersion, @i_strOsFamilyName, @i_strOsEditionName, @i_strOsServicePack, @i_lLastSequence, @i_bHasLocation, @i_strCountry, @i_strState, @i_strCity, @i_strPostalCode, @i_intTimeZoneOffset, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME());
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
    DELETE FROM Session_Analysis WHERE Session_Id = @i_uidSessionId;
INSERT INTO Session_Analysis (Session_Id, Analysis_Version, OS_Family_Name, OS_Edition_Name, OS_Service_Pack, Last_Sequence,
        Has_Location, Country, State, City, Postal_Code, Time_Zone_Offset, Updated_Dt, Updated_Dt_Offset) SELECT @i_uidSessionId, @i_strAnalysisVersion, @i_strOsFamilyName, @i_strOsEditionName, @i_strOsServicePack, 0, @i_bHasLocation, @i_strCountry, @i_strState, @i_strCity, @i_strPostalCode, @i_intTimeZoneOffset, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME());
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
    SET @l_ClientHostId = (SELECT TOP 1 FK_Client_Host_Id FROM Client_Host_Session WHERE FK_Session_Id = @i_uidSessionId);
    IF @l_ApplicationId IS NULL BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'The session has not been categorized: ' + CONVERT(NVARCHAR(36), @i_uidSessionId);
        RETURN;
    END;
    -- The session event is the application's event with the same fingerprint.
    SET @o_uidSessionEventId = (SELECT Session_Event_Id FROM Session_Event WHERE FK_Application_Id = @l_ApplicationId AND Detail_Hash = @i_strDetailHash);
    SET @o_bIsNewSessionEvent = 0;
    SET @o_bAddedToReview = 0;
    IF @o_uidSessionEventId IS NULL BEGIN
        SET @o_uidSessionEventId = NEWID();
        SET @o_bIsNewSessionEvent = 1;
        INSERT INTO Session_Event (Session_Event_Id, FK_Application_Id, Detail_Hash, Caption_Hash, Caption, Severity_Name, Occurrence_Count,
            First_Occurred_Dt, First_Occurred_Dt_Offset, Last_Occurred_Dt, Last_Occurred_Dt_Offset, FK_First_Version_Id, FK_Last_Version_Id,
            FK_Last_Client_Host_Id, Is_Suppressed, Needs_Review, Added_Dt, Added_Dt_Offset)
        VALUES (@o_uidSessionEventId, @l_ApplicationId, @i_strDetailHash, @i_strCaptionHash, @i_strTitle, @i_strSeverityName, 0,
            @i_dtFirstOccurrenceDt, @i_intFirstOccurrenceDtOffset, @i_dtLastOccurrenceDt, @i_intLastOccurrenceDtOffset, @l_VersionId, @l_VersionId,
            @l_ClientHostId, 0, 1, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()));
        UPDATE Session_Event SET FK_Log_Message_Severity_Id = (SELECT Log_Message_Severity_Id FROM Log_Message_Severity WHERE Name = @i_strSeverityName)
            WHERE Session_Event_Id = @o_uidSessionEventId;
        INSERT INTO Session_Event_Review (Session_Event_Id, Added_Dt, Added_Dt_Offset)
        VALUES (@o_uidSessionEventId, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()));
        SET @o_bAddedToReview = 1;
    END;
    -- The log event is the session's event with the same fingerprint.
    SET @o_uidLogEventId = (SELECT Log_Event_Id FROM Log_Event WHERE FK_Session_Id = @i_uidSessionId AND Detail_Hash = @i_strDetailHash);
    IF @o_uidLogEventId IS NULL BEGIN
        SET @o_uidLogEventId = NEWID();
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
        FK_Last_Client_Host_Id = ISNULL(@l_ClientHostId, FK_Last_Client_Host_Id)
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
        SET @o_lQueueIdent = (SELECT TOP 1 Event_Queue_Ident FROM Event_Queue WHERE FK_Repository_Id = @i_uidRepositoryId
            AND Source_Name = @i_strSourceName AND Source_Event_Name = @i_strEventName AND (Source_Item_Id = @i_uidSourceItemId OR (Source_Item_Id IS NULL AND @i_uidSourceItemId IS NULL))
            AND In_Process = 0 AND Held = 0);
    END;
    IF @o_lQueueIdent IS NULL BEGIN
        INSERT INTO Event_Queue (FK_Repository_Id, Source_Name, Source_Event_Name, Source_Item_Id, Source_User_Id, Queue_Entry_Dt, In_Process, Held)
        VALUES (@i_uidRepositoryId, @i_strSourceName, @i_strEventName, @i_uidSourceItemId, @i_uidSourceUserId, SYSUTCDATETIME(), 0, 0);
        SET @o_lQueueIdent = SCOPE_IDENTITY();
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
    SET @o_lQueueIdent = (SELECT TOP 1 Event_Queue_Ident FROM Event_Queue WHERE In_Process = 0 AND Held = 0 ORDER BY Event_Queue_Ident);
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

-- 1.6: metrics, issues and product mapping.
-- Re-applies the product and application mapping rules to every session.
CREATE OR ALTER PROCEDURE msp_ProductApplicationMappingRecalculate
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    -- Each session is filed again under the product and application its mapping rule names, when a rule matches.
    UPDATE Session_Categorization
    SET FK_Application_Id = ISNULL((SELECT TOP 1 a.Application_Id FROM Product_Application_Mapping_Rule r
            JOIN Session_Detail d ON d.Session_Id = Session_Categorization.Session_Id
            JOIN Product p ON p.Name = r.Target_Product_Name
            JOIN Application a ON a.FK_Product_Id = p.Product_Id AND a.Name = r.Target_Application_Name
            WHERE d.Product_Name = r.Product_Name AND d.Application_Name = r.Application_Name
            ORDER BY r.Sequence), FK_Application_Id);
    UPDATE Session_Categorization
    SET FK_Product_Id = (SELECT a.FK_Product_Id FROM Application a WHERE a.Application_Id = Session_Categorization.FK_Application_Id)
    WHERE FK_Application_Id IS NOT NULL;
END
GO

-- Returns the metric definition of the session's application with the same name, adding it when there is none.
CREATE OR ALTER PROCEDURE msp_MetricDefinitionAddOrGet
    @i_uidId UNIQUEIDENTIFIER,
    @i_uidSessionId UNIQUEIDENTIFIER,
    @i_strName NVARCHAR(4000),
    @i_strMetricType NVARCHAR(4000),
    @i_strCategory NVARCHAR(4000),
    @i_strCounterName NVARCHAR(4000),
    @i_strCaption NVARCHAR(4000),
    @i_strDescription NVARCHAR(4000),
    @o_uidMetricDefinitionId UNIQUEIDENTIFIER OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    DECLARE @l_ApplicationId UNIQUEIDENTIFIER;
    SET @l_ApplicationId = (SELECT FK_Application_Id FROM Session_Categorization WHERE Session_Id = @i_uidSessionId);
    SET @o_uidMetricDefinitionId = (SELECT Metric_Definition_Id FROM Metric_Definition
        WHERE (FK_Application_Id = @l_ApplicationId OR (FK_Application_Id IS NULL AND @l_ApplicationId IS NULL)) AND Name = @i_strName);
    IF @o_uidMetricDefinitionId IS NULL BEGIN
        INSERT INTO Metric_Definition (Metric_Definition_Id, FK_Application_Id, Name, Metric_Type, Category, Counter_Name, Caption, Description)
        VALUES (@i_uidId, @l_ApplicationId, @i_strName, @i_strMetricType, @i_strCategory, @i_strCounterName, @i_strCaption, @i_strDescription);
        SET @o_uidMetricDefinitionId = @i_uidId;
    END;
END
GO

-- Adds the summary of one metric instance of a session.
CREATE OR ALTER PROCEDURE msp_MetricInstanceAdd
    @i_uidId UNIQUEIDENTIFIER,
    @i_uidMetricDefinitionId UNIQUEIDENTIFIER,
    @i_uidSessionId UNIQUEIDENTIFIER,
    @i_strInstanceName NVARCHAR(4000),
    @i_intSampleCount INT,
    @i_dblMinValue FLOAT,
    @i_dblMaxValue FLOAT,
    @i_dblAverageValue FLOAT,
    @i_dblPercentileValue FLOAT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    INSERT INTO Metric_Instance (Metric_Instance_Id, FK_Metric_Definition_Id, FK_Session_Id, Instance_Name, Sample_Count,
        Min_Value, Max_Value, Average_Value, Percentile_Value)
    VALUES (@i_uidId, @i_uidMetricDefinitionId, @i_uidSessionId, @i_strInstanceName, @i_intSampleCount,
        @i_dblMinValue, @i_dblMaxValue, @i_dblAverageValue, @i_dblPercentileValue);
END
GO

-- Opens an issue for a session event and returns its key.
CREATE OR ALTER PROCEDURE msp_IssueAdd
    @i_uidSessionEventId UNIQUEIDENTIFIER,
    @i_strStatusName NVARCHAR(4000),
    @i_strCaption NVARCHAR(4000),
    @i_strDescription NVARCHAR(4000),
    @i_strWorkaround NVARCHAR(4000),
    @i_bIsPublic BIT,
    @i_strPublicCaption NVARCHAR(4000),
    @i_strPublicDescription NVARCHAR(4000),
    @i_strPublicWorkaround NVARCHAR(4000),
    @i_strSystemNote NVARCHAR(4000),
    @i_uidAssignedUserId UNIQUEIDENTIFIER,
    @i_uidAuditUserId UNIQUEIDENTIFIER,
    @o_uidResult UNIQUEIDENTIFIER OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Session_Event WHERE Session_Event_Id = @i_uidSessionEventId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no session event with the id ' + CONVERT(NVARCHAR(36), @i_uidSessionEventId);
        RETURN;
    END;
    SET @o_uidResult = NEWID();
    INSERT INTO Issues_Version (Added_Dt) VALUES (SYSUTCDATETIME());
    INSERT INTO Issue (Issue_Id, FK_Application_Id, Version, Status_Name, Caption, Description, Workaround, Is_Public, Public_Caption,
        Public_Description, Public_Workaround, FK_Assigned_User_Id, FK_Added_User_Id, Added_Dt, Added_Dt_Offset, FK_Updated_User_Id, Updated_Dt, Updated_Dt_Offset)
    SELECT @o_uidResult, FK_Application_Id, SCOPE_IDENTITY(), @i_strStatusName, @i_strCaption, @i_strDescription, @i_strWorkaround, @i_bIsPublic,
        @i_strPublicCaption, @i_strPublicDescription, @i_strPublicWorkaround, @i_uidAssignedUserId, @i_uidAuditUserId, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()),
        @i_uidAuditUserId, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME())
    FROM Session_Event WHERE Session_Event_Id = @i_uidSessionEventId;
    UPDATE Session_Event SET FK_Issue_Id = @o_uidResult, Needs_Review = 0 WHERE Session_Event_Id = @i_uidSessionEventId;
    DELETE FROM Session_Event_Review WHERE Session_Event_Id = @i_uidSessionEventId;
    IF @i_strSystemNote IS NOT NULL BEGIN
        INSERT INTO Issue_Note (Issue_Note_Id, FK_Issue_Id, Note, Category_Name, FK_Added_User_Id, Added_Dt, Added_Dt_Offset)
        VALUES (NEWID(), @o_uidResult, @i_strSystemNote, 'System', @i_uidAuditUserId, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()));
    END;
END
GO

-- Adds a note to an issue and returns its key.
CREATE OR ALTER PROCEDURE msp_IssueNoteAdd
    @i_uidIssueId UNIQUEIDENTIFIER,
    @i_strNote NVARCHAR(4000),
    @i_strCategoryName NVARCHAR(4000),
    @i_uidAuditUserId UNIQUEIDENTIFIER,
    @o_uidResult UNIQUEIDENTIFIER OUTPUT,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Issue WHERE Issue_Id = @i_uidIssueId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no issue with the id ' + CONVERT(NVARCHAR(36), @i_uidIssueId);
        RETURN;
    END;
    SET @o_uidResult = NEWID();
    INSERT INTO Issue_Note (Issue_Note_Id, FK_Issue_Id, Note, Category_Name, FK_Added_User_Id, Added_Dt, Added_Dt_Offset)
    VALUES (@o_uidResult, @i_uidIssueId, @i_strNote, @i_strCategoryName, @i_uidAuditUserId, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()));
END
GO

-- Attaches a session event to an issue.
CREATE OR ALTER PROCEDURE msp_IssueSessionEventAdd
    @i_uidIssueId UNIQUEIDENTIFIER,
    @i_uidSessionEventId UNIQUEIDENTIFIER,
    @i_strSystemNote NVARCHAR(4000),
    @i_uidAuditUserId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Issue WHERE Issue_Id = @i_uidIssueId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no issue with the id ' + CONVERT(NVARCHAR(36), @i_uidIssueId);
        RETURN;
    END;
    UPDATE Session_Event SET FK_Issue_Id = @i_uidIssueId, Needs_Review = 0 WHERE Session_Event_Id = @i_uidSessionEventId;
    DELETE FROM Session_Event_Review WHERE Session_Event_Id = @i_uidSessionEventId;
    IF @i_strSystemNote IS NOT NULL BEGIN
        INSERT INTO Issue_Note (Issue_Note_Id, FK_Issue_Id, Note, Category_Name, FK_Added_User_Id, Added_Dt, Added_Dt_Offset)
        VALUES (NEWID(), @i_uidIssueId, @i_strSystemNote, 'System', @i_uidAuditUserId, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()));
    END;
END
GO

-- Makes a closed issue active again.
CREATE OR ALTER PROCEDURE msp_IssueReopen
    @i_uidIssueId UNIQUEIDENTIFIER,
    @i_strSystemNote NVARCHAR(4000),
    @i_uidAuditUserId UNIQUEIDENTIFIER,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    IF NOT EXISTS (SELECT 1 FROM Issue WHERE Issue_Id = @i_uidIssueId) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no issue with the id ' + CONVERT(NVARCHAR(36), @i_uidIssueId);
        RETURN;
    END;
    INSERT INTO Issues_Version (Added_Dt) VALUES (SYSUTCDATETIME());
    UPDATE Issue SET Status_Name = 'Active', Version = SCOPE_IDENTITY(), FK_Updated_User_Id = @i_uidAuditUserId, Updated_Dt = SYSUTCDATETIME(), Updated_Dt_Offset = DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME())
    WHERE Issue_Id = @i_uidIssueId;
    IF @i_strSystemNote IS NOT NULL BEGIN
        INSERT INTO Issue_Note (Issue_Note_Id, FK_Issue_Id, Note, Category_Name, FK_Added_User_Id, Added_Dt, Added_Dt_Offset)
        VALUES (NEWID(), @i_uidIssueId, @i_strSystemNote, 'System', @i_uidAuditUserId, SYSUTCDATETIME(), DATEDIFF(minute, SYSUTCDATETIME(), SYSDATETIME()));
    END;
END
GO

-- 1.7: application metrics over fixed intervals.
CREATE TABLE Application_Metric_Interval (
    Application_Metric_Interval_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Application_Metric (
    Application_Metric_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Application_Id UNIQUEIDENTIFIER NOT NULL,
    FK_Application_Metric_Interval_Id UNIQUEIDENTIFIER NOT NULL,
    Period_Start_Dt DATETIME NOT NULL,
    Period_End_Dt DATETIME NOT NULL,
    Session_Count INT NOT NULL DEFAULT 0,
    Error_Session_Count INT NOT NULL DEFAULT 0,
    Session_Event_Count INT NOT NULL DEFAULT 0,
    Computer_Count INT NOT NULL DEFAULT 0,
    User_Count INT NOT NULL DEFAULT 0,
    UNIQUE (FK_Application_Id, FK_Application_Metric_Interval_Id)
);

GO

-- 1.7: application metrics.
-- Recounts the sessions and events of an application over one period.
CREATE OR ALTER PROCEDURE msp_ApplicationMetricSet
    @i_uidApplicationId UNIQUEIDENTIFIER,
    @i_strIntervalName NVARCHAR(4000),
    @i_dtPeriodStartDt DATETIME,
    @i_dtPeriodEndDt DATETIME,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    DECLARE @l_IntervalId UNIQUEIDENTIFIER;
    SET @l_IntervalId = (SELECT Application_Metric_Interval_Id FROM Application_Metric_Interval WHERE Name = @i_strIntervalName);
    IF @l_IntervalId IS NULL BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no application metric interval named ' + @i_strIntervalName;
        RETURN;
    END;
    DELETE FROM Application_Metric WHERE FK_Application_Id = @i_uidApplicationId AND FK_Application_Metric_Interval_Id = @l_IntervalId;
    INSERT INTO Application_Metric (Application_Metric_Id, FK_Application_Id, FK_Application_Metric_Interval_Id, Period_Start_Dt, Period_End_Dt,
        Session_Count, Error_Session_Count, Session_Event_Count, Computer_Count, User_Count)
    SELECT NEWID(), @i_uidApplicationId, @l_IntervalId, @i_dtPeriodStartDt, @i_dtPeriodEndDt,
        COUNT(*), ISNULL(SUM(CASE WHEN d.Error_Message_Count > 0 OR d.Critical_Message_Count > 0 THEN 1 ELSE 0 END), 0),
        (SELECT COUNT(*) FROM Session_Event e WHERE e.FK_Application_Id = @i_uidApplicationId
            AND e.Last_Occurred_Dt >= @i_dtPeriodStartDt AND e.Last_Occurred_Dt < @i_dtPeriodEndDt),
        COUNT(DISTINCT d.Host_Name), COUNT(DISTINCT d.User_Name)
    FROM Session_Categorization c JOIN Session_Detail d ON d.Session_Id = c.Session_Id JOIN Session s ON s.Session_Id = c.Session_Id
    WHERE c.FK_Application_Id = @i_uidApplicationId AND s.Deleted = 0
        AND d.Start_Dt >= @i_dtPeriodStartDt AND d.Start_Dt < @i_dtPeriodEndDt;
END
GO

-- 1.8: daily submission counts.
CREATE TABLE Repository_Submission_Metric (
    Metric_Date DATETIME NOT NULL PRIMARY KEY,
    Session_Count INT NOT NULL DEFAULT 0,
    Total_Bytes BIGINT NOT NULL DEFAULT 0
);
GO

-- 1.8: daily submission counts.
-- Lists the stored daily submission counts.
CREATE OR ALTER PROCEDURE msp_RepositorySubmissionMetricsGet
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT Metric_Date, Session_Count, Total_Bytes FROM Repository_Submission_Metric ORDER BY Metric_Date;
END
GO

-- Recounts the sessions received per day from the range start up to the effective date.
CREATE OR ALTER PROCEDURE msp_RepositorySubmissionMetricCalculate
    @i_dtEffectiveDt DATETIME,
    @i_dtRangeStartDt DATETIME,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    -- The days from the range start up to the effective date are counted again from the sessions received.
    DELETE FROM Repository_Submission_Metric WHERE Metric_Date >= CAST(@i_dtRangeStartDt AS DATE) AND Metric_Date <= CAST(@i_dtEffectiveDt AS DATE);
    INSERT INTO Repository_Submission_Metric (Metric_Date, Session_Count, Total_Bytes)
        SELECT CAST(s.Added_Dt AS DATE), COUNT(*),
               ISNULL(SUM((SELECT ISNULL(SUM(f.File_Size), 0) FROM Session_File f WHERE f.Session_Id = s.Session_Id)
                        + (SELECT ISNULL(SUM(g.File_Size), 0) FROM Session_Fragment_File g WHERE g.FK_Session_Id = s.Session_Id)), 0)
        FROM Session s
        WHERE CAST(s.Added_Dt AS DATE) >= CAST(@i_dtRangeStartDt AS DATE) AND CAST(s.Added_Dt AS DATE) <= CAST(@i_dtEffectiveDt AS DATE)
        GROUP BY CAST(s.Added_Dt AS DATE);
END
GO
