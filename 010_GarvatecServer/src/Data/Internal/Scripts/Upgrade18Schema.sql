-- 1.8: daily submission counts.
CREATE TABLE Repository_Submission_Metric (
    Metric_Date DATETIME NOT NULL PRIMARY KEY,
    Session_Count INT NOT NULL DEFAULT 0,
    Total_Bytes BIGINT NOT NULL DEFAULT 0
);
GO
