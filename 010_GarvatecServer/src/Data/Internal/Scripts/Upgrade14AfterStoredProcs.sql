-- 1.4: client repositories registered before statuses were kept count as active.
UPDATE Client_Repository SET Status_Name = 'Active' WHERE Status_Name IS NULL OR Status_Name = '';
GO
