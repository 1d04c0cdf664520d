-- 1.8: daily submission counts.
-- Lists the stored daily submission counts.
CREATE OR ALTER PROCEDURE msp_RepositorySubmissionMetricsGet
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    SELECT Metric_Date, Session_Count, Total_Bytes FROM Repository_Submission_Metric ORDER BY Metric_Date;
END
GO

-- Recounts the sessions received per day from the range start up to the effective date.
CREATE OR ALTER PROCEDURE msp_RepositorySubmissionMetricCalculate
    @i_dtEffectiveDt DATETIME,
    @i_dtRangeStartDt DATETIME,
    @o_bError BIT OUTPUT,
    @o_strErrorMessage NVARCHAR(1024) OUTPUT,
    @o_intErrCode INT OUTPUT
AS
BEGIN
    SET @o_bError = 0;
    SET @o_intErrCode = 0;
    -- The days from the range start up to the effective date are counted again from the sessions received.
    DELETE FROM Repository_Submission_Metric WHERE Metric_Date >= date(@i_dtRangeStartDt) AND Metric_Date <= date(@i_dtEffectiveDt);
    INSERT INTO Repository_Submission_Metric (Metric_Date, Session_Count, Total_Bytes)
        SELECT date(s.Added_Dt), COUNT(*),
               IFNULL(SUM((SELECT IFNULL(SUM(f.File_Size), 0) FROM Session_File f WHERE f.Session_Id = s.Session_Id)
                        + (SELECT IFNULL(SUM(g.File_Size), 0) FROM Session_Fragment_File g WHERE g.FK_Session_Id = s.Session_Id)), 0)
        FROM Session s
        WHERE date(s.Added_Dt) >= date(@i_dtRangeStartDt) AND date(s.Added_Dt) <= date(@i_dtEffectiveDt)
        GROUP BY date(s.Added_Dt);
END
GO
