-- 1.5: the event queue, session analysis, log and session events, metrics and issues.
CREATE TABLE Event_Queue (
    Event_Queue_Ident INTEGER PRIMARY KEY AUTOINCREMENT,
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
    Name NVARCHAR(512) NOT NULL COLLATE NOCASE,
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

CREATE INDEX IX_Log_Event_Session ON Log_Event (FK_Session_Id);
CREATE INDEX IX_Session_Event_Issue ON Session_Event (FK_Issue_Id);
CREATE INDEX IX_Session_Fragment_File_Session ON Session_Fragment_File (FK_Session_Id);
GO
