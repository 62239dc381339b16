-- Navitir.db: the main database, version 6 (DataBaseVersion.DBVERSION).
-- Applied by DataBaseServiceImpl.TestConnection() when the database has no tables.
-- Tables and columns follow the DommelEntityMaps (Mapper/) and models (Model/); PM_TaskItemROI and PM_TaskItemEx
-- as DataBaseServiceImpl's version-2 and version-5 DDL, PM_IPSegment as its version-4 DDL.

CREATE TABLE "PM_Admin" (
    "ID" INTEGER NOT NULL PRIMARY KEY,
    "Version" INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE "PM_DomainServerUser" (
    "Domain" TEXT,
    "UserCode" TEXT,
    "Server" TEXT,
    "Port" INTEGER,
    "Database" TEXT,
    "PassWord" TEXT,
    "LocalUserCode" TEXT NOT NULL PRIMARY KEY
);

CREATE TABLE "PM_Daily" (
    "UUID" TEXT NOT NULL PRIMARY KEY,
    "Weather" TEXT,
    "WindSpeed" REAL,
    "Temperature" REAL,
    "Humidity" REAL,
    "Distance" REAL,
    "Emissivity" REAL,
    "IRPath" TEXT,
    "DCPath" TEXT,
    "ShootDate" DATETIME,
    "ShootTime" DATETIME,
    "SystemDefectType" INTEGER,
    "UserDefectType" INTEGER,
    "CreateTime" DATETIME,
    "EquipmentLedgerId" TEXT,
    "DataId" TEXT,
    "UpdateTicks" INTEGER,
    "UserName" TEXT(256)
);

CREATE TABLE "PM_EquipmentSite" (
    "Domain" TEXT,
    "Version" INTEGER,
    "Status" INTEGER,
    "UUID" TEXT NOT NULL PRIMARY KEY,
    "Province" TEXT,
    "City" TEXT,
    "Unit" TEXT,
    "SiteVoltageLevel" TEXT,
    "Site" TEXT,
    "UserName" TEXT,
    "ModifiedDate" TEXT,
    "CID" TEXT,
    "FilePath" TEXT
);

CREATE TABLE "PM_EquipmentLedger" (
    "EquipmentSiteUUID" TEXT,
    "ID" INTEGER,
    "ParentID" INTEGER,
    "UUID" TEXT NOT NULL PRIMARY KEY,
    "Type" INTEGER,
    "BayVoltageLevel" TEXT,
    "Bay" TEXT,
    "EquipmentVoltageLevel" TEXT,
    "Equipment" TEXT,
    "Phase" TEXT,
    "Part" TEXT,
    "EquipmentNo" TEXT,
    "EquipmentType" TEXT,
    "EquipmentModel" TEXT,
    "Producer" TEXT,
    "OrderID" TEXT,
    "UserName" TEXT,
    "ModifiedDate" TEXT,
    "DatPath" TEXT,
    "CID" TEXT,
    "IsEnabled" INTEGER,
    "UpdateTicks" INTEGER
);

CREATE TABLE "PM_EquipmentLedgerROI" (
    "UUID" TEXT NOT NULL PRIMARY KEY,
    "TemplateID" TEXT,
    "Emissivity" REAL,
    "IndependentEnable" INTEGER,
    "Name" TEXT,
    "ItemROIs" TEXT,
    "Width" REAL,
    "Height" REAL,
    "X" REAL,
    "Y" REAL
);

CREATE TABLE "PM_EquipmentLedgerRule" (
    "UUID" TEXT NOT NULL PRIMARY KEY,
    "TemplateROIId" TEXT,
    "Description" TEXT,
    "Enable" INTEGER,
    "Level" INTEGER,
    "Rule" TEXT
);

CREATE TABLE "PM_EquipmentLedgerTemplate" (
    "UUID" TEXT NOT NULL PRIMARY KEY,
    "DCPath" TEXT,
    "IRPath" TEXT,
    "ORBPath" TEXT,
    "LedgerId" TEXT
);

CREATE TABLE "PM_IPSegment" (
    "ID" TEXT NOT NULL,
    "IPBegin" TEXT,
    "IPEnd" TEXT,
    "CreateDate" TEXT,
    "Remark" TEXT,
    PRIMARY KEY ("ID")
);

CREATE TABLE "PM_Menus" (
    "ID" INTEGER NOT NULL PRIMARY KEY,
    "MenuName" TEXT,
    "Type" INTEGER
);

CREATE TABLE "PM_Preferences" (
    "DicKey" TEXT NOT NULL PRIMARY KEY,
    "DicValue" TEXT
);

CREATE TABLE "PM_Task" (
    "Domain" TEXT,
    "Version" INTEGER,
    "Status" INTEGER,
    "UUID" TEXT NOT NULL PRIMARY KEY,
    "Name" TEXT,
    "Province" TEXT,
    "City" TEXT,
    "Unit" TEXT,
    "SiteVoltageLevel" TEXT,
    "Site" TEXT,
    "SubStatus" INTEGER,
    "CreatedDate" TEXT,
    "FilePath" TEXT,
    "SiteID" TEXT
);

CREATE TABLE "PM_TaskItem" (
    "Domain" TEXT,
    "Version" INTEGER,
    "Status" INTEGER,
    "TaskUUID" TEXT,
    "UUID" TEXT NOT NULL PRIMARY KEY,
    "Weather" TEXT,
    "WindSpeed" REAL,
    "Temperature" REAL,
    "Humidity" REAL,
    "Distance" REAL,
    "IRPath" TEXT,
    "DCPath" TEXT,
    "ShotDate" TEXT,
    "SystemDefectType" INTEGER,
    "SystemDefectText" TEXT,
    "UserDefectType" INTEGER,
    "UserDefectText" TEXT,
    "BayVoltageLevel" TEXT,
    "Bay" TEXT,
    "EquipmentVoltageLevel" TEXT,
    "Equipment" TEXT,
    "Phase" TEXT,
    "Part" TEXT,
    "EquipmentType" TEXT,
    "UserName" TEXT,
    "ModifiedDate" TEXT,
    "EquipmentLedgerId" TEXT
);

CREATE TABLE "PM_TaskItemEx" (
    "TaskItemUUID" TEXT(64) NOT NULL DEFAULT '',
    "ID" INTEGER NOT NULL,
    "IRPath" TEXT(256) DEFAULT '',
    "DCPath" TEXT(256) DEFAULT '',
    "ShotDate" TEXT(32) DEFAULT ''
);

CREATE TABLE "PM_TaskItemROI" (
    "TaskItemUUID" TEXT(64) NOT NULL DEFAULT '',
    "ID" INTEGER NOT NULL,
    "Name" TEXT(256) NOT NULL DEFAULT '',
    "Max" FLOAT NOT NULL DEFAULT 0,
    "Min" FLOAT NOT NULL DEFAULT 0,
    "SystemDefectType" INTEGER NOT NULL DEFAULT 0,
    "SystemDefectText" TEXT(256) DEFAULT '',
    "UserDefectType" INTEGER NOT NULL DEFAULT 0,
    "UserDefectText" TEXT(256) DEFAULT ''
);

CREATE TABLE "PM_User" (
    "Domain" TEXT DEFAULT '',
    "UserCode" TEXT NOT NULL PRIMARY KEY,
    "Password" TEXT,
    "UserName" TEXT,
    "SuperUser" INTEGER
);

CREATE TABLE "PM_UserMenu" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "UserCode" TEXT,
    "MenuID" INTEGER
);

CREATE TABLE "PM_UserPermission" (
    "Domain" TEXT NOT NULL DEFAULT '',
    "UserCode" TEXT NOT NULL,
    "PermissionID" TEXT NOT NULL,
    "PermissionType" INTEGER,
    PRIMARY KEY ("Domain", "UserCode", "PermissionID")
);

CREATE TABLE "PM_ReportTemplate" (
    "Name" TEXT NOT NULL PRIMARY KEY,
    "ReportType" INTEGER,
    "UserName" TEXT,
    "ModifiedDate" TEXT,
    "Domain" TEXT,
    "Version" INTEGER,
    "Status" INTEGER,
    "DocumentType" INTEGER,
    "TemplateFileName" TEXT
);

INSERT INTO "PM_Admin" ("ID", "Version") VALUES (0, 6);
-- the default ledger (ID Guid.Empty.ToString("N"), name ResDefaultLedger) that the Ledger entry and the Overview work on
INSERT INTO "PM_EquipmentSite" ("Domain", "Version", "Status", "UUID", "Province", "City", "Unit", "SiteVoltageLevel", "Site", "UserName", "ModifiedDate", "CID", "FilePath") VALUES ('', 0, 1, '00000000000000000000000000000000', '默认省级', '默认市级', '默认单位', '220kV', '默认台账', '', '2022-01-06 10:01:01', '[]', '');
INSERT INTO "PM_ReportTemplate" ("Name", "ReportType", "ModifiedDate") VALUES ('设备带电检测报告.zip', 1, '2022-01-06 10:01:01');
INSERT INTO "PM_ReportTemplate" ("Name", "ReportType", "ModifiedDate") VALUES ('设备带电检测报告(按检测点).zip', 2, '2022-01-06 10:01:01');
-- the menus of Consts.MenuTranslateModels
INSERT INTO "PM_Menus" ("ID", "MenuName", "Type") VALUES (1, '用户管理', 0);
INSERT INTO "PM_Menus" ("ID", "MenuName", "Type") VALUES (2, '台账管理', 0);
INSERT INTO "PM_Menus" ("ID", "MenuName", "Type") VALUES (3, '任务管理', 0);
