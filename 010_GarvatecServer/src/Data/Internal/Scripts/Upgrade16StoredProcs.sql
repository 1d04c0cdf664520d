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
    SET FK_Application_Id = IFNULL((SELECT a.Application_Id FROM Product_Application_Mapping_Rule r
            JOIN Session_Detail d ON d.Session_Id = Session_Categorization.Session_Id
            JOIN Product p ON p.Name = r.Target_Product_Name COLLATE NOCASE
            JOIN Application a ON a.FK_Product_Id = p.Product_Id AND a.Name = r.Target_Application_Name COLLATE NOCASE
            WHERE d.Product_Name = r.Product_Name COLLATE NOCASE AND d.Application_Name = r.Application_Name COLLATE NOCASE
            ORDER BY r.Sequence LIMIT 1), FK_Application_Id);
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
        WHERE FK_Application_Id IS @l_ApplicationId AND Name = @i_strName COLLATE NOCASE);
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
        SET @o_strErrorMessage = 'There is no session event with the id ' || quote(@i_uidSessionEventId);
        RETURN;
    END;
    SET @o_uidResult = randomblob(16);
    INSERT INTO Issues_Version (Added_Dt) VALUES (strftime('%Y-%m-%d %H:%M:%f0000', 'now'));
    INSERT INTO Issue (Issue_Id, FK_Application_Id, Version, Status_Name, Caption, Description, Workaround, Is_Public, Public_Caption,
        Public_Description, Public_Workaround, FK_Assigned_User_Id, FK_Added_User_Id, Added_Dt, Added_Dt_Offset, FK_Updated_User_Id, Updated_Dt, Updated_Dt_Offset)
    SELECT @o_uidResult, FK_Application_Id, last_insert_rowid(), @i_strStatusName, @i_strCaption, @i_strDescription, @i_strWorkaround, @i_bIsPublic,
        @i_strPublicCaption, @i_strPublicDescription, @i_strPublicWorkaround, @i_uidAssignedUserId, @i_uidAuditUserId, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER),
        @i_uidAuditUserId, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER)
    FROM Session_Event WHERE Session_Event_Id = @i_uidSessionEventId;
    UPDATE Session_Event SET FK_Issue_Id = @o_uidResult, Needs_Review = 0 WHERE Session_Event_Id = @i_uidSessionEventId;
    DELETE FROM Session_Event_Review WHERE Session_Event_Id = @i_uidSessionEventId;
    IF @i_strSystemNote IS NOT NULL BEGIN
        INSERT INTO Issue_Note (Issue_Note_Id, FK_Issue_Id, Note, Category_Name, FK_Added_User_Id, Added_Dt, Added_Dt_Offset)
        VALUES (randomblob(16), @o_uidResult, @i_strSystemNote, 'System', @i_uidAuditUserId, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER));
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
        SET @o_strErrorMessage = 'There is no issue with the id ' || quote(@i_uidIssueId);
        RETURN;
    END;
    SET @o_uidResult = randomblob(16);
    INSERT INTO Issue_Note (Issue_Note_Id, FK_Issue_Id, Note, Category_Name, FK_Added_User_Id, Added_Dt, Added_Dt_Offset)
    VALUES (@o_uidResult, @i_uidIssueId, @i_strNote, @i_strCategoryName, @i_uidAuditUserId, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER));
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
        SET @o_strErrorMessage = 'There is no issue with the id ' || quote(@i_uidIssueId);
        RETURN;
    END;
    UPDATE Session_Event SET FK_Issue_Id = @i_uidIssueId, Needs_Review = 0 WHERE Session_Event_Id = @i_uidSessionEventId;
    DELETE FROM Session_Event_Review WHERE Session_Event_Id = @i_uidSessionEventId;
    IF @i_strSystemNote IS NOT NULL BEGIN
        INSERT INTO Issue_Note (Issue_Note_Id, FK_Issue_Id, Note, Category_Name, FK_Added_User_Id, Added_Dt, Added_Dt_Offset)
        VALUES (randomblob(16), @i_uidIssueId, @i_strSystemNote, 'System', @i_uidAuditUserId, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER));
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
        SET @o_strErrorMessage = 'There is no issue with the id ' || quote(@i_uidIssueId);
        RETURN;
    END;
    INSERT INTO Issues_Version (Added_Dt) VALUES (strftime('%Y-%m-%d %H:%M:%f0000', 'now'));
    UPDATE Issue SET Status_Name = 'Active', Version = last_insert_rowid(), FK_Updated_User_Id = @i_uidAuditUserId, Updated_Dt = strftime('%Y-%m-%d %H:%M:%f0000', 'now'), Updated_Dt_Offset = CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER)
    WHERE Issue_Id = @i_uidIssueId;
    IF @i_strSystemNote IS NOT NULL BEGIN
        INSERT INTO Issue_Note (Issue_Note_Id, FK_Issue_Id, Note, Category_Name, FK_Added_User_Id, Added_Dt, Added_Dt_Offset)
        VALUES (randomblob(16), @i_uidIssueId, @i_strSystemNote, 'System', @i_uidAuditUserId, strftime('%Y-%m-%d %H:%M:%f0000', 'now'), CAST(ROUND((julianday('now', 'localtime') - julianday('now')) * 1440) AS INTEGER));
    END;
END
GO
