-- 1.7: application metrics over fixed intervals.
CREATE TABLE Application_Metric_Interval (
    Application_Metric_Interval_Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Name NVARCHAR(50) NOT NULL UNIQUE COLLATE NOCASE,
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

INSERT INTO Application_Metric_Interval (Application_Metric_Interval_Id, Name, Sequence, Caption) VALUES (X'6571846E04B9B656878758A4C197491D', 'None', 0, 'None');
INSERT INTO Application_Metric_Interval (Application_Metric_Interval_Id, Name, Sequence, Caption) VALUES (X'5E44222BB420515FAE46ED70C3EC2163', 'CurrentSevenDay', 1, 'CurrentSevenDay');
INSERT INTO Application_Metric_Interval (Application_Metric_Interval_Id, Name, Sequence, Caption) VALUES (X'2ACE6E61D7F9B15B853DE1A95481C265', 'PreviousSevenDay', 2, 'PreviousSevenDay');
INSERT INTO Application_Metric_Interval (Application_Metric_Interval_Id, Name, Sequence, Caption) VALUES (X'95B05BF36725AD55B490E00832D25585', 'CurrentThirtyDay', 3, 'CurrentThirtyDay');
INSERT INTO Application_Metric_Interval (Application_Metric_Interval_Id, Name, Sequence, Caption) VALUES (X'42DBB6A0C7AF3C579457C59D1C871D2F', 'PreviousThirtyDay', 4, 'PreviousThirtyDay');
GO
