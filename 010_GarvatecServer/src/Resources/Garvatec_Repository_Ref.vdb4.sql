-- The repository database as version 1.3 expects it: the tables of the repository, its reference
-- rows, the repository attribute procedures through which the provider reads and writes the schema
-- version, and the stored procedures of version 1.3. The upgrade scripts
-- (Data/Internal/Scripts, read through CentralRepositoryDatabaseScripts and
-- CentralRepositoryDatabaseScriptsPost16) add the rest up to version 1.8; the steps after 1.8
-- change only SQL Server databases, so the embedded database ends at 2.2 with the 1.8 schema.
--
-- Dialect: that of the embedded database's provider (see the header of the index database's Garvatec_Index_Ref.sql in the core library):
-- SQLite statements, plus CREATE [OR ALTER] PROCEDURE batches with DECLARE, SET, SELECT @v = ...,
-- IF ... BEGIN ... END [ELSE ...] and RETURN, separated by GO lines. Dates are stored in UTC as
-- 'yyyy-MM-dd HH:mm:ss.fffffff' with the offset in minutes beside them; Guids are 16-byte blobs;
-- flags are 0 or 1.
--
-- Garvatec_Repository_Ref.vdb4.gz beside this file is this script run batch by batch into an empty
-- file through the provider, packed and gzipped.

CREATE TABLE Repository_Attribute (
    Attribute_Name NVARCHAR(50) NOT NULL PRIMARY KEY COLLATE NOCASE,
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
    Last_Version INTEGER PRIMARY KEY AUTOINCREMENT,
    Added_Dt DATETIME NOT NULL
);

CREATE TABLE Folders_Version (
    Last_Version INTEGER PRIMARY KEY AUTOINCREMENT,
    Added_Dt DATETIME NOT NULL
);

CREATE TABLE Users_Version (
    Last_Version INTEGER PRIMARY KEY AUTOINCREMENT,
    Added_Dt DATETIME NOT NULL
);

CREATE TABLE Rules_Version (
    Last_Version INTEGER PRIMARY KEY AUTOINCREMENT,
    Added_Dt DATETIME NOT NULL
);

CREATE TABLE Issues_Version (
    Last_Version INTEGER PRIMARY KEY AUTOINCREMENT,
    Added_Dt DATETIME NOT NULL
);

CREATE TABLE User_Type (
    User_Type_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE COLLATE NOCASE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Application_Type (
    Application_Type_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE COLLATE NOCASE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Environment (
    Environment_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE COLLATE NOCASE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Promotion_Level (
    Promotion_Level_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE COLLATE NOCASE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Release_Type (
    Release_Type_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE COLLATE NOCASE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Issue_Status (
    Issue_Status_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE COLLATE NOCASE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Issue_Note_Category (
    Issue_Note_Category_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE COLLATE NOCASE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Client_Repository_Status (
    Client_Repository_Status_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE COLLATE NOCASE,
    Sequence INT NOT NULL DEFAULT 0,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE User_Profile (
    User_Profile_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Version BIGINT NOT NULL,
    Name NVARCHAR(120) NOT NULL UNIQUE COLLATE NOCASE,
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
    Name NVARCHAR(120) NOT NULL UNIQUE COLLATE NOCASE,
    Caption NVARCHAR(120) NULL
);

CREATE TABLE Application (
    Application_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Product_Id UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(120) NOT NULL COLLATE NOCASE,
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

INSERT INTO User_Type (User_Type_Id, Name, Sequence, Caption) VALUES (X'EACC8FA3490B1C51A767E3C67E090C42', 'Unknown', 0, 'Unknown');
INSERT INTO User_Type (User_Type_Id, Name, Sequence, Caption) VALUES (X'CC4E021D5E4D2B53AE3CF0488B960D8E', 'System', 1, 'System');
INSERT INTO User_Type (User_Type_Id, Name, Sequence, Caption) VALUES (X'4E22E9979221525295ED8E2EE0951243', 'Virtual', 2, 'Virtual');
INSERT INTO User_Type (User_Type_Id, Name, Sequence, Caption) VALUES (X'1D0CB480E958E45EAF41306A80F2C4D4', 'Reviewer', 3, 'Reviewer');
INSERT INTO User_Type (User_Type_Id, Name, Sequence, Caption) VALUES (X'58D6AD840BEBCF4CAC9DAE1BD85BCD27', 'Full', 4, 'Full User');
INSERT INTO User_Type (User_Type_Id, Name, Sequence, Caption) VALUES (X'4D3AFE03A03AE65BA5A7DF57C36EFB73', 'Administrator', 5, 'Administrator');
INSERT INTO Application_Type (Application_Type_Id, Name, Sequence, Caption) VALUES (X'05D8159E103A7457AF426ABB55EA739D', 'Unknown', 0, 'Unknown');
INSERT INTO Application_Type (Application_Type_Id, Name, Sequence, Caption) VALUES (X'677BB6391A401E50AB547EC5C70E4365', 'Console', 1, 'Console');
INSERT INTO Application_Type (Application_Type_Id, Name, Sequence, Caption) VALUES (X'57B89FE00481165DB02B7D8814A91935', 'Windows', 2, 'Windows');
INSERT INTO Application_Type (Application_Type_Id, Name, Sequence, Caption) VALUES (X'72B9205EEC02BF5793674C2DA24538D6', 'Service', 3, 'Service');
INSERT INTO Application_Type (Application_Type_Id, Name, Sequence, Caption) VALUES (X'623C52FE9AFAFB588EC4DBC8DB4E921C', 'AspNet', 4, 'AspNet');
INSERT INTO Issue_Status (Issue_Status_Id, Name, Sequence, Caption) VALUES (X'E1577581A1BBBB5FBEA183833C9A665D', 'New', 0, 'New');
INSERT INTO Issue_Status (Issue_Status_Id, Name, Sequence, Caption) VALUES (X'DCEE49960A8E0A5E9B045548B90BD4F4', 'Active', 1, 'Active');
INSERT INTO Issue_Status (Issue_Status_Id, Name, Sequence, Caption) VALUES (X'EBD73B2887B4FB548611B2B0EB587679', 'Resolved', 2, 'Resolved');
INSERT INTO Issue_Status (Issue_Status_Id, Name, Sequence, Caption) VALUES (X'0BF5A684BB3E6F5993B78C9E880EC3CC', 'Suppressed', 3, 'Suppressed');
INSERT INTO Issue_Note_Category (Issue_Note_Category_Id, Name, Sequence, Caption) VALUES (X'AA50B8C0C6ACF15B8B6CA819727B2390', 'None', 0, 'None');
INSERT INTO Issue_Note_Category (Issue_Note_Category_Id, Name, Sequence, Caption) VALUES (X'E3F0214BFB9FB859A8B344B01A86695E', 'System', 1, 'System');
INSERT INTO Issue_Note_Category (Issue_Note_Category_Id, Name, Sequence, Caption) VALUES (X'9BF5286F6E32B0548E7DBB8F8CAAED5F', 'User', 2, 'User');
INSERT INTO Client_Repository_Status (Client_Repository_Status_Id, Name, Sequence, Caption) VALUES (X'9D8234C48262F358822F18CE88F00EE6', 'Pending', 0, 'Pending');
INSERT INTO Client_Repository_Status (Client_Repository_Status_Id, Name, Sequence, Caption) VALUES (X'BDD6EC61EFABC959B44332B1EEEDF893', 'Active', 1, 'Active');
INSERT INTO Client_Repository_Status (Client_Repository_Status_Id, Name, Sequence, Caption) VALUES (X'0DE2869A29F5E152B9C12616371868C8', 'Suspended', 2, 'Suspended');
INSERT INTO Release_Type (Release_Type_Id, Name, Sequence, Caption) VALUES (X'FA5E3A14100AC358AF6E675CC402F9AF', 'Internal', 0, 'Internal');
INSERT INTO Release_Type (Release_Type_Id, Name, Sequence, Caption) VALUES (X'C38C318E1302615783C29EC24552BFB4', 'Beta', 1, 'Beta');
INSERT INTO Release_Type (Release_Type_Id, Name, Sequence, Caption) VALUES (X'0F57D2643BC84D5ABD20BAEA817FFDFA', 'Release', 2, 'Release');

INSERT INTO Repository_Attribute (Attribute_Name, Caption, Description, String_Value) VALUES ('Version', 'Repository Version', 'The version number of the repository database schema', '1.3');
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
    SET @o_bExists = EXISTS (SELECT 1 FROM Repository_Attribute WHERE Attribute_Name = @i_strAttributeName);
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
        SET @o_strErrorMessage = 'There is no repository attribute named ' || @i_strAttributeName;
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
    SELECT @o_uidId = Repository_Id, @o_bAutoPruneData = Auto_Prune_Data, @o_lMaximumSizeBytes = Maximum_Size_Bytes,
           @o_intMinimumAgeDays = Minimum_Age_Days, @o_intMaximumAgeDays = Maximum_Age_Days,
           @o_intClientRepositoryLimit = Client_Repository_Limit, @o_strSharedSecret = Shared_Secret,
           @o_strDefaultTimeZoneCode = Default_Time_Zone_Code, @o_uidDefaultEnvironmentId = FK_Default_Environment_Id,
           @o_uidDefaultPromotionLevelId = FK_Default_Promotion_Level_Id
    FROM Repository LIMIT 1;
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
        SET @o_strErrorMessage = 'There is no repository with the id ' || quote(@i_uidId);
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
        SET @o_strErrorMessage = 'There is no repository with the id ' || quote(@i_uidId);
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
    INSERT INTO Folders_Version (Added_Dt) VALUES (strftime('%Y-%m-%d %H:%M:%f0000', 'now'));
    SET @o_lResult = last_insert_rowid();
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
    INSERT INTO Sessions_Version (Added_Dt) VALUES (strftime('%Y-%m-%d %H:%M:%f0000', 'now'));
    SET @o_lResult = last_insert_rowid();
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
    INSERT INTO Users_Version (Added_Dt) VALUES (strftime('%Y-%m-%d %H:%M:%f0000', 'now'));
    SET @o_lResult = last_insert_rowid();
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
    SET @o_lResult = (SELECT IFNULL(MAX(Last_Version), 0) FROM Sessions_Version);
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
        WHERE s.Deleted = 0 AND d.End_Dt < strftime('%Y-%m-%d %H:%M:%f0000', 'now', '-' || @i_intMaximumAgeDays || ' days');
    DELETE FROM Pruned_Session_File;
    INSERT INTO Pruned_Session_File (Session_Id, File_Name_Path)
        SELECT Session_Id, File_Name_Path FROM Session_File WHERE Session_Id IN (SELECT Session_Id FROM Pruned_Session)
        UNION ALL
        SELECT FK_Session_Id, File_Name_Path FROM Session_Fragment_File WHERE FK_Session_Id IN (SELECT Session_Id FROM Pruned_Session);
    INSERT INTO Sessions_Version (Added_Dt) VALUES (strftime('%Y-%m-%d %H:%M:%f0000', 'now'));
    DECLARE @l_Version BIGINT;
    SET @l_Version = last_insert_rowid();
    SELECT Session_Id, File_Name_Path FROM Pruned_Session_File;
    UPDATE Session SET Deleted = 1, Version = @l_Version, Updated_Dt = strftime('%Y-%m-%d %H:%M:%f0000', 'now') WHERE Session_Id IN (SELECT Session_Id FROM Pruned_Session);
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
    SELECT @l_MaxBytes = Maximum_Size_Bytes, @l_MinAgeDays = Minimum_Age_Days FROM Repository LIMIT 1;
    DELETE FROM Pruned_Session;
    INSERT INTO Pruned_Session (Session_Id)
        SELECT Session_Id FROM (
            SELECT s.Session_Id AS Session_Id, d.End_Dt AS End_Dt,
                (SELECT IFNULL(SUM(f.File_Size), 0) FROM Session_File f JOIN Session_Detail d2 ON d2.Session_Id = f.Session_Id
                    WHERE d2.End_Dt >= d.End_Dt)
              + (SELECT IFNULL(SUM(g.File_Size), 0) FROM Session_Fragment_File g JOIN Session_Detail d3 ON d3.Session_Id = g.FK_Session_Id
                    WHERE d3.End_Dt >= d.End_Dt) AS Newer_Bytes
            FROM Session s JOIN Session_Detail d ON d.Session_Id = s.Session_Id
            WHERE s.Deleted = 0 AND d.End_Dt < strftime('%Y-%m-%d %H:%M:%f0000', 'now', '-' || @l_MinAgeDays || ' days'))
        WHERE Newer_Bytes > @l_MaxBytes;
    DELETE FROM Pruned_Session_File;
    INSERT INTO Pruned_Session_File (Session_Id, File_Name_Path)
        SELECT Session_Id, File_Name_Path FROM Session_File WHERE Session_Id IN (SELECT Session_Id FROM Pruned_Session)
        UNION ALL
        SELECT FK_Session_Id, File_Name_Path FROM Session_Fragment_File WHERE FK_Session_Id IN (SELECT Session_Id FROM Pruned_Session);
    INSERT INTO Sessions_Version (Added_Dt) VALUES (strftime('%Y-%m-%d %H:%M:%f0000', 'now'));
    DECLARE @l_Version BIGINT;
    SET @l_Version = last_insert_rowid();
    SELECT Session_Id, File_Name_Path FROM Pruned_Session_File;
    UPDATE Session SET Deleted = 1, Version = @l_Version, Updated_Dt = strftime('%Y-%m-%d %H:%M:%f0000', 'now') WHERE Session_Id IN (SELECT Session_Id FROM Pruned_Session);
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
    INSERT OR IGNORE INTO Client_Host (Client_Host_Id, Host_Name, Added_Dt, Added_Dt_Offset, Updated_Dt, Updated_Dt_Offset)
        VALUES (@i_uidClientHostId, IFNULL((SELECT Host_Name FROM Session_Detail WHERE Session_Id = @i_uidSessionId), ''), strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER), strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER));
    UPDATE Client_Host SET Updated_Dt = strftime('%Y-%m-%d %H:%M:%f0000', 'now'), Updated_Dt_Offset = CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER) WHERE Client_Host_Id = @i_uidClientHostId;
    INSERT OR REPLACE INTO Client_Host_Session (FK_Client_Host_Id, FK_Session_Id, Network_Address, Added_Dt, Added_Dt_Offset)
        VALUES (@i_uidClientHostId, @i_uidSessionId, @i_strNetworkAddress, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER));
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
        User_Type_Id, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER) FROM User_Type WHERE Name = 'System';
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
        SET @o_strErrorMessage = 'There is no user profile with the id ' || quote(@i_uidId);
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
    IF NOT EXISTS (SELECT 1 FROM User_Profile WHERE Name = @i_strName COLLATE NOCASE) BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no user profile named ' || @i_strName;
        RETURN;
    END;
    SELECT @o_uidId = User_Profile_Id, @o_lVersion = Version, @o_strCaption = Caption, @o_dtAddedDt = Added_Dt, @o_intAddedDtOffset = Added_Dt_Offset,
           @o_bIsEmailUser = Is_Email_User, @o_strEmail = Email, @o_strSettings = Settings, @o_bDisplayWelcome = Display_Welcome
    FROM User_Profile WHERE Name = @i_strName COLLATE NOCASE;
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
    FROM User_Profile ORDER BY Name COLLATE NOCASE;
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
    SET @o_bResult = EXISTS (SELECT 1 FROM Folder WHERE Folder_Id = @i_uidFolderId AND Deleted = 0);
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
    VALUES (@i_uidFolderId, @i_lVersion, @i_strName, @i_uidParentFolderId, @i_strDescription, @i_bDeleted, @i_uidAddUserId, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER));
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
        SET @o_strErrorMessage = 'There is no folder with the id ' || quote(@i_uidFolderId);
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
        SET @o_strErrorMessage = 'There is no folder with the id ' || quote(@i_uidFolderId);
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
    INSERT OR IGNORE INTO Folder_Session (Folder_Session_Id, FK_Folder_Id, FK_Session_Id) VALUES (@i_uidId, @i_uidFolderId, @i_uidSessionId);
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
    SET @o_bResult = EXISTS (SELECT 1 FROM Session WHERE Session_Id = @i_uidSessionId AND Deleted = 0);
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
    VALUES (@i_uidSessionId, @i_lVersion, @i_bDeleted, @i_bIsComplete, @i_bIsNew, @i_uidUpdateUserId, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER), strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER));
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
        SET @o_strErrorMessage = 'There is no session with the id ' || quote(@i_uidSessionId);
        RETURN;
    END;
    UPDATE Session SET Version = @i_lVersion, Deleted = @i_bDeleted, Is_Complete = @i_bIsComplete, Is_New = @i_bIsNew,
        FK_Updated_User_Id = @i_uidUpdateUserId, Updated_Dt = strftime('%Y-%m-%d %H:%M:%f0000', 'now'), Updated_Dt_Offset = CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER)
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
        SET @o_strErrorMessage = 'There is no session with the id ' || quote(@i_uidSessionId);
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
    SET @o_bResult = EXISTS (SELECT 1 FROM Session WHERE Session_Id = @i_uidSessionId AND Deleted = 0);
    SET @o_strFileName = (SELECT File_Name_Path FROM Session_File WHERE Session_Id = @i_uidSessionId);
    INSERT INTO Sessions_Version (Added_Dt) VALUES (strftime('%Y-%m-%d %H:%M:%f0000', 'now'));
    UPDATE Session SET Deleted = 1, Version = last_insert_rowid(), Updated_Dt = strftime('%Y-%m-%d %H:%M:%f0000', 'now'), Updated_Dt_Offset = CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER) WHERE Session_Id = @i_uidSessionId;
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
    SET @o_bResult = EXISTS (SELECT 1 FROM Session_Detail WHERE Session_Id = @i_uidSessionId);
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
        SET @o_strErrorMessage = 'There is no session detail with the id ' || quote(@i_uidSessionId);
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
        SET @o_strErrorMessage = 'There is no session detail with the id ' || quote(@i_uidSessionId);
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
    INSERT OR IGNORE INTO Product (Product_Id, Name, Caption) VALUES (randomblob(16), @i_strProductName, @i_strProductName);
    INSERT OR IGNORE INTO Application (Application_Id, FK_Product_Id, Name, Caption)
        SELECT randomblob(16), Product_Id, @i_strApplicationName, @i_strApplicationName FROM Product WHERE Name = @i_strProductName COLLATE NOCASE;
    INSERT OR IGNORE INTO Application_Version (Application_Version_Id, FK_Application_Id, Version, Display_Version, Major, Minor, Build, Revision)
        SELECT randomblob(16), a.Application_Id, @i_strApplicationVersion, @i_strApplicationVersion,
            CAST(IFNULL(NULLIF(substr(@i_strApplicationVersion, 1, instr(@i_strApplicationVersion || '.', '.') - 1), ''), '0') AS INTEGER), 0, 0, 0
        FROM Application a JOIN Product p ON p.Product_Id = a.FK_Product_Id
        WHERE p.Name = @i_strProductName COLLATE NOCASE AND a.Name = @i_strApplicationName COLLATE NOCASE;
    IF @i_strEnvironmentName IS NOT NULL BEGIN
        INSERT OR IGNORE INTO Environment (Environment_Id, Name, Sequence, Caption) VALUES (randomblob(16), @i_strEnvironmentName, 0, @i_strEnvironmentName);
    END;
    IF @i_strPromotionLevelName IS NOT NULL BEGIN
        INSERT OR IGNORE INTO Promotion_Level (Promotion_Level_Id, Name, Sequence, Caption) VALUES (randomblob(16), @i_strPromotionLevelName, 0, @i_strPromotionLevelName);
    END;
    INSERT OR REPLACE INTO Session_Categorization (Session_Id, FK_Product_Id, FK_Application_Id, FK_Application_Version_Id, FK_Application_Type_Id,
        FK_Environment_Id, FK_Promotion_Level_Id)
    SELECT @i_uidSessionId, p.Product_Id, a.Application_Id, v.Application_Version_Id,
        (SELECT Application_Type_Id FROM Application_Type WHERE Name = @i_strApplicationTypeName COLLATE NOCASE),
        (SELECT Environment_Id FROM Environment WHERE Name = @i_strEnvironmentName COLLATE NOCASE),
        (SELECT Promotion_Level_Id FROM Promotion_Level WHERE Name = @i_strPromotionLevelName COLLATE NOCASE)
    FROM Product p JOIN Application a ON a.FK_Product_Id = p.Product_Id
        JOIN Application_Version v ON v.FK_Application_Id = a.Application_Id AND v.Version = @i_strApplicationVersion
    WHERE p.Name = @i_strProductName COLLATE NOCASE AND a.Name = @i_strApplicationName COLLATE NOCASE;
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
    GROUP BY d.Product_Name COLLATE NOCASE, d.Application_Name COLLATE NOCASE, d.Application_Version COLLATE NOCASE
    ORDER BY d.Product_Name COLLATE NOCASE, d.Application_Name COLLATE NOCASE, d.Application_Version COLLATE NOCASE;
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
    SET @o_bResult = EXISTS (SELECT 1 FROM Session_File WHERE Session_Id = @i_uidSessionId);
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
        SET @o_strErrorMessage = 'There is no session file with the id ' || quote(@i_uidSessionId);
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
    INSERT OR REPLACE INTO Session_File (Session_Id, Version, File_Name_Path, File_Size, FK_Updated_User_Id, Updated_Dt, Updated_Dt_Offset)
    VALUES (@i_uidSessionId, @i_lVersion, @i_strFileName, @i_intFileSize, @i_uidUpdateUserId, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER));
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
    SET @o_bResult = EXISTS (SELECT 1 FROM Session_File WHERE Session_Id = @i_uidSessionId);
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
    SET @o_bResult = EXISTS (SELECT 1 FROM Session_Fragment_File WHERE Session_Fragment_File_Id = @i_uidFileId);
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
    INSERT OR REPLACE INTO Session_Fragment_File (Session_Fragment_File_Id, FK_Session_Id, Version, Sequence_Num, File_Name_Path, File_Size,
        Received_Dt, Received_Dt_Offset, Start_Dt, Start_Dt_Offset, End_Dt, End_Dt_Offset, Analysis_Required)
    VALUES (@i_uidFileId, @i_uidSessionId, @i_lVersion, @i_intSequenceNum, @i_strFileName, @i_intFileSize,
        strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER), @i_dtStartDt, @i_intStartDtOffset, @i_dtEndDt, @i_intEndDtOffset, @i_bAnalysisRequired);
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
        SET @o_strErrorMessage = 'There is no session fragment file with the id ' || quote(@i_uidFileId);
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
        SET @o_strErrorMessage = 'There is no session fragment file with the id ' || quote(@i_uidFileId);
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
    SET @o_bResult = EXISTS (SELECT 1 FROM Session_Fragment_File WHERE Session_Fragment_File_Id = @i_uidFileId);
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
