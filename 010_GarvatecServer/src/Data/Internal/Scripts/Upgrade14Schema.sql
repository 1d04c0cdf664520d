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
