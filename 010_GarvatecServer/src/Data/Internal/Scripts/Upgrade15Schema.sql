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

-- The lookups, filter rules and method sources that session analysis and notification read.
CREATE TABLE Log_Message_Severity (
    Log_Message_Severity_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE COLLATE NOCASE,
    Sequence INT NOT NULL,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Filter_Operator (
    Filter_Operator_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE COLLATE NOCASE,
    Sequence INT NOT NULL,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Session_Event_Action (
    Session_Event_Action_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE COLLATE NOCASE,
    Sequence INT NOT NULL,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Notification_Source (
    Notification_Source_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE COLLATE NOCASE,
    Sequence INT NOT NULL,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Notification_Type (
    Notification_Type_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE COLLATE NOCASE,
    Sequence INT NOT NULL,
    Caption NVARCHAR(120) NOT NULL,
    Description NVARCHAR(1024) NULL
);

CREATE TABLE Notification_Event (
    Notification_Event_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    FK_Notification_Source_Id UNIQUEIDENTIFIER NOT NULL,
    Name NVARCHAR(50) NOT NULL UNIQUE COLLATE NOCASE,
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

INSERT INTO Log_Message_Severity (Log_Message_Severity_Id, Name, Sequence, Caption) VALUES (X'48A25A5F2D1748228EB271A2319EDCBA', 'Critical', 0, 'Critical');
INSERT INTO Log_Message_Severity (Log_Message_Severity_Id, Name, Sequence, Caption) VALUES (X'802252577B9C4BB8991E4EE42429741D', 'Error', 1, 'Error');
INSERT INTO Log_Message_Severity (Log_Message_Severity_Id, Name, Sequence, Caption) VALUES (X'317AE8439D07495DA13840C19E39FD4B', 'Warning', 2, 'Warning');
INSERT INTO Log_Message_Severity (Log_Message_Severity_Id, Name, Sequence, Caption) VALUES (X'8D636F365B0046ECBCE8A93984D161B7', 'Information', 3, 'Information');
INSERT INTO Log_Message_Severity (Log_Message_Severity_Id, Name, Sequence, Caption) VALUES (X'32B292A3AC6F43DB861667A6E51F33F4', 'Verbose', 4, 'Verbose');
INSERT INTO Filter_Operator (Filter_Operator_Id, Name, Sequence, Caption) VALUES (X'73BF78FD1AD243138CAC6F52ECF0D4DA', 'Equal', 0, 'Equal');
INSERT INTO Filter_Operator (Filter_Operator_Id, Name, Sequence, Caption) VALUES (X'19AD0B15548A4856960156B1D1E78F36', 'LessThan', 1, 'Less Than');
INSERT INTO Filter_Operator (Filter_Operator_Id, Name, Sequence, Caption) VALUES (X'7A80DA9644234C1093CA2FEAFF837D27', 'GreaterThan', 2, 'Greater Than');
INSERT INTO Session_Event_Action (Session_Event_Action_Id, Name, Sequence, Caption) VALUES (X'763DE85E28AD4C39A2D4E7F93B09B811', 'Ignore', 0, 'Ignore');
INSERT INTO Session_Event_Action (Session_Event_Action_Id, Name, Sequence, Caption) VALUES (X'43953B43A44C4FCD8755FDF4E2F223D7', 'ManualReview', 1, 'Manual Review');
INSERT INTO Session_Event_Action (Session_Event_Action_Id, Name, Sequence, Caption) VALUES (X'570D46A8BA8F45B8A73B88BD956EAC38', 'CreateIssue', 2, 'Create Issue');
INSERT INTO Session_Event_Action (Session_Event_Action_Id, Name, Sequence, Caption) VALUES (X'B076B6FE403440409FC46F4CB6D71F91', 'Suppress', 3, 'Suppress');
INSERT INTO Notification_Type (Notification_Type_Id, Name, Sequence, Caption) VALUES (X'25B9DEC34BC94EB2B02965A1AB903188', 'Session', 0, 'Session');
INSERT INTO Notification_Type (Notification_Type_Id, Name, Sequence, Caption) VALUES (X'EFD4EFA027E340E28AFD858C155DE5D1', 'Event', 1, 'Event');
INSERT INTO Notification_Source (Notification_Source_Id, Name, Sequence, Caption) VALUES (X'FA5EF4DF4BD446F1B3A33D5D6681DD62', 'LogEvent', 0, 'LogEvent');
INSERT INTO Notification_Source (Notification_Source_Id, Name, Sequence, Caption) VALUES (X'6B1C06FCD24A47FFBFC9555F032202D7', 'SessionEvent', 1, 'SessionEvent');
INSERT INTO Notification_Source (Notification_Source_Id, Name, Sequence, Caption) VALUES (X'1CB369EAECDA4845AEE30811FCE3ABDC', 'Issues', 2, 'Issues');
INSERT INTO Notification_Event (Notification_Event_Id, FK_Notification_Source_Id, Name, Sequence, Caption) VALUES (X'19AB5DFBE8D1471B9329E2F94C543927', X'FA5EF4DF4BD446F1B3A33D5D6681DD62', 'SessionData', 0, 'SessionData');
INSERT INTO Notification_Event (Notification_Event_Id, FK_Notification_Source_Id, Name, Sequence, Caption) VALUES (X'16A13A8537DC4D3CAE7EDD61EFB390A7', X'6B1C06FCD24A47FFBFC9555F032202D7', 'SessionEventNew', 1, 'SessionEventNew');
INSERT INTO Notification_Event (Notification_Event_Id, FK_Notification_Source_Id, Name, Sequence, Caption) VALUES (X'00F1521DBF734E87AA86CDE92B353C3A', X'6B1C06FCD24A47FFBFC9555F032202D7', 'SessionEventReview', 2, 'SessionEventReview');
INSERT INTO Notification_Event (Notification_Event_Id, FK_Notification_Source_Id, Name, Sequence, Caption) VALUES (X'58445948E48C4539A33EBCFB76C1677C', X'1CB369EAECDA4845AEE30811FCE3ABDC', 'IssueOpen', 3, 'IssueOpen');
INSERT INTO Notification_Event (Notification_Event_Id, FK_Notification_Source_Id, Name, Sequence, Caption) VALUES (X'75601321BF5145FB9347E81E64A59512', X'1CB369EAECDA4845AEE30811FCE3ABDC', 'IssueUpdate', 4, 'IssueUpdate');
INSERT INTO Notification_Event (Notification_Event_Id, FK_Notification_Source_Id, Name, Sequence, Caption) VALUES (X'CC302DCCCD7F4442B48D8F9D84F69D01', X'1CB369EAECDA4845AEE30811FCE3ABDC', 'IssueClose', 5, 'IssueClose');

ALTER TABLE Log_Event ADD COLUMN FK_Log_Message_Severity_Id UNIQUEIDENTIFIER NULL;
ALTER TABLE Log_Event ADD COLUMN FK_Method_Source_Info_Id UNIQUEIDENTIFIER NULL;
ALTER TABLE Session_Event ADD COLUMN FK_Last_Log_Event_Id UNIQUEIDENTIFIER NULL;
ALTER TABLE Session_Event ADD COLUMN FK_Log_Message_Severity_Id UNIQUEIDENTIFIER NULL;

CREATE INDEX IX_Log_Event_Session ON Log_Event (FK_Session_Id);
CREATE INDEX IX_Session_Event_Issue ON Session_Event (FK_Issue_Id);
CREATE INDEX IX_Session_Fragment_File_Session ON Session_Fragment_File (FK_Session_Id);
GO
