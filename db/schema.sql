-- dbprocessUI database, plainest working form: only the tables and columns the screens use, each
-- keyed <Table>ID. For MariaDB started in MSSQL mode by stubs/start-db.sh. A table's Edt column
-- comment is its sync code (FieldList.flddesc): 'M..' master, 'T..' transaction.

CREATE TABLE Company (
  CompanyId varchar(40) NOT NULL PRIMARY KEY,
  Name varchar(100),
  HoLocId varchar(40),
  ActivePhId varchar(40),
  DBInitialVerDt datetime
);

CREATE TABLE TranNo (
  TranNoId varchar(40) NOT NULL PRIMARY KEY,
  Pfix varchar(10) NOT NULL DEFAULT '0',
  LastNo int NOT NULL DEFAULT 0,
  LocId varchar(40),
  PhId varchar(40),
  UID varchar(40),
  AID varchar(40),
  UCID varchar(40),
  Edt datetime
);
INSERT INTO TranNo (TranNoId, Pfix, LastNo) VALUES ('#TRANOCOMMAN', '0', 0);

-- SQL Server's column catalog as the code reads it.
CREATE VIEW FieldList AS
SELECT c.TABLE_NAME AS tblname, c.COLUMN_NAME AS name, c.DATA_TYPE AS type,
       COALESCE(c.CHARACTER_MAXIMUM_LENGTH, c.NUMERIC_PRECISION) AS length,
       CASE t.TABLE_TYPE WHEN 'VIEW' THEN 'V' ELSE 'U' END AS tbltype,
       c.COLUMN_COMMENT AS flddesc
FROM information_schema.COLUMNS c
JOIN information_schema.TABLES t ON t.TABLE_SCHEMA = c.TABLE_SCHEMA AND t.TABLE_NAME = c.TABLE_NAME
WHERE c.TABLE_SCHEMA = DATABASE();

DELIMITER //
CREATE PROCEDURE GetEntryDT()
BEGIN
  SELECT NOW();
END //
DELIMITER ;

-- AnyScriptFolder
CREATE TABLE OneTimeScript (
  OneTimeScriptID varchar(40) NOT NULL PRIMARY KEY,
  ScriptName varchar(200),
  LocId varchar(40),
  PhID varchar(40),
  EDt datetime,
  TNo varchar(40),
  UID varchar(40),
  UN varchar(100),
  MID varchar(40),
  R int NOT NULL DEFAULT 0,
  T int NOT NULL DEFAULT 0
);

-- DataForSync
CREATE TABLE SyncMast (
  SyncMastId varchar(40) NOT NULL PRIMARY KEY,
  Dt datetime,
  Fdt datetime,
  Tdt datetime,
  SlNo int,
  R int NOT NULL DEFAULT 0,
  T int NOT NULL DEFAULT 0,
  Edt datetime,
  FileName varchar(200),
  Remark varchar(200),
  LocId varchar(40),
  WithBackLog int,
  TNo varchar(40),
  LastTno varchar(40)
);

CREATE TABLE LocSec (
  LocSecId varchar(40) NOT NULL PRIMARY KEY,
  Name varchar(100),
  BrPfix varchar(10),
  LocId varchar(40),
  PhId varchar(40),
  UID varchar(40),
  AID varchar(40),
  UCID varchar(40),
  Edt datetime
);

CREATE TABLE AcMast (
  AcMastId varchar(40) NOT NULL PRIMARY KEY,
  Name varchar(100),
  Type int,
  LocId varchar(40),
  PhId varchar(40),
  UID varchar(40),
  AID varchar(40),
  UCID varchar(40),
  R int NOT NULL DEFAULT 0,
  T int NOT NULL DEFAULT 0,
  Edt datetime COMMENT 'M1'
);

CREATE TABLE AllMast (
  AllMastId varchar(40) NOT NULL PRIMARY KEY,
  Name varchar(100),
  LocId varchar(40),
  PhId varchar(40),
  UID varchar(40),
  AID varchar(40),
  UCID varchar(40),
  R int NOT NULL DEFAULT 0,
  T int NOT NULL DEFAULT 0,
  Edt datetime COMMENT 'M2'
);

CREATE TABLE AcTran (
  AcTranId varchar(40) NOT NULL PRIMARY KEY,
  AcMastId varchar(40),
  Amount decimal(18,2),
  LocId varchar(40),
  PhId varchar(40),
  R int NOT NULL DEFAULT 0,
  T int NOT NULL DEFAULT 0,
  Edt datetime COMMENT 'T5'
);

-- The account and all-master trees that GenerateAcTree and GenerateAllTree rebuild.
CREATE TABLE AcList (
  AcListId varchar(40) NOT NULL PRIMARY KEY,
  AcMastId varchar(40),
  Name varchar(100)
);

CREATE TABLE AllList (
  AllListId varchar(40) NOT NULL PRIMARY KEY,
  AllMastId varchar(40),
  Name varchar(100)
);

DELIMITER //
CREATE PROCEDURE GenerateAcTree()
BEGIN
  DELETE FROM AcList;
  INSERT INTO AcList (AcListId, AcMastId, Name) SELECT AcMastId, AcMastId, Name FROM AcMast WHERE R = 0;
END //
CREATE PROCEDURE GenerateAllTree()
BEGIN
  DELETE FROM AllList;
  INSERT INTO AllList (AllListId, AllMastId, Name) SELECT AllMastId, AllMastId, Name FROM AllMast WHERE R = 0;
END //
DELIMITER ;

-- DbClean
CREATE TABLE MenuDesignerItem (
  MenuDesignerItemId varchar(40) NOT NULL PRIMARY KEY,
  Name varchar(100),
  Edt datetime
);

CREATE TABLE MenuItem (
  MenuItemId varchar(40) NOT NULL PRIMARY KEY,
  Name varchar(100),
  Edt datetime
);

CREATE TABLE Form (
  FormId varchar(40) NOT NULL PRIMARY KEY,
  Name varchar(100),
  Edt datetime
);

-- MenuItem rebuilt from MenuDesignerItem.
DELIMITER //
CREATE PROCEDURE MenuDesignerToMenuItem()
BEGIN
  DELETE FROM MenuItem;
  INSERT INTO MenuItem (MenuItemId, Name, Edt) SELECT MenuDesignerItemId, Name, Edt FROM MenuDesignerItem;
END //
DELIMITER ;

-- XmlToDb and DbUpdate
-- The query tables that CleanAc.xml reloads (the menu tables are in the DbClean section).
CREATE TABLE GqTblMast (
  GqTblMastId varchar(40) NOT NULL PRIMARY KEY,
  Name varchar(100)
);

CREATE TABLE GqRptTbl (
  GqRptTblId varchar(40) NOT NULL PRIMARY KEY,
  Name varchar(100)
);

CREATE TABLE GqRptMast (
  GqRptMastId varchar(40) NOT NULL PRIMARY KEY,
  Name varchar(100)
);

CREATE TABLE GqOperator (
  GqOperatorId varchar(40) NOT NULL PRIMARY KEY,
  Name varchar(100)
);

CREATE TABLE GqField (
  GqFieldId varchar(40) NOT NULL PRIMARY KEY,
  Name varchar(100)
);


-- UserMasterData
CREATE TABLE ItMast (
  ItMastId varchar(40) NOT NULL PRIMARY KEY,
  LocId varchar(40),
  PhId varchar(40),
  UID varchar(40),
  AID varchar(40),
  UCID varchar(40),
  R int NOT NULL DEFAULT 0,
  Edt datetime
);

CREATE TABLE PipeProduct (
  PipeProductId varchar(40) NOT NULL PRIMARY KEY,
  LocId varchar(40),
  PhId varchar(40),
  UID varchar(40),
  AID varchar(40),
  UCID varchar(40),
  R int NOT NULL DEFAULT 0
);

CREATE TABLE MakeMast (
  MakeMastId varchar(40) NOT NULL PRIMARY KEY,
  LocId varchar(40),
  PhId varchar(40),
  UID varchar(40),
  AID varchar(40),
  UCID varchar(40),
  R int NOT NULL DEFAULT 0
);

CREATE TABLE Address (
  AddressId varchar(40) NOT NULL PRIMARY KEY,
  LocId varchar(40),
  PhId varchar(40)
);

CREATE TABLE AcMem (
  AcMemId varchar(40) NOT NULL PRIMARY KEY,
  LocId varchar(40),
  PhId varchar(40)
);

CREATE TABLE UserM (
  UserMId varchar(40) NOT NULL PRIMARY KEY,
  RoleMastId varchar(40),
  LocId varchar(40),
  PhId varchar(40)
);

CREATE TABLE NoMast (
  NoMastId varchar(40) NOT NULL PRIMARY KEY,
  LocId varchar(40),
  PhId varchar(40),
  UID varchar(40),
  AID varchar(40),
  UCID varchar(40)
);

CREATE TABLE NoConfig (
  NoConfigId varchar(40) NOT NULL PRIMARY KEY,
  NoMastId varchar(40),
  LocId varchar(40),
  SecId varchar(40),
  PhId varchar(40)
);

CREATE TABLE NoTran (
  NoTranId varchar(40) NOT NULL PRIMARY KEY,
  NoMastId varchar(40),
  LocId varchar(40),
  PhId varchar(40)
);

CREATE TABLE LocView (
  LocViewId varchar(40) NOT NULL PRIMARY KEY,
  LocSecId varchar(40),
  LocId varchar(40),
  PhId varchar(40)
);

CREATE TABLE LocRight (
  LocRightId varchar(40) NOT NULL PRIMARY KEY,
  LocSecId varchar(40),
  LocId varchar(40),
  PhId varchar(40)
);

CREATE TABLE VoucherBillType (
  VoucherBillTypeId varchar(40) NOT NULL PRIMARY KEY,
  NoMastId varchar(40)
);

-- Image sync and the public calls of DbProcessHelper
CREATE TABLE ConfigMast (
  ConfigMastID varchar(40) NOT NULL PRIMARY KEY,
  IsPDataInSameDB int NOT NULL DEFAULT 0,
  LocId varchar(40),
  PhId varchar(40),
  UID varchar(40),
  AID varchar(40),
  UCID varchar(40)
);

CREATE TABLE PHSyncMast (
  PHSyncMastID varchar(40) NOT NULL PRIMARY KEY,
  R int NOT NULL DEFAULT 0,
  T int NOT NULL DEFAULT 0,
  SlNo int,
  LocId varchar(40),
  Dt datetime,
  PhId varchar(40),
  Fdt datetime,
  Tdt datetime,
  Edt datetime,
  FileName varchar(200),
  Remark varchar(200),
  BranchTimeZone varchar(20)
);

CREATE TABLE PhotoMast (
  PhotoMastID varchar(40) NOT NULL PRIMARY KEY,
  LocID varchar(40),
  EDt datetime,
  PhID varchar(40),
  MID varchar(40),
  OID varchar(40),
  UN varchar(100),
  UCID varchar(40),
  UC varchar(40),
  AID varchar(40),
  AP varchar(40),
  CDT datetime,
  SecID varchar(40),
  TNo varchar(40),
  PartyMastId varchar(40),
  ImageData longblob,
  ImageCode varchar(40),
  PartyNo varchar(40),
  Name varchar(100)
);

CREATE TABLE FingerMast (
  FingerMastID varchar(40) NOT NULL PRIMARY KEY,
  PhID varchar(40),
  EDt datetime
);

CREATE TABLE BackLog (
  BackLogID varchar(40) NOT NULL PRIMARY KEY,
  PhID varchar(40),
  EDt datetime
);

CREATE TABLE SqlScript (
  SqlScriptID varchar(40) NOT NULL PRIMARY KEY,
  Dt datetime,
  SqlScript text
);
