-- Files every session under its product, application and version, adding those that are new.
INSERT OR IGNORE INTO Product (Product_Id, Name, Caption)
    SELECT randomblob(16), Product_Name, Product_Name FROM Session_Detail GROUP BY Product_Name COLLATE NOCASE;
INSERT OR IGNORE INTO Application (Application_Id, FK_Product_Id, Name, Caption)
    SELECT randomblob(16), p.Product_Id, d.Application_Name, d.Application_Name
    FROM Session_Detail d JOIN Product p ON p.Name = d.Product_Name COLLATE NOCASE
    GROUP BY p.Product_Id, d.Application_Name COLLATE NOCASE;
INSERT OR IGNORE INTO Application_Version (Application_Version_Id, FK_Application_Id, Version, Display_Version)
    SELECT randomblob(16), a.Application_Id, d.Application_Version, d.Application_Version
    FROM Session_Detail d JOIN Product p ON p.Name = d.Product_Name COLLATE NOCASE
        JOIN Application a ON a.FK_Product_Id = p.Product_Id AND a.Name = d.Application_Name COLLATE NOCASE
    GROUP BY a.Application_Id, d.Application_Version;
INSERT OR REPLACE INTO Session_Categorization (Session_Id, FK_Product_Id, FK_Application_Id, FK_Application_Version_Id, FK_Application_Type_Id)
    SELECT d.Session_Id, p.Product_Id, a.Application_Id, v.Application_Version_Id,
        (SELECT Application_Type_Id FROM Application_Type t WHERE t.Name = d.Application_Type_Name COLLATE NOCASE)
    FROM Session_Detail d JOIN Product p ON p.Name = d.Product_Name COLLATE NOCASE
        JOIN Application a ON a.FK_Product_Id = p.Product_Id AND a.Name = d.Application_Name COLLATE NOCASE
        JOIN Application_Version v ON v.FK_Application_Id = a.Application_Id AND v.Version = d.Application_Version;
GO
