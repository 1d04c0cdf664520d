-- The reference rows of the repository database for SQL Server, and its schema version (2.2). The
-- resource Garvatec_Repository_Ref_Data.sql.gz is this file gzipped.

INSERT INTO User_Type (User_Type_Id, Name, Sequence, Caption) VALUES ('a38fccea-0b49-511c-a767-e3c67e090c42', 'Unknown', 0, 'Unknown');
INSERT INTO User_Type (User_Type_Id, Name, Sequence, Caption) VALUES ('1d024ecc-4d5e-532b-ae3c-f0488b960d8e', 'System', 1, 'System');
INSERT INTO User_Type (User_Type_Id, Name, Sequence, Caption) VALUES ('97e9224e-2192-5252-95ed-8e2ee0951243', 'Virtual', 2, 'Virtual');
INSERT INTO User_Type (User_Type_Id, Name, Sequence, Caption) VALUES ('80b40c1d-58e9-5ee4-af41-306a80f2c4d4', 'Reviewer', 3, 'Reviewer');
INSERT INTO User_Type (User_Type_Id, Name, Sequence, Caption) VALUES ('84add658-eb0b-4ccf-ac9d-ae1bd85bcd27', 'Full', 4, 'Full User');
INSERT INTO User_Type (User_Type_Id, Name, Sequence, Caption) VALUES ('03fe3a4d-3aa0-5be6-a5a7-df57c36efb73', 'Administrator', 5, 'Administrator');
INSERT INTO Application_Type (Application_Type_Id, Name, Sequence, Caption) VALUES ('9e15d805-3a10-5774-af42-6abb55ea739d', 'Unknown', 0, 'Unknown');
INSERT INTO Application_Type (Application_Type_Id, Name, Sequence, Caption) VALUES ('39b67b67-401a-501e-ab54-7ec5c70e4365', 'Console', 1, 'Console');
INSERT INTO Application_Type (Application_Type_Id, Name, Sequence, Caption) VALUES ('e09fb857-8104-5d16-b02b-7d8814a91935', 'Windows', 2, 'Windows');
INSERT INTO Application_Type (Application_Type_Id, Name, Sequence, Caption) VALUES ('5e20b972-02ec-57bf-9367-4c2da24538d6', 'Service', 3, 'Service');
INSERT INTO Application_Type (Application_Type_Id, Name, Sequence, Caption) VALUES ('fe523c62-fa9a-58fb-8ec4-dbc8db4e921c', 'AspNet', 4, 'AspNet');
INSERT INTO Issue_Status (Issue_Status_Id, Name, Sequence, Caption) VALUES ('817557e1-bba1-5fbb-bea1-83833c9a665d', 'New', 0, 'New');
INSERT INTO Issue_Status (Issue_Status_Id, Name, Sequence, Caption) VALUES ('9649eedc-8e0a-5e0a-9b04-5548b90bd4f4', 'Active', 1, 'Active');
INSERT INTO Issue_Status (Issue_Status_Id, Name, Sequence, Caption) VALUES ('283bd7eb-b487-54fb-8611-b2b0eb587679', 'Resolved', 2, 'Resolved');
INSERT INTO Issue_Status (Issue_Status_Id, Name, Sequence, Caption) VALUES ('84a6f50b-3ebb-596f-93b7-8c9e880ec3cc', 'Suppressed', 3, 'Suppressed');
INSERT INTO Issue_Note_Category (Issue_Note_Category_Id, Name, Sequence, Caption) VALUES ('c0b850aa-acc6-5bf1-8b6c-a819727b2390', 'None', 0, 'None');
INSERT INTO Issue_Note_Category (Issue_Note_Category_Id, Name, Sequence, Caption) VALUES ('4b21f0e3-9ffb-59b8-a8b3-44b01a86695e', 'System', 1, 'System');
INSERT INTO Issue_Note_Category (Issue_Note_Category_Id, Name, Sequence, Caption) VALUES ('6f28f59b-326e-54b0-8e7d-bb8f8caaed5f', 'User', 2, 'User');
INSERT INTO Client_Repository_Status (Client_Repository_Status_Id, Name, Sequence, Caption) VALUES ('c434829d-6282-58f3-822f-18ce88f00ee6', 'Pending', 0, 'Pending');
INSERT INTO Client_Repository_Status (Client_Repository_Status_Id, Name, Sequence, Caption) VALUES ('61ecd6bd-abef-59c9-b443-32b1eeedf893', 'Active', 1, 'Active');
INSERT INTO Client_Repository_Status (Client_Repository_Status_Id, Name, Sequence, Caption) VALUES ('9a86e20d-f529-52e1-b9c1-2616371868c8', 'Suspended', 2, 'Suspended');
INSERT INTO Release_Type (Release_Type_Id, Name, Sequence, Caption) VALUES ('143a5efa-0a10-58c3-af6e-675cc402f9af', 'Internal', 0, 'Internal');
INSERT INTO Release_Type (Release_Type_Id, Name, Sequence, Caption) VALUES ('8e318cc3-0213-5761-83c2-9ec24552bfb4', 'Beta', 1, 'Beta');
INSERT INTO Release_Type (Release_Type_Id, Name, Sequence, Caption) VALUES ('64d2570f-c83b-5a4d-bd20-baea817ffdfa', 'Release', 2, 'Release');
INSERT INTO Application_Metric_Interval (Application_Metric_Interval_Id, Name, Sequence, Caption) VALUES ('6e847165-b904-56b6-8787-58a4c197491d', 'None', 0, 'None');
INSERT INTO Application_Metric_Interval (Application_Metric_Interval_Id, Name, Sequence, Caption) VALUES ('2b22445e-20b4-5f51-ae46-ed70c3ec2163', 'CurrentSevenDay', 1, 'CurrentSevenDay');
INSERT INTO Application_Metric_Interval (Application_Metric_Interval_Id, Name, Sequence, Caption) VALUES ('616ece2a-f9d7-5bb1-853d-e1a95481c265', 'PreviousSevenDay', 2, 'PreviousSevenDay');
INSERT INTO Application_Metric_Interval (Application_Metric_Interval_Id, Name, Sequence, Caption) VALUES ('f35bb095-2567-55ad-b490-e00832d25585', 'CurrentThirtyDay', 3, 'CurrentThirtyDay');
INSERT INTO Application_Metric_Interval (Application_Metric_Interval_Id, Name, Sequence, Caption) VALUES ('a0b6db42-afc7-573c-9457-c59d1c871d2f', 'PreviousThirtyDay', 4, 'PreviousThirtyDay');
INSERT INTO Repository_Attribute (Attribute_Name, Caption, Description, String_Value) VALUES ('Version', 'Repository Version', 'The version number of the repository database schema', '2.2');
GO
