-- Base schema of the Clarinet database (SQL Server, schema dbo), run by
-- RalsanoClarinetEntities.UpdateDatabaseFromFile; EnsureLatestVersion then brings it forward
-- (the Version table, the Device print columns, GroupUserRestriction and its procedures).
-- The runner splits the statements at each batch separator line.

CREATE TABLE [dbo].[Device](
	[Id] [int] IDENTITY(1,1) NOT NULL,
	[Name] [nvarchar](256) NOT NULL,
	[GroupId] [int] NULL,
	[ModelId] [int] NOT NULL,
	[EquipmentDesc] [nvarchar](256) NULL,
	[EquipmentReference] [nvarchar](256) NULL,
	[ReselectJobOnDayRollOver] [bit] NOT NULL,
	[SyncTimeDuringJobSelect] [bit] NOT NULL,
	[SetupGroupBasedOnRemoteSelection] [bit] NOT NULL,
	[TemplateLocation] [nvarchar](1024) NULL,
	[TemplateRefField] [int] NOT NULL,
	[CurrentJob] [nvarchar](256) NULL,
	[Status] [int] NULL,
	[BatchCount] [int] NULL,
	[CommsId] [int] NOT NULL,
	[LastDownloadedJob] [nvarchar](256) NULL,
	[LastDownloadDateTime] [datetime] NULL,
	CONSTRAINT [PK_Device] PRIMARY KEY CLUSTERED ([Id] ASC)
)
GO

CREATE TABLE [dbo].[DeviceType](
	[Id] [int] IDENTITY(1,1) NOT NULL,
	[Name] [nvarchar](256) NOT NULL,
	[Description] [nvarchar](1024) NULL,
	CONSTRAINT [PK_DeviceType] PRIMARY KEY CLUSTERED ([Id] ASC)
)
GO

CREATE TABLE [dbo].[EventLog](
	[Id] [int] IDENTITY(1,1) NOT NULL,
	[EquipmentId] [int] NULL,
	[EquipmentName] [nvarchar](256) NULL,
	[GroupName] [nvarchar](256) NULL,
	[DateTime] [datetime] NOT NULL,
	[DataQuality] [int] NOT NULL,
	[CurrentJob] [nvarchar](256) NULL,
	[EventCode] [int] NULL,
	[AdditionalInfo] [nvarchar](4000) NULL,
	[UserId] [int] NULL,
	[Event] [nvarchar](1024) NULL,
	CONSTRAINT [PK_EventLog] PRIMARY KEY CLUSTERED ([Id] ASC)
)
GO

CREATE TABLE [dbo].[Group](
	[Id] [int] IDENTITY(1,1) NOT NULL,
	[Name] [nvarchar](256) NOT NULL,
	[ParentId] [int] NULL,
	[GroupRestrictionColumnName] [nvarchar](256) NULL,
	CONSTRAINT [PK_Group] PRIMARY KEY CLUSTERED ([Id] ASC)
)
GO

CREATE TABLE [dbo].[Make](
	[Id] [int] IDENTITY(1,1) NOT NULL,
	[Name] [nvarchar](256) NULL,
	[ManufacturerID] [int] NOT NULL,
	CONSTRAINT [PK_Make] PRIMARY KEY CLUSTERED ([Id] ASC)
)
GO

CREATE TABLE [dbo].[Manufacturer](
	[Id] [int] IDENTITY(1,1) NOT NULL,
	[Name] [nvarchar](256) NOT NULL,
	CONSTRAINT [PK_Manufacturer] PRIMARY KEY CLUSTERED ([Id] ASC)
)
GO

CREATE TABLE [dbo].[Model](
	[Id] [int] IDENTITY(1,1) NOT NULL,
	[Name] [nvarchar](256) NOT NULL,
	[MakeID] [int] NOT NULL,
	[DeviceTypeId] [int] NULL,
	CONSTRAINT [PK_Model] PRIMARY KEY CLUSTERED ([Id] ASC)
)
GO

CREATE TABLE [dbo].[ProductionLog](
	[Id] [int] IDENTITY(1,1) NOT NULL,
	[DateTime] [datetime] NOT NULL,
	[EquipmentId] [int] NULL,
	[EquipmentName] [nvarchar](256) NULL,
	[GroupName] [nvarchar](256) NULL,
	[CurrentJob] [nvarchar](256) NULL,
	[BatchCount] [int] NULL,
	CONSTRAINT [PK_ProductionLog] PRIMARY KEY CLUSTERED ([Id] ASC)
)
GO

CREATE TABLE [dbo].[Setting](
	[Id] [int] IDENTITY(1,1) NOT NULL,
	[Name] [nvarchar](256) NOT NULL,
	[Value] [nvarchar](4000) NULL,
	[SettingsTypeId] [int] NOT NULL,
	CONSTRAINT [PK_Setting] PRIMARY KEY CLUSTERED ([Id] ASC)
)
GO

CREATE TABLE [dbo].[SettingsType](
	[Id] [int] IDENTITY(1,1) NOT NULL,
	[Type] [nvarchar](512) NOT NULL,
	CONSTRAINT [PK_SettingsType] PRIMARY KEY CLUSTERED ([Id] ASC)
)
GO

CREATE TABLE [dbo].[Diagnostic](
	[Id] [int] IDENTITY(1,1) NOT NULL,
	[DateTime] [datetime] NOT NULL,
	[Level] [nvarchar](50) NULL,
	[Message] [nvarchar](4000) NULL,
	[Source] [nvarchar](256) NULL,
	[Exception] [nvarchar](4000) NULL,
	[Thread] [nvarchar](256) NULL,
	CONSTRAINT [PK_Diagnostic] PRIMARY KEY CLUSTERED ([Id] ASC)
)
GO

CREATE TABLE [dbo].[Error](
	[Id] [int] IDENTITY(1,1) NOT NULL,
	[ErrorCode] [int] NOT NULL,
	[ErrorType] [int] NOT NULL,
	[Acknowledged] [bit] NOT NULL,
	[Active] [bit] NOT NULL,
	[DeviceId] [int] NOT NULL,
	CONSTRAINT [PK_Error] PRIMARY KEY CLUSTERED ([Id] ASC)
)
GO

CREATE TABLE [dbo].[Comms](
	[Id] [int] IDENTITY(1,1) NOT NULL,
	[IPAddress] [varbinary](16) NOT NULL,
	[PortNumber] [int] NOT NULL,
	CONSTRAINT [PK_Comms] PRIMARY KEY CLUSTERED ([Id] ASC)
)
GO

CREATE TABLE [dbo].[ScanPoint](
	[Id] [int] IDENTITY(1,1) NOT NULL,
	[Name] [nvarchar](256) NOT NULL,
	[CommsId] [int] NOT NULL,
	[Timeout] [int] NOT NULL,
	[JobSelectType] [int] NOT NULL,
	[Validation] [bit] NOT NULL,
	[PrimaryPre] [bit] NOT NULL,
	[CasePre] [bit] NOT NULL,
	[CaseCodeType] [int] NULL,
	[CiffReferenceFieldType] [int] NULL,
	[Mode] [int] NOT NULL,
	[EAN128YYMM00] [bit] NOT NULL,
	[DateFormat] [int] NOT NULL,
	[CiffPath] [nvarchar](1024) NULL,
	[VariableData] [int] NOT NULL,
	CONSTRAINT [PK_ScanPoint] PRIMARY KEY CLUSTERED ([Id] ASC)
)
GO

CREATE TABLE [dbo].[License](
	[Id] [int] IDENTITY(1,1) NOT NULL,
	[Coder] [nvarchar](256) NULL,
	[Demo] [bit] NULL,
	[DaysLeft] [int] NULL,
	[Coders] [int] NULL,
	CONSTRAINT [PK_License] PRIMARY KEY CLUSTERED ([Id] ASC)
)
GO

ALTER TABLE [dbo].[Device] WITH CHECK ADD CONSTRAINT [FK_Device_Model] FOREIGN KEY([ModelId])
REFERENCES [dbo].[Model] ([Id])
GO

ALTER TABLE [dbo].[Device] WITH CHECK ADD CONSTRAINT [FK_Device_Group] FOREIGN KEY([GroupId])
REFERENCES [dbo].[Group] ([Id])
GO

ALTER TABLE [dbo].[Device] WITH CHECK ADD CONSTRAINT [FK_Device_Comms] FOREIGN KEY([CommsId])
REFERENCES [dbo].[Comms] ([Id])
GO

ALTER TABLE [dbo].[Error] WITH CHECK ADD CONSTRAINT [FK_Error_Device] FOREIGN KEY([DeviceId])
REFERENCES [dbo].[Device] ([Id])
GO

ALTER TABLE [dbo].[ScanPoint] WITH CHECK ADD CONSTRAINT [FK_ScanPoint_Comms] FOREIGN KEY([CommsId])
REFERENCES [dbo].[Comms] ([Id])
GO

ALTER TABLE [dbo].[Model] WITH CHECK ADD CONSTRAINT [FK_Model_Make] FOREIGN KEY([MakeID])
REFERENCES [dbo].[Make] ([Id])
GO

ALTER TABLE [dbo].[Make] WITH CHECK ADD CONSTRAINT [FK_Make_Manufacturer] FOREIGN KEY([ManufacturerID])
REFERENCES [dbo].[Manufacturer] ([Id])
GO

ALTER TABLE [dbo].[Model] WITH CHECK ADD CONSTRAINT [FK_Model_DeviceType] FOREIGN KEY([DeviceTypeId])
REFERENCES [dbo].[DeviceType] ([Id])
GO

ALTER TABLE [dbo].[Setting] WITH CHECK ADD CONSTRAINT [FK_Setting_SettingsType] FOREIGN KEY([SettingsTypeId])
REFERENCES [dbo].[SettingsType] ([Id])
GO

CREATE VIEW [dbo].[TypeModelMakeMan]
AS
SELECT m.Id AS ModelId, m.Name AS ModelName, make.Id AS MakeId, make.Name AS MakeName,
       manf.Id AS ManufacturerId, manf.Name AS ManufacturerName, dt.Id AS DeviceTypeId, dt.Name AS DeviceTypeName
FROM Model m
    INNER JOIN Make make ON make.ID = m.MakeID
    INNER JOIN Manufacturer manf ON manf.ID = make.ManufacturerID
    LEFT JOIN DeviceType dt ON dt.Id = m.DeviceTypeId
GO

CREATE PROCEDURE [dbo].[GetAllDeviceType]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name, Description FROM DeviceType ORDER BY Name
END
GO

CREATE PROCEDURE [dbo].[GetAllGroups]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name, ParentId, GroupRestrictionColumnName FROM [Group] ORDER BY Name
END
GO

CREATE PROCEDURE [dbo].[GetAllGroupWithNull]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT CAST(NULL AS int) AS Id, CAST(NULL AS nvarchar(256)) AS Name
    UNION ALL
    SELECT Id, Name FROM [Group]
END
GO

CREATE PROCEDURE [dbo].[GetDeviceByModelID]
    @ModelID int,
    @MakeID int,
    @ManufacturerID int,
    @DeviceTypeID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT d.Id, d.Name, d.EquipmentDesc, d.EquipmentReference, d.ModelId, d.GroupId
    FROM Device AS d
        INNER JOIN Model m ON d.ModelId = m.Id
        INNER JOIN Make make ON make.ID = m.MakeID
    WHERE (@ModelID IS NULL OR m.Id = @ModelID)
      AND (@MakeID IS NULL OR make.Id = @MakeID)
      AND (@ManufacturerID IS NULL OR make.ManufacturerID = @ManufacturerID)
      AND (@DeviceTypeID IS NULL OR m.DeviceTypeId = @DeviceTypeID)
END
GO

CREATE PROCEDURE [dbo].[GetDevicesByGroupID]
    @GroupId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name, EquipmentDesc, EquipmentReference, ModelId, CurrentJob, Status
    FROM Device WHERE GroupId = @GroupId
END
GO

CREATE PROCEDURE [dbo].[GetEquipmentIds]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id FROM Device
END
GO

CREATE PROCEDURE [dbo].[GetEventLog]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT * FROM EventLog ORDER BY DateTime DESC
END
GO

CREATE PROCEDURE [dbo].[GetEventLogsByDate]
    @fromDate datetime,
    @toDate datetime,
    @equipmentId nvarchar(256)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT * FROM EventLog
    WHERE (@fromDate IS NULL OR DateTime >= @fromDate)
      AND (@toDate IS NULL OR DateTime <= @toDate)
      AND (@equipmentId IS NULL OR CAST(EquipmentId AS nvarchar(256)) = @equipmentId)
    ORDER BY DateTime DESC
END
GO

CREATE PROCEDURE [dbo].[GetMakeByManufacturerID]
    @ManufacturerID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name, ManufacturerID AS ManufacturerId FROM Make WHERE ManufacturerID = @ManufacturerID
END
GO

CREATE PROCEDURE [dbo].[GetManufacturerByDeviceType]
    @DeviceTypeID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT DISTINCT manf.Id, manf.Name
    FROM Manufacturer manf
        INNER JOIN Make make ON manf.ID = make.ManufacturerID
        INNER JOIN Model m ON make.ID = m.MakeID
    WHERE m.DeviceTypeId = @DeviceTypeID
END
GO

CREATE PROCEDURE [dbo].[GetModelByMakeID]
    @MakeID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name, MakeID AS MakeId, DeviceTypeId FROM Model WHERE MakeID = @MakeID
END
GO

CREATE PROCEDURE [dbo].[GetAllScanPoints]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT s.Id, s.Name, s.CommsId, c.IPAddress, c.PortNumber, s.Timeout, s.JobSelectType, s.Mode
    FROM ScanPoint AS s INNER JOIN Comms AS c ON s.CommsId = c.Id
END
GO

CREATE PROCEDURE [dbo].[GetDeviceByDeviceID]
    @DeviceID int
AS
BEGIN
    SET NOCOUNT ON;
SELECT        d.Id, d.Name,
              d.GroupId,
              d.ModelId,
              d.EquipmentDesc,
              d.EquipmentReference,
              d.ReselectJobOnDayRollOver,
              d.SyncTimeDuringJobSelect,
              d.SetupGroupBasedOnRemoteSelection,
              d.TemplateLocation,
              d.TemplateRefField,
              d.CurrentJob,
              d.Status,
              d.BatchCount,
              d.CommsId,
              c.IPAddress,
              c.PortNumber,
              manf.Id as ManufId,
              make.Id as MakeId
FROM        Device AS d
                    INNER JOIN Comms AS c ON d.CommsId = c.Id
                    INNER JOIN Model m ON d.ModelId = m.Id
                    INNER JOIN Make make ON make.ID = m.MakeID
                    INNER JOIN Manufacturer manf ON manf.ID = make.ManufacturerID
WHERE        (d.Id = @DeviceID)
END
GO

CREATE PROCEDURE [dbo].[GetDeviceByGroupID]
    @GroupID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT d.Id, d.Name, d.EquipmentDesc, d.EquipmentReference, d.CurrentJob, d.Status, c.IPAddress, c.PortNumber
    FROM Device AS d INNER JOIN Comms AS c ON d.CommsId = c.Id
    WHERE d.GroupId = @GroupID
END
GO

CREATE PROCEDURE [dbo].[GetGroupNames]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Name FROM [Group] ORDER BY Name
END
GO

CREATE PROCEDURE [dbo].[GetMinAndMaxLogDates]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT MIN(DateTime) AS MinDate, MAX(DateTime) AS MaxDate FROM ProductionLog
END
GO

CREATE PROCEDURE [dbo].[GetParentGroups]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name FROM [Group] WHERE Id IN (SELECT ParentId FROM [Group] WHERE ParentId IS NOT NULL)
END
GO

CREATE PROCEDURE [dbo].[GetProductionLogsByDate]
    @fromDate datetime,
    @toDate datetime,
    @equipmentId nvarchar(256),
    @groupName nvarchar(256)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, DateTime, EquipmentId, EquipmentName, GroupName, CurrentJob, BatchCount
    FROM ProductionLog
    WHERE (@fromDate IS NULL OR DateTime >= @fromDate)
      AND (@toDate IS NULL OR DateTime <= @toDate)
      AND (@equipmentId IS NULL OR CAST(EquipmentId AS nvarchar(256)) = @equipmentId)
      AND (@groupName IS NULL OR GroupName = @groupName)
    ORDER BY DateTime
END
GO

CREATE PROCEDURE [dbo].[GetSubGroupsByGroupID]
    @GroupId int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name, ParentId FROM [Group] WHERE ParentId = @GroupId
END
GO

CREATE PROCEDURE [dbo].[USP_GetDiagnosticList]
    @p_fromDate datetime,
    @p_toDate datetime,
    @p_level nvarchar(50),
    @p_source nvarchar(256),
    @p_displayLength int,
    @p_displayStart int,
    @p_recordCount int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, DateTime, Level, Message, Source, Exception, Thread
    FROM (SELECT *, ROW_NUMBER() OVER (ORDER BY DateTime DESC, Id DESC) AS RowNumber
          FROM Diagnostic
          WHERE (@p_fromDate IS NULL OR DateTime >= @p_fromDate)
            AND (@p_toDate IS NULL OR DateTime <= @p_toDate)
            AND (@p_level IS NULL OR Level = @p_level)
            AND (@p_source IS NULL OR Source = @p_source)) AS d
    WHERE RowNumber > ISNULL(@p_displayStart, 0)
      AND (@p_displayLength IS NULL OR RowNumber <= ISNULL(@p_displayStart, 0) + @p_displayLength)
    ORDER BY RowNumber
END
GO

CREATE PROCEDURE [dbo].[USP_GetJobCode]
    @p_JobCode nvarchar(256),
    @p_JobCodeLevel int,
    @p_IsSearched bit,
    @p_SearchText nvarchar(256)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT DISTINCT CurrentJob FROM ProductionLog
    WHERE CurrentJob IS NOT NULL
      AND (@p_JobCode IS NULL OR CurrentJob LIKE @p_JobCode + '%')
      AND (ISNULL(@p_IsSearched, 0) = 0 OR CurrentJob LIKE '%' + @p_SearchText + '%')
END
GO

CREATE PROCEDURE [dbo].[USP_GetJobCode_Search]
    @p_SearchText nvarchar(256)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT DISTINCT CurrentJob FROM ProductionLog WHERE CurrentJob LIKE '%' + @p_SearchText + '%'
END
GO

CREATE PROCEDURE [dbo].[USP_GetLevel]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT DISTINCT Level FROM Diagnostic WHERE Level IS NOT NULL
END
GO

CREATE PROCEDURE [dbo].[USP_GetMinAndMaxDiagnosticDates]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT MIN(DateTime) AS MinDate, MAX(DateTime) AS MaxDate FROM Diagnostic
END
GO

CREATE PROCEDURE [dbo].[USP_GetRootGroups]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Id, Name FROM [Group] WHERE ParentId IS NULL
END
GO

CREATE PROCEDURE [dbo].[USP_GetSource]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT DISTINCT Source FROM Diagnostic WHERE Source IS NOT NULL
END
GO

INSERT INTO [dbo].[SettingsType] ([Type]) VALUES ('System.String')
GO
INSERT INTO [dbo].[SettingsType] ([Type]) VALUES ('System.Boolean')
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'CustomerDatabase', '', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'ClarisoftDatabase', 'False', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.Boolean'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'EnableGroupRestriction', 'False', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.Boolean'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'JobsTable', 'Jobs', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'CiffReferenceColumn', 'CiffReference', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'UniqueJobCodeColumn', 'UniqueJobCode', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'AuxCiffColumn', 'AuxCiffReference', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'JobCode1Column', 'JobCode1', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'JobCode2Column', 'JobCode2', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'JobCode3Column', 'JobCode3', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'PrimaryBarcodeColumn', 'PrimaryBarcode', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'SecondaryBarcodeColumn', 'SecondaryBarcode', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'ExtraCiff1Column', 'ExtraCiffReference1', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'ExtraCiff2Column', 'ExtraCiffReference2', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'ExtraCiff3Column', 'ExtraCiffReference3', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'DescriptionColumn', 'Description', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'PrintQuantityColumn', 'PrintQuantity', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'FixedPrintQuantityColumn', 'FixedPrintQuantity', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'JobCode1DisplayName', 'Job Code 1', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'JobCode2DisplayName', 'Job Code 2', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'JobCode3DisplayName', 'Job Code 3', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
INSERT INTO [dbo].[Setting] ([Name], [Value], [SettingsTypeId]) SELECT 'UniqueJobCodeDisplayName', 'Unique Job Code', [Id] FROM [dbo].[SettingsType] WHERE [Type] = 'System.String'
GO
