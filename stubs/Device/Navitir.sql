-- Stand-in IR camera: the device database Navitir.db, the tables and columns that 023's device mappers read
-- (023_PelriBexNavitirDevice/src/Device/Navitir.Device/Model, ModelMapper; LedgerItem.enable from DeviceLedgerRepositoryImpl).
CREATE TABLE IF NOT EXISTS Ledger (ID TEXT PRIMARY KEY, RelationID TEXT, Site TEXT, VoltageGrade TEXT, Province TEXT, City TEXT, Unit TEXT, CreateDate TEXT, UpdateDate TEXT);
CREATE TABLE IF NOT EXISTS LedgerItem (ID TEXT PRIMARY KEY, ledgerID TEXT, ParentID TEXT, RelationID TEXT, Phase TEXT, Part TEXT, VoltageGrade TEXT, Equipment TEXT, EquipmentVoltageGrade TEXT, EquipmentNo TEXT, EquipmentType TEXT, EquipmentModel TEXT, EquipmentProducer TEXT, Bay TEXT, BayVoltageGrade TEXT, SortNumber TEXT, CreateDate TEXT, UpdateDate TEXT, enable INTEGER DEFAULT 1);
CREATE TABLE IF NOT EXISTS LedgerItemData (ID TEXT PRIMARY KEY, IRPath TEXT, DCPath TEXT, ORBPath TEXT, CreateDate TEXT, UpdateDate TEXT, UpdateTicks INTEGER DEFAULT 0, TemplateState INTEGER DEFAULT 0);
CREATE TABLE IF NOT EXISTS LedgerItemROI (ID TEXT PRIMARY KEY, RoiID INTEGER, Name TEXT, Emissivity TEXT, Independent INTEGER, X INTEGER, Y INTEGER, Width INTEGER, Height INTEGER, ItemDataId TEXT, IsDeleted INTEGER DEFAULT 0);
CREATE TABLE IF NOT EXISTS Rule (ID INTEGER PRIMARY KEY AUTOINCREMENT, rule TEXT, level INTEGER, enable INTEGER, description TEXT, itemROIId TEXT);
CREATE TABLE IF NOT EXISTS Preference (Key TEXT PRIMARY KEY, Val TEXT);
CREATE TABLE IF NOT EXISTS Task (ID TEXT PRIMARY KEY, LedgerID TEXT, Name TEXT, UserName TEXT, Province TEXT, City TEXT, Unit TEXT, Environment TEXT, CreateDate TEXT, UpdateDate TEXT);
CREATE TABLE IF NOT EXISTS TaskItem (ID TEXT PRIMARY KEY, LedgerItemID TEXT, TaskID TEXT, IRPath TEXT, DCPath TEXT, Measure TEXT, CreateDate TEXT, UpdateDate TEXT, Environment TEXT);
CREATE TABLE IF NOT EXISTS TaskItemROI (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Emissivity REAL, Independent INTEGER, MaxTemperature REAL, MinTemperature REAL, SystemDefectType INTEGER, SystemDefectText TEXT, UserDefectType INTEGER, UserDefectText TEXT, ItemDataId TEXT);
CREATE TABLE IF NOT EXISTS TaskItemExs (ID INTEGER PRIMARY KEY AUTOINCREMENT, ItemID TEXT, DCPath TEXT, IRPath TEXT, ShootDate TEXT);
CREATE TABLE IF NOT EXISTS DailyItemData (ID TEXT PRIMARY KEY, LedgerID TEXT, LedgerItemID TEXT, IRPath TEXT, DCPath TEXT, Measure TEXT, Environment TEXT, CreateDate TEXT, UpdateDate TEXT, UpdateTicks INTEGER DEFAULT 0);
CREATE TABLE IF NOT EXISTS DailyItemROI (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Emissivity REAL, Independent INTEGER, MaxTemperature REAL, MinTemperature REAL, SystemDefectType INTEGER, SystemDefectText TEXT, UserDefectType INTEGER, UserDefectText TEXT, ItemDataId TEXT);
INSERT OR IGNORE INTO Preference (Key, Val) VALUES ('version', '3');
