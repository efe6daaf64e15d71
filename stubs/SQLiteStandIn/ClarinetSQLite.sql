-- SQLite form of the Clarinet database's tables, for the SQLite stand-in (see SQLiteStandIn.cs),
-- at the schema version the entity model maps, with the default settings.

CREATE TABLE [Device] (
  [Id] integer PRIMARY KEY AUTOINCREMENT,
  [Name] nvarchar(256) NOT NULL,
  [GroupId] integer NULL,
  [ModelId] integer NOT NULL,
  [EquipmentDesc] nvarchar(256) NULL,
  [EquipmentReference] nvarchar(256) NULL,
  [ReselectJobOnDayRollOver] bit NOT NULL,
  [SyncTimeDuringJobSelect] bit NOT NULL,
  [SetupGroupBasedOnRemoteSelection] bit NOT NULL,
  [TemplateLocation] nvarchar(1024) NULL,
  [TemplateRefField] integer NOT NULL,
  [CurrentJob] nvarchar(256) NULL,
  [Status] integer NULL,
  [BatchCount] integer NULL,
  [CommsId] integer NOT NULL,
  [LastDownloadedJob] nvarchar(256) NULL,
  [LastDownloadDateTime] datetime NULL,
  [ReversePrint] bit NOT NULL,
  [InversePrint] bit NOT NULL,
  [OverridePrinterSettings] bit NOT NULL,
  [PrintQty] integer NOT NULL,
  [FixedPrintQty] integer NULL
);

CREATE TABLE [DeviceType] (
  [Id] integer PRIMARY KEY AUTOINCREMENT,
  [Name] nvarchar(256) NOT NULL,
  [Description] nvarchar(1024) NULL
);

CREATE TABLE [EventLog] (
  [Id] integer PRIMARY KEY AUTOINCREMENT,
  [EquipmentId] integer NULL,
  [EquipmentName] nvarchar(256) NULL,
  [GroupName] nvarchar(256) NULL,
  [DateTime] datetime NOT NULL,
  [DataQuality] integer NOT NULL,
  [CurrentJob] nvarchar(256) NULL,
  [EventCode] integer NULL,
  [AdditionalInfo] nvarchar(4000) NULL,
  [UserId] integer NULL,
  [Event] nvarchar(1024) NULL
);

CREATE TABLE [Group] (
  [Id] integer PRIMARY KEY AUTOINCREMENT,
  [Name] nvarchar(256) NOT NULL,
  [ParentId] integer NULL,
  [GroupRestrictionColumnName] nvarchar(256) NULL
);

CREATE TABLE [Make] (
  [Id] integer PRIMARY KEY AUTOINCREMENT,
  [Name] nvarchar(256) NULL,
  [ManufacturerID] integer NOT NULL
);

CREATE TABLE [Manufacturer] (
  [Id] integer PRIMARY KEY AUTOINCREMENT,
  [Name] nvarchar(256) NOT NULL
);

CREATE TABLE [Model] (
  [Id] integer PRIMARY KEY AUTOINCREMENT,
  [Name] nvarchar(256) NOT NULL,
  [MakeID] integer NOT NULL,
  [DeviceTypeId] integer NULL
);

CREATE TABLE [ProductionLog] (
  [Id] integer PRIMARY KEY AUTOINCREMENT,
  [DateTime] datetime NOT NULL,
  [EquipmentId] integer NULL,
  [EquipmentName] nvarchar(256) NULL,
  [GroupName] nvarchar(256) NULL,
  [CurrentJob] nvarchar(256) NULL,
  [BatchCount] integer NULL
);

CREATE TABLE [Setting] (
  [Id] integer PRIMARY KEY AUTOINCREMENT,
  [Name] nvarchar(256) NOT NULL,
  [Value] nvarchar(4000) NULL,
  [SettingsTypeId] integer NOT NULL
);

CREATE TABLE [SettingsType] (
  [Id] integer PRIMARY KEY AUTOINCREMENT,
  [Type] nvarchar(512) NOT NULL
);

CREATE TABLE [Diagnostic] (
  [Id] integer PRIMARY KEY AUTOINCREMENT,
  [DateTime] datetime NOT NULL,
  [Level] nvarchar(50) NULL,
  [Message] nvarchar(4000) NULL,
  [Source] nvarchar(256) NULL,
  [Exception] nvarchar(4000) NULL,
  [Thread] nvarchar(256) NULL
);

CREATE TABLE [Error] (
  [Id] integer PRIMARY KEY AUTOINCREMENT,
  [ErrorCode] integer NOT NULL,
  [ErrorType] integer NOT NULL,
  [Acknowledged] bit NOT NULL,
  [Active] bit NOT NULL,
  [DeviceId] integer NOT NULL
);

CREATE TABLE [Comms] (
  [Id] integer PRIMARY KEY AUTOINCREMENT,
  [IPAddress] blob NOT NULL,
  [PortNumber] integer NOT NULL
);

CREATE TABLE [ScanPoint] (
  [Id] integer PRIMARY KEY AUTOINCREMENT,
  [Name] nvarchar(256) NOT NULL,
  [CommsId] integer NOT NULL,
  [Timeout] integer NOT NULL,
  [JobSelectType] integer NOT NULL,
  [Validation] bit NOT NULL,
  [PrimaryPre] bit NOT NULL,
  [CasePre] bit NOT NULL,
  [CaseCodeType] integer NULL,
  [CiffReferenceFieldType] integer NULL,
  [Mode] integer NOT NULL,
  [EAN128YYMM00] bit NOT NULL,
  [DateFormat] integer NOT NULL,
  [CiffPath] nvarchar(1024) NULL,
  [VariableData] integer NOT NULL
);

CREATE TABLE [License] (
  [Id] integer PRIMARY KEY AUTOINCREMENT,
  [Coder] nvarchar(256) NULL,
  [Demo] bit NULL,
  [DaysLeft] integer NULL,
  [Coders] integer NULL
);

CREATE TABLE [Version] (
  [Id] integer PRIMARY KEY AUTOINCREMENT,
  [Version] float NOT NULL,
  [DataAccessVersion] nvarchar(50) NOT NULL,
  [DateApplied] datetime NOT NULL
);

CREATE TABLE [GroupUserRestriction] (
  [id] integer PRIMARY KEY AUTOINCREMENT,
  [GroupId] integer NOT NULL,
  [UserId] nvarchar(256) NOT NULL
);

CREATE VIEW [TypeModelMakeMan] AS
SELECT m.Id AS ModelId, m.Name AS ModelName, make.Id AS MakeId, make.Name AS MakeName,
       manf.Id AS ManufacturerId, manf.Name AS ManufacturerName, dt.Id AS DeviceTypeId, dt.Name AS DeviceTypeName
FROM Model m
    INNER JOIN Make make ON make.ID = m.MakeID
    INNER JOIN Manufacturer manf ON manf.ID = make.ManufacturerID
    LEFT JOIN DeviceType dt ON dt.Id = m.DeviceTypeId;

INSERT INTO [SettingsType] ([Type]) VALUES ('System.String');
INSERT INTO [SettingsType] ([Type]) VALUES ('System.Boolean');
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'CustomerDatabase', '', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'ClarisoftDatabase', 'False', [Id] FROM [SettingsType] WHERE [Type] = 'System.Boolean';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'EnableGroupRestriction', 'False', [Id] FROM [SettingsType] WHERE [Type] = 'System.Boolean';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'JobsTable', 'Jobs', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'CiffReferenceColumn', 'CiffReference', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'UniqueJobCodeColumn', 'UniqueJobCode', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'AuxCiffColumn', 'AuxCiffReference', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'JobCode1Column', 'JobCode1', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'JobCode2Column', 'JobCode2', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'JobCode3Column', 'JobCode3', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'PrimaryBarcodeColumn', 'PrimaryBarcode', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'SecondaryBarcodeColumn', 'SecondaryBarcode', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'ExtraCiff1Column', 'ExtraCiffReference1', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'ExtraCiff2Column', 'ExtraCiffReference2', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'ExtraCiff3Column', 'ExtraCiffReference3', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'DescriptionColumn', 'Description', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'PrintQuantityColumn', 'PrintQuantity', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'FixedPrintQuantityColumn', 'FixedPrintQuantity', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'JobCode1DisplayName', 'Job Code 1', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'JobCode2DisplayName', 'Job Code 2', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'JobCode3DisplayName', 'Job Code 3', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
INSERT INTO [Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'UniqueJobCodeDisplayName', 'Unique Job Code', [Id] FROM [SettingsType] WHERE [Type] = 'System.String';
