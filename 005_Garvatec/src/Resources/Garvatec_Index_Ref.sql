-- The index database as version 0.0 expects it: every table of the index, and the repository
-- attribute procedures through which the provider reads and writes the schema version. The upgrade
-- scripts (Data/Internal/IndexDatabaseUpgradeSQL.resx) add indexes and the stored procedures up to
-- version 0.25.
--
-- Dialect: SQLite statements, plus CREATE [OR ALTER] PROCEDURE name @param TYPE [= default]
-- [OUTPUT], ... AS BEGIN ... END batches whose bodies may also use DECLARE, SET @v = expression,
-- SELECT @v = column, ... FROM ..., IF condition BEGIN ... END [ELSE ...] and RETURN; every
-- statement ends with a semicolon. DROP PROCEDURE [IF EXISTS] name removes one. Batches are
-- separated by GO lines. Dates are stored in UTC as 'yyyy-MM-dd HH:mm:ss.fffffff' with the local
-- offset in minutes beside them; Guids are 16-byte blobs; flags are 0 or 1.
--
-- Garvatec_Index_Ref.vdb4.gz beside this file is this script run batch by batch into an empty file
-- through the provider, packed and gzipped.

CREATE TABLE Repository_Attribute (
    Attribute_Name NVARCHAR(50) NOT NULL PRIMARY KEY COLLATE NOCASE,
    Caption NVARCHAR(80) NOT NULL,
    Description NVARCHAR(1024) NULL,
    String_Value NVARCHAR(1024) NULL,
    Numeric_Value INT NULL,
    DateTime_Value DATETIME NULL
);

CREATE TABLE Session (
    Session_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Product_Name NVARCHAR(120) NOT NULL,
    Application_Name NVARCHAR(120) NOT NULL,
    Environment_Name NVARCHAR(120) NULL,
    Promotion_Level_Name NVARCHAR(120) NULL,
    Application_Type_Name NVARCHAR(50) NOT NULL,
    Application_Description NVARCHAR(1024) NULL,
    Application_Version NVARCHAR(50) NOT NULL,
    Caption NVARCHAR(1024) NULL,
    Status_Name NVARCHAR(50) NOT NULL,
    Time_Zone_Caption NVARCHAR(120) NULL,
    Start_Dt DATETIME NOT NULL,
    Start_Dt_Offset INT NOT NULL,
    End_Dt DATETIME NOT NULL,
    End_Dt_Offset INT NOT NULL,
    Duration_Sec INT NOT NULL,
    Agent_Version NVARCHAR(50) NOT NULL,
    User_Name NVARCHAR(120) NULL,
    User_Domain_Name NVARCHAR(50) NULL,
    Host_Name NVARCHAR(120) NULL,
    DNS_Domain_Name NVARCHAR(512) NULL,
    Is_New BIT NOT NULL,
    Is_Complete BIT NOT NULL,
    Message_Count INT NOT NULL DEFAULT 0,
    Critical_Message_Count INT NOT NULL DEFAULT 0,
    Error_Message_Count INT NOT NULL DEFAULT 0,
    Warning_Message_Count INT NOT NULL DEFAULT 0,
    Added_Dt DATETIME NOT NULL,
    Added_Dt_Offset INT NOT NULL,
    Updated_Dt DATETIME NOT NULL,
    Updated_Dt_Offset INT NOT NULL,
    Updated_User NVARCHAR(120) NULL
);

CREATE TABLE Session_Details (
    Session_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    OS_Platform_Code INT NOT NULL,
    OS_Version NVARCHAR(50) NOT NULL,
    OS_Service_Pack NVARCHAR(50) NULL,
    OS_Culture_Name NVARCHAR(50) NULL,
    OS_Architecture_Name NVARCHAR(50) NOT NULL,
    OS_Boot_Mode_Name NVARCHAR(50) NOT NULL,
    OS_Suite_Mask_Code INT NOT NULL,
    OS_Product_Type_Code INT NOT NULL,
    Runtime_Version NVARCHAR(50) NOT NULL,
    Runtime_Architecture_Name NVARCHAR(50) NOT NULL,
    Current_Culture_Name NVARCHAR(50) NULL,
    Current_UI_Culture_Name NVARCHAR(50) NULL,
    Memory_MB INT NOT NULL,
    Processors INT NOT NULL,
    Processor_Cores INT NOT NULL,
    User_Interactive BIT NOT NULL,
    Terminal_Server BIT NOT NULL,
    Screen_Width INT NOT NULL,
    Screen_Height INT NOT NULL,
    Color_Depth INT NOT NULL,
    Command_Line NVARCHAR(2048) NULL
);

CREATE TABLE Session_File (
    Session_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    File_Name_Path NVARCHAR(1024) NOT NULL,
    File_Size INT NOT NULL,
    Added_Dt DATETIME NOT NULL
);

CREATE TABLE Session_Property (
    Session_Property_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Session_Id UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(120) NOT NULL,
    Value NVARCHAR(1024) NULL
);

CREATE TABLE Folder (
    Folder_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(80) NOT NULL,
    Parent_Folder_Id UNIQUEIDENTIFIER NULL,
    Folder_Type_Name NVARCHAR(50) NOT NULL,
    Select_Criteria_XML NTEXT NULL,
    Added_Dt DATETIME NOT NULL,
    Updated_Dt DATETIME NOT NULL
);

CREATE TABLE Folder_Session (
    Folder_Session_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Folder_Id UNIQUEIDENTIFIER NOT NULL,
    Session_Id UNIQUEIDENTIFIER NOT NULL,
    Added_Dt DATETIME NOT NULL
);

CREATE TABLE User_Profile (
    User_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    User_Name NVARCHAR(120) NOT NULL UNIQUE COLLATE NOCASE,
    User_Caption NVARCHAR(256) NULL,
    Last_Access_Dt DATETIME NOT NULL,
    Last_Access_Dt_Offset INT NOT NULL,
    Added_Dt DATETIME NOT NULL,
    Added_Dt_Offset INT NOT NULL
);

CREATE TABLE User_Recent_Session (
    User_Recent_Session_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    User_Id UNIQUEIDENTIFIER NOT NULL,
    Session_Id UNIQUEIDENTIFIER NOT NULL,
    Last_Access_Dt DATETIME NOT NULL,
    Last_Access_Dt_Offset INT NOT NULL
);

CREATE TABLE Session_Fragment (
    Session_Fragment_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Session_Id UNIQUEIDENTIFIER NOT NULL,
    Sequence INT NOT NULL,
    Start_Dt DATETIME NOT NULL,
    Start_Dt_Offset INT NOT NULL,
    End_Dt DATETIME NOT NULL,
    End_Dt_Offset INT NOT NULL,
    File_Exists BIT NOT NULL,
    File_Size INT NOT NULL,
    File_Name_Path NVARCHAR(1024) NULL,
    Analysis_Required BIT NOT NULL,
    Added_Dt DATETIME NOT NULL,
    Added_Dt_Offset INT NOT NULL
);

CREATE TABLE Log_Event (
    Log_Event_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Session_Id UNIQUEIDENTIFIER NOT NULL,
    Severity_Name NVARCHAR(50) NOT NULL,
    Category NVARCHAR(1024) NULL,
    Class NTEXT NULL,
    Caption NVARCHAR(1024) NULL,
    Occurrences INT NOT NULL
);

CREATE TABLE Metric_Definition (
    Metric_Definition_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(450) NOT NULL,
    Name_Space NVARCHAR(256) NULL,
    Category NVARCHAR(256) NULL,
    Counter_Name NVARCHAR(256) NULL,
    Caption NVARCHAR(256) NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Metric_Instance (
    Metric_Instance_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Metric_Definition_Id UNIQUEIDENTIFIER NOT NULL,
    Session_Id UNIQUEIDENTIFIER NOT NULL,
    Instance_Name NVARCHAR(120) NULL,
    Sample_Count INT NOT NULL,
    Min_Value FLOAT NOT NULL,
    Max_Value FLOAT NOT NULL,
    Average_Value FLOAT NOT NULL,
    Percentile_Value FLOAT NOT NULL
);

CREATE TABLE Session_Analysis (
    Session_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Analysis_Version NVARCHAR(50) NOT NULL,
    OS_Family_Name NVARCHAR(120) NULL,
    OS_Edition_Name NVARCHAR(120) NULL,
    OS_Service_Pack NVARCHAR(120) NULL,
    Analysis_Dt DATETIME NOT NULL
);

CREATE TABLE Session_Analysis_Queue (
    Session_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    User_Blocked BIT NOT NULL,
    Queue_Entry_Dt DATETIME NOT NULL,
    Process_Id INT NULL,
    Dequeue_Dt DATETIME NULL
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
