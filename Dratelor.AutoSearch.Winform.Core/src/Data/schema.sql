create table NumberRecords(
  Id integer primary key autoincrement,
  Time datetime,
  Remark text
);
create table NumberResult(
  Id integer primary key autoincrement,
  RecordId integer,
  Seq integer,
  OriginNumber text,
  [From] integer,
  DataId text,
  Pic text,
  PartName text,
  Factory text,
  Number text,
  RefNumber text,
  Price text,
  Param text,
  Remark text,
  Make text,
  Vehicle text,
  BigPic text,
  Supplier text,
  SupplierPrice text,
  CustomRemark text
);
create table NumberIndex(
  Id integer primary key autoincrement,
  FormatNumber text,
  ResultId integer,
  RecordId integer
);
create index IX_NumberIndex_FormatNumber on NumberIndex(FormatNumber);
create index IX_NumberResult_RecordId on NumberResult(RecordId);
