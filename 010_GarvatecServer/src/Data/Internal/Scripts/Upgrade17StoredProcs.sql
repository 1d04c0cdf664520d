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
    SET @l_IntervalId = (SELECT Application_Metric_Interval_Id FROM Application_Metric_Interval WHERE Name = @i_strIntervalName COLLATE NOCASE);
    IF @l_IntervalId IS NULL BEGIN
        SET @o_bError = 1;
        SET @o_intErrCode = 2;
        SET @o_strErrorMessage = 'There is no application metric interval named ' || @i_strIntervalName;
        RETURN;
    END;
    DELETE FROM Application_Metric WHERE FK_Application_Id = @i_uidApplicationId AND FK_Application_Metric_Interval_Id = @l_IntervalId;
    INSERT INTO Application_Metric (Application_Metric_Id, FK_Application_Id, FK_Application_Metric_Interval_Id, Period_Start_Dt, Period_End_Dt,
        Session_Count, Error_Session_Count, Session_Event_Count, Computer_Count, User_Count)
    SELECT randomblob(16), @i_uidApplicationId, @l_IntervalId, @i_dtPeriodStartDt, @i_dtPeriodEndDt,
        COUNT(*), IFNULL(SUM(CASE WHEN d.Error_Message_Count > 0 OR d.Critical_Message_Count > 0 THEN 1 ELSE 0 END), 0),
        (SELECT COUNT(*) FROM Session_Event e WHERE e.FK_Application_Id = @i_uidApplicationId
            AND e.Last_Occurred_Dt >= @i_dtPeriodStartDt AND e.Last_Occurred_Dt < @i_dtPeriodEndDt),
        COUNT(DISTINCT d.Host_Name), COUNT(DISTINCT d.User_Name)
    FROM Session_Categorization c JOIN Session_Detail d ON d.Session_Id = c.Session_Id JOIN Session s ON s.Session_Id = c.Session_Id
    WHERE c.FK_Application_Id = @i_uidApplicationId AND s.Deleted = 0
        AND d.Start_Dt >= @i_dtPeriodStartDt AND d.Start_Dt < @i_dtPeriodEndDt;
END
GO
