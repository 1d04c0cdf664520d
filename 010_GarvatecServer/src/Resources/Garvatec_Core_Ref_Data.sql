-- The reference rows of the management database for SQL Server, and its schema version (1.0). The
-- resource Garvatec_Core_Ref_Data.sql.gz is this file gzipped.

INSERT INTO Server_Status (PK_Server_Status_Id, Name, Sequence, Caption) VALUES ('bff11a25-4e04-51e8-b58c-da424e3b8345', 'Unknown', 0, 'Unknown');
INSERT INTO Server_Status (PK_Server_Status_Id, Name, Sequence, Caption) VALUES ('5585f5ab-ab06-5e9d-9c93-f15f22686d8f', 'Available', 1, 'Available');
INSERT INTO Server_Status (PK_Server_Status_Id, Name, Sequence, Caption) VALUES ('6aac8273-f7be-59bc-9887-51ca192966a7', 'Maintenance', 2, 'Maintenance');
INSERT INTO Server_Status (PK_Server_Status_Id, Name, Sequence, Caption) VALUES ('428008a9-18b9-58c8-835a-fd7b732070cb', 'Down', 3, 'Down');
INSERT INTO User_Type (PK_User_Type_Id, Name, Sequence, Caption) VALUES ('3d909fbf-b243-58a2-94ba-75e0db6d8324', 'system', 0, 'System');
INSERT INTO User_Type (PK_User_Type_Id, Name, Sequence, Caption) VALUES ('205c6062-5c60-5348-a786-2161d3433ff3', 'virtual', 1, 'Virtual');
INSERT INTO User_Type (PK_User_Type_Id, Name, Sequence, Caption) VALUES ('94f2d929-607e-579d-bb28-5d675f13497d', 'reviewer', 2, 'Reviewer');
INSERT INTO User_Type (PK_User_Type_Id, Name, Sequence, Caption) VALUES ('a610ae83-6be6-5a83-a015-68f9869829f6', 'full', 3, 'Full User');
INSERT INTO User_Type (PK_User_Type_Id, Name, Sequence, Caption) VALUES ('ed93d8e1-b322-5d7d-907f-d0d309391b44', 'administrator', 4, 'Administrator');
INSERT INTO Repository_Attribute (Attribute_Name, Caption, Description, String_Value) VALUES ('Version', 'Management Version', 'The version number of the management database schema', '1.0');
GO
