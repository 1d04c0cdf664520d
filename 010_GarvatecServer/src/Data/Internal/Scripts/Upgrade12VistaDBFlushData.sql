-- Empties the data tables of a newly made repository database, so that the rows copied from the
-- database being rebuilt do not clash with the rows the new database was created with.
DELETE FROM Folder_Session;
DELETE FROM Folder;
DELETE FROM Session_Property;
DELETE FROM Session_Categorization;
DELETE FROM Session_File;
DELETE FROM Session_Fragment_File;
DELETE FROM Session_Detail;
DELETE FROM Session;
DELETE FROM Client_Host_Session;
DELETE FROM Client_Host_Requested_Session;
DELETE FROM Client_Host;
DELETE FROM Client_Repository;
DELETE FROM Application_Version;
DELETE FROM Application;
DELETE FROM Product;
DELETE FROM Sessions_Version;
DELETE FROM Folders_Version;
DELETE FROM Users_Version;
DELETE FROM Rules_Version;
GO
