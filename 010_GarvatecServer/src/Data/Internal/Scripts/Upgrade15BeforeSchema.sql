-- 1.5: events queued by an older version are not carried over; the queue starts empty.
DROP TABLE IF EXISTS Event_Queue;
GO
