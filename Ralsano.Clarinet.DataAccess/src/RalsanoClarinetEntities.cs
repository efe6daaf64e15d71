/*
 * Entity Framework context for the Clarinet SQL Server database. It provides typed sets for the
 * tables, wrappers that run the stored procedures through function imports in the mapped model,
 * and a chain of schema upgrades keyed on the newest row of a Version table. EnsureLatestVersion
 * reads that version, runs the one step that matches it, reads again, and goes on, so a single
 * call can move a database through several steps. Each step writes its version row only when all
 * of its SQL succeeded. Failures in the upgrade chain and in UpdateDatabaseFromFile are logged
 * through NLog and never thrown to the caller.
 */
#pragma warning disable 1591

using NLog;
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace Ralsano.Clarinet.DataAccess
{

    public class RalsanoClarinetEntities : DbContext
    {
        /// <summary>
        /// Upgrade_1_11_to_1_12 writes this value and then reads it back to confirm the write. The
        /// comparisons in EnsureLatestVersion use their own literals rather than this constant.
        /// </summary>
        public const double CurrentVersion = 1.12;
        /// <summary>
        /// A single static logger shared by every instance of the context. The upgrade steps and
        /// the script runner report failures only through it.
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The "name=" form makes Entity Framework look the connection string up in the application
        /// configuration. It fails if no entry of that name exists, instead of treating the text as
        /// a database name.
        /// </summary>
        public RalsanoClarinetEntities()
            : base("name=RalsanoClarinetEntities")
        {
        }
        /// <summary>
        /// Throwing here stops the context from building its model by code-first conventions. The
        /// model has to come from the mapping named in the "name=RalsanoClarinetEntities"
        /// connection string.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
        /// <summary>
        /// DbContext fills these public, settable set properties when the context is built. Each
        /// entity type must exist in the mapped model, because OnModelCreating will not build one
        /// by convention.
        /// </summary>
        public DbSet<Device> Devices { get; set; }
        public DbSet<DeviceType> DeviceTypes { get; set; }
        public DbSet<EventLog> EventLogs { get; set; }
        public DbSet<Group> Groups { get; set; }
        public DbSet<Make> Makes { get; set; }
        public DbSet<Manufacturer> Manufacturers { get; set; }
        public DbSet<Model> Models { get; set; }
        public DbSet<ProductionLog> ProductionLogs { get; set; }
        public DbSet<TypeModelMakeMan> TypeModelMakeMen { get; set; }
        public DbSet<Setting> Settings { get; set; }
        public DbSet<SettingsType> SettingsTypes { get; set; }
        public DbSet<Diagnostic> Diagnostics { get; set; }
        public DbSet<Error> Errors { get; set; }
        public DbSet<Comm> Comms { get; set; }
        public DbSet<ScanPoint> ScanPoints { get; set; }
        public DbSet<License> Licenses { get; set; }
        public DbSet<Version> Versions { get; set; }
        public DbSet<GroupUserRestriction> GroupUserRestrictions { get; set; }

        /// <summary>
        /// Each wrapper runs a function import by name through the underlying ObjectContext, so the
        /// import name and the parameter names must match the mapped model. An ObjectResult can be
        /// enumerated only once, so copy it, for example with ToList, if the rows are needed twice.
        /// </summary>
        public virtual System.Data.Entity.Core.Objects.ObjectResult<GetAllDeviceType_Result> GetAllDeviceType()
        {
            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetAllDeviceType_Result>("GetAllDeviceType");
        }

        public virtual System.Data.Entity.Core.Objects.ObjectResult<GetAllGroups_Result> GetAllGroups()
        {
            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetAllGroups_Result>("GetAllGroups");
        }

        public virtual System.Data.Entity.Core.Objects.ObjectResult<GetAllGroupWithNull_Result> GetAllGroupWithNull()
        {
            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetAllGroupWithNull_Result>("GetAllGroupWithNull");
        }

        /// <summary>
        /// A null argument becomes a parameter that carries only its CLR type, so the procedure
        /// receives SQL NULL for it. A value of 0 is sent as 0, not as NULL. Example:
        /// GetDeviceByModelID(5, null, null, null) sends ModelID=5 and NULL for the other three.
        /// </summary>
        public virtual System.Data.Entity.Core.Objects.ObjectResult<GetDeviceByModelID_Result> GetDeviceByModelID(Nullable<int> modelID, Nullable<int> makeID, Nullable<int> manufacturerID, Nullable<int> deviceTypeID)
        {
            var modelIDParameter = modelID.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("ModelID", modelID) :
                new System.Data.Entity.Core.Objects.ObjectParameter("ModelID", typeof(int));

            var makeIDParameter = makeID.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("MakeID", makeID) :
                new System.Data.Entity.Core.Objects.ObjectParameter("MakeID", typeof(int));

            var manufacturerIDParameter = manufacturerID.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("ManufacturerID", manufacturerID) :
                new System.Data.Entity.Core.Objects.ObjectParameter("ManufacturerID", typeof(int));

            var deviceTypeIDParameter = deviceTypeID.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("DeviceTypeID", deviceTypeID) :
                new System.Data.Entity.Core.Objects.ObjectParameter("DeviceTypeID", typeof(int));

            // How the procedure treats a NULL filter is decided inside the procedure, not here.
            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetDeviceByModelID_Result>("GetDeviceByModelID", modelIDParameter, makeIDParameter, manufacturerIDParameter, deviceTypeIDParameter);
        }

        /// <summary>
        /// This differs from GetDeviceByGroupID further down: it uses a different function import,
        /// a different result type, and a parameter named GroupId instead of GroupID.
        /// </summary>
        public virtual System.Data.Entity.Core.Objects.ObjectResult<GetDevicesByGroupID_Result> GetDevicesByGroupID(Nullable<int> groupId)
        {
            var groupIdParameter = groupId.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("GroupId", groupId) :
                new System.Data.Entity.Core.Objects.ObjectParameter("GroupId", typeof(int));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetDevicesByGroupID_Result>("GetDevicesByGroupID", groupIdParameter);
        }

        /// <summary>
        /// The non-generic ExecuteFunction returns the count the provider reports, not the
        /// procedure's rows, so the caller gets no result set from this method.
        /// </summary>
        public virtual int GetEquipmentIds()
        {
            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction("GetEquipmentIds");
        }

        /// <summary>
        /// Like GetEquipmentIds, this gives the caller only the count that ExecuteFunction reports.
        /// </summary>
        public virtual int GetEventLog()
        {
            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction("GetEventLog");
        }

        /// <summary>
        /// The date and equipment filters reach the procedure, but only a count comes back. A null
        /// date is sent as a typed DateTime NULL, and a null equipmentId as a typed string NULL.
        /// </summary>
        public virtual int GetEventLogsByDate(Nullable<System.DateTime> fromDate, Nullable<System.DateTime> toDate, string equipmentId)
        {
            var fromDateParameter = fromDate.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("fromDate", fromDate) :
                new System.Data.Entity.Core.Objects.ObjectParameter("fromDate", typeof(System.DateTime));

            var toDateParameter = toDate.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("toDate", toDate) :
                new System.Data.Entity.Core.Objects.ObjectParameter("toDate", typeof(System.DateTime));

            var equipmentIdParameter = equipmentId != null ?
                new System.Data.Entity.Core.Objects.ObjectParameter("equipmentId", equipmentId) :
                new System.Data.Entity.Core.Objects.ObjectParameter("equipmentId", typeof(string));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction("GetEventLogsByDate", fromDateParameter, toDateParameter, equipmentIdParameter);
        }

        /// <summary>
        /// Takes a manufacturer ID, one level of the Device, Model, Make and Manufacturer joins
        /// that the GetDeviceByDeviceID procedure body below uses.
        /// </summary>
        public virtual System.Data.Entity.Core.Objects.ObjectResult<GetMakeByManufacturerID_Result> GetMakeByManufacturerID(Nullable<int> manufacturerID)
        {
            var manufacturerIDParameter = manufacturerID.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("ManufacturerID", manufacturerID) :
                new System.Data.Entity.Core.Objects.ObjectParameter("ManufacturerID", typeof(int));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetMakeByManufacturerID_Result>("GetMakeByManufacturerID", manufacturerIDParameter);
        }

        /// <summary>
        /// Takes a device type ID; the same ID can also be passed as the last argument of
        /// GetDeviceByModelID.
        /// </summary>
        public virtual System.Data.Entity.Core.Objects.ObjectResult<GetManufacturerByDeviceType_Result> GetManufacturerByDeviceType(Nullable<int> deviceTypeID)
        {
            var deviceTypeIDParameter = deviceTypeID.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("DeviceTypeID", deviceTypeID) :
                new System.Data.Entity.Core.Objects.ObjectParameter("DeviceTypeID", typeof(int));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetManufacturerByDeviceType_Result>("GetManufacturerByDeviceType", deviceTypeIDParameter);
        }

        /// <summary>
        /// Takes a make ID, the level between Make and Model in those joins.
        /// </summary>
        public virtual System.Data.Entity.Core.Objects.ObjectResult<GetModelByMakeID_Result> GetModelByMakeID(Nullable<int> makeID)
        {
            var makeIDParameter = makeID.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("MakeID", makeID) :
                new System.Data.Entity.Core.Objects.ObjectParameter("MakeID", typeof(int));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetModelByMakeID_Result>("GetModelByMakeID", makeIDParameter);
        }

        public virtual System.Data.Entity.Core.Objects.ObjectResult<GetAllScanPoints_Result> GetAllScanPoints()
        {
            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetAllScanPoints_Result>("GetAllScanPoints");
        }

        /// <summary>
        /// The upgrade steps from 0.0 through 1.11 each rewrite the SELECT list of this procedure,
        /// so the columns it returns depend on which steps the database has passed.
        /// </summary>
        public virtual System.Data.Entity.Core.Objects.ObjectResult<GetDeviceByDeviceID_Result> GetDeviceByDeviceID(Nullable<int> deviceID)
        {
            var deviceIDParameter = deviceID.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("DeviceID", deviceID) :
                new System.Data.Entity.Core.Objects.ObjectParameter("DeviceID", typeof(int));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetDeviceByDeviceID_Result>("GetDeviceByDeviceID", deviceIDParameter);
        }

        public virtual System.Data.Entity.Core.Objects.ObjectResult<GetDeviceByGroupID_Result> GetDeviceByGroupID(Nullable<int> groupID)
        {
            var groupIDParameter = groupID.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("GroupID", groupID) :
                new System.Data.Entity.Core.Objects.ObjectParameter("GroupID", typeof(int));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetDeviceByGroupID_Result>("GetDeviceByGroupID", groupIDParameter);
        }

        /// <summary>
        /// The procedure returns one column, which is mapped straight to strings, with no result
        /// type.
        /// </summary>
        public virtual System.Data.Entity.Core.Objects.ObjectResult<string> GetGroupNames()
        {
            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("GetGroupNames");
        }

        /// <summary>
        /// Returns the rows of the GetMinAndMaxLogDates procedure as GetMinAndMaxLogDates_Result
        /// objects.
        /// </summary>
        public virtual System.Data.Entity.Core.Objects.ObjectResult<GetMinAndMaxLogDates_Result> GetMinAndMaxLogDates()
        {
            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetMinAndMaxLogDates_Result>("GetMinAndMaxLogDates");
        }

        public virtual System.Data.Entity.Core.Objects.ObjectResult<GetParentGroups_Result> GetParentGroups()
        {
            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetParentGroups_Result>("GetParentGroups");
        }

        /// <summary>
        /// Unlike GetEventLogsByDate, this returns typed rows. It also adds a groupName filter,
        /// which is sent as NULL when the argument is null.
        /// </summary>
        public virtual System.Data.Entity.Core.Objects.ObjectResult<GetProductionLogsByDate_Result> GetProductionLogsByDate(Nullable<System.DateTime> fromDate, Nullable<System.DateTime> toDate, string equipmentId, string groupName)
        {
            var fromDateParameter = fromDate.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("fromDate", fromDate) :
                new System.Data.Entity.Core.Objects.ObjectParameter("fromDate", typeof(System.DateTime));

            var toDateParameter = toDate.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("toDate", toDate) :
                new System.Data.Entity.Core.Objects.ObjectParameter("toDate", typeof(System.DateTime));

            var equipmentIdParameter = equipmentId != null ?
                new System.Data.Entity.Core.Objects.ObjectParameter("equipmentId", equipmentId) :
                new System.Data.Entity.Core.Objects.ObjectParameter("equipmentId", typeof(string));

            var groupNameParameter = groupName != null ?
                new System.Data.Entity.Core.Objects.ObjectParameter("groupName", groupName) :
                new System.Data.Entity.Core.Objects.ObjectParameter("groupName", typeof(string));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetProductionLogsByDate_Result>("GetProductionLogsByDate", fromDateParameter, toDateParameter, equipmentIdParameter, groupNameParameter);
        }

        /// <summary>
        /// Uses the same GroupId parameter shape as GetDevicesByGroupID but returns
        /// GetSubGroupsByGroupID_Result rows.
        /// </summary>
        public virtual System.Data.Entity.Core.Objects.ObjectResult<GetSubGroupsByGroupID_Result> GetSubGroupsByGroupID(Nullable<int> groupId)
        {
            var groupIdParameter = groupId.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("GroupId", groupId) :
                new System.Data.Entity.Core.Objects.ObjectParameter("GroupId", typeof(int));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetSubGroupsByGroupID_Result>("GetSubGroupsByGroupID", groupIdParameter);
        }

        /// <summary>
        /// All seven values are passed through as given, with nulls sent as typed NULLs. Any paging
        /// by p_displayStart and p_displayLength, and any use of p_recordCount, happens inside the
        /// procedure.
        /// </summary>
        public virtual System.Data.Entity.Core.Objects.ObjectResult<USP_GetDiagnosticList_Result> USP_GetDiagnosticList(Nullable<System.DateTime> p_fromDate, Nullable<System.DateTime> p_toDate, string p_level, string p_source, Nullable<int> p_displayLength, Nullable<int> p_displayStart, Nullable<int> p_recordCount)
        {
            var p_fromDateParameter = p_fromDate.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("p_fromDate", p_fromDate) :
                new System.Data.Entity.Core.Objects.ObjectParameter("p_fromDate", typeof(System.DateTime));

            var p_toDateParameter = p_toDate.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("p_toDate", p_toDate) :
                new System.Data.Entity.Core.Objects.ObjectParameter("p_toDate", typeof(System.DateTime));

            var p_levelParameter = p_level != null ?
                new System.Data.Entity.Core.Objects.ObjectParameter("p_level", p_level) :
                new System.Data.Entity.Core.Objects.ObjectParameter("p_level", typeof(string));

            var p_sourceParameter = p_source != null ?
                new System.Data.Entity.Core.Objects.ObjectParameter("p_source", p_source) :
                new System.Data.Entity.Core.Objects.ObjectParameter("p_source", typeof(string));

            var p_displayLengthParameter = p_displayLength.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("p_displayLength", p_displayLength) :
                new System.Data.Entity.Core.Objects.ObjectParameter("p_displayLength", typeof(int));

            var p_displayStartParameter = p_displayStart.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("p_displayStart", p_displayStart) :
                new System.Data.Entity.Core.Objects.ObjectParameter("p_displayStart", typeof(int));

            var p_recordCountParameter = p_recordCount.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("p_recordCount", p_recordCount) :
                new System.Data.Entity.Core.Objects.ObjectParameter("p_recordCount", typeof(int));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<USP_GetDiagnosticList_Result>("USP_GetDiagnosticList", p_fromDateParameter, p_toDateParameter, p_levelParameter, p_sourceParameter, p_displayLengthParameter, p_displayStartParameter, p_recordCountParameter);
        }

        /// <summary>
        /// Only the count that ExecuteFunction reports comes back. A null p_IsSearched is sent as a
        /// typed bool NULL.
        /// </summary>
        public virtual int USP_GetJobCode(string p_JobCode, Nullable<int> p_JobCodeLevel, Nullable<bool> p_IsSearched, string p_SearchText)
        {
            var p_JobCodeParameter = p_JobCode != null ?
                new System.Data.Entity.Core.Objects.ObjectParameter("p_JobCode", p_JobCode) :
                new System.Data.Entity.Core.Objects.ObjectParameter("p_JobCode", typeof(string));

            var p_JobCodeLevelParameter = p_JobCodeLevel.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("p_JobCodeLevel", p_JobCodeLevel) :
                new System.Data.Entity.Core.Objects.ObjectParameter("p_JobCodeLevel", typeof(int));

            var p_IsSearchedParameter = p_IsSearched.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("p_IsSearched", p_IsSearched) :
                new System.Data.Entity.Core.Objects.ObjectParameter("p_IsSearched", typeof(bool));

            var p_SearchTextParameter = p_SearchText != null ?
                new System.Data.Entity.Core.Objects.ObjectParameter("p_SearchText", p_SearchText) :
                new System.Data.Entity.Core.Objects.ObjectParameter("p_SearchText", typeof(string));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction("USP_GetJobCode", p_JobCodeParameter, p_JobCodeLevelParameter, p_IsSearchedParameter, p_SearchTextParameter);
        }

        /// <summary>
        /// Same shape as USP_GetJobCode with only the search text, and it likewise returns only a
        /// count.
        /// </summary>
        public virtual int USP_GetJobCode_Search(string p_SearchText)
        {
            var p_SearchTextParameter = p_SearchText != null ?
                new System.Data.Entity.Core.Objects.ObjectParameter("p_SearchText", p_SearchText) :
                new System.Data.Entity.Core.Objects.ObjectParameter("p_SearchText", typeof(string));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction("USP_GetJobCode_Search", p_SearchTextParameter);
        }

        /// <summary>
        /// The single result column is mapped straight to strings.
        /// </summary>
        public virtual System.Data.Entity.Core.Objects.ObjectResult<string> USP_GetLevel()
        {
            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("USP_GetLevel");
        }

        public virtual System.Data.Entity.Core.Objects.ObjectResult<USP_GetMinAndMaxDiagnosticDates_Result> USP_GetMinAndMaxDiagnosticDates()
        {
            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<USP_GetMinAndMaxDiagnosticDates_Result>("USP_GetMinAndMaxDiagnosticDates");
        }

        /// <summary>
        /// Returns the rows of the USP_GetRootGroups procedure as USP_GetRootGroups_Result objects.
        /// </summary>
        public virtual System.Data.Entity.Core.Objects.ObjectResult<USP_GetRootGroups_Result> USP_GetRootGroups()
        {
            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<USP_GetRootGroups_Result>("USP_GetRootGroups");
        }

        public virtual System.Data.Entity.Core.Objects.ObjectResult<string> USP_GetSource()
        {
            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("USP_GetSource");
        }

        /// <summary>
        /// The procedure created by Upgrade_1_12_to_1_13 inserts one row with no duplicate check,
        /// so two calls with the same pair store two rows.
        /// </summary>
        public virtual int AddUserToGroupRestriction(Nullable<int> gId, string user)
        {
            var gIdParameter = gId.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("GId", gId) :
                new System.Data.Entity.Core.Objects.ObjectParameter("GId", typeof(int));

            var userParameter = user != null ?
                new System.Data.Entity.Core.Objects.ObjectParameter("User", user) :
                new System.Data.Entity.Core.Objects.ObjectParameter("User", typeof(string));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction("AddUserToGroupRestriction", gIdParameter, userParameter);
        }

        /// <summary>
        /// The procedure deletes every GroupUserRestriction row whose GroupId matches. A NULL
        /// groupId matches none, because equality with NULL is never true in SQL.
        /// </summary>
        public virtual int DeleteAllInGroupRestrictionByGroupId(Nullable<int> groupId)
        {
            var groupIdParameter = groupId.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("GroupId", groupId) :
                new System.Data.Entity.Core.Objects.ObjectParameter("GroupId", typeof(int));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction("DeleteAllInGroupRestrictionByGroupId", groupIdParameter);
        }

        /// <summary>
        /// Deletes every restriction row for the given user name across all groups.
        /// </summary>
        public virtual int DeleteAllInGroupRestrictionByUserName(string user)
        {
            var userParameter = user != null ?
                new System.Data.Entity.Core.Objects.ObjectParameter("User", user) :
                new System.Data.Entity.Core.Objects.ObjectParameter("User", typeof(string));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction("DeleteAllInGroupRestrictionByUserName", userParameter);
        }

        /// <summary>
        /// Returns the UserId of each row for the group, one string per row.
        /// </summary>
        public virtual System.Data.Entity.Core.Objects.ObjectResult<string> GetUsersByGroupId(Nullable<int> groupId)
        {
            var groupIdParameter = groupId.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("GroupId", groupId) :
                new System.Data.Entity.Core.Objects.ObjectParameter("GroupId", typeof(int));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("GetUsersByGroupId", groupIdParameter);
        }

        /// <summary>
        /// The procedure selects GroupId once for each matching row. An empty result means no row
        /// matches the pair, and a stored duplicate yields the ID twice.
        /// </summary>
        public virtual System.Data.Entity.Core.Objects.ObjectResult<Nullable<int>> IsUserInGroupRestriction(Nullable<int> gId, string user)
        {
            var gIdParameter = gId.HasValue ?
                new System.Data.Entity.Core.Objects.ObjectParameter("GId", gId) :
                new System.Data.Entity.Core.Objects.ObjectParameter("GId", typeof(int));

            var userParameter = user != null ?
                new System.Data.Entity.Core.Objects.ObjectParameter("User", user) :
                new System.Data.Entity.Core.Objects.ObjectParameter("User", typeof(string));

            return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Nullable<int>>("IsUserInGroupRestriction", gIdParameter, userParameter);
        }

        /// <summary>
        /// Runs a SQL script by splitting it on the lines that hold only "GO" and executing each
        /// piece as its own command. The pieces are not run in one transaction, so a failing piece
        /// is logged and the remaining pieces still run. Nothing is reported to the caller. A
        /// missing file makes File.ReadAllText throw before any statement runs.
        /// </summary>
        public void UpdateDatabaseFromFile(string path = "ClarinetSQLDBUpdate.sql")
        {
            // Only zero-length pieces are dropped. A piece that holds only whitespace or line
            // breaks is still sent to the server. "GO" inside a word or a line does not split.
            var statements = System.Text.RegularExpressions.Regex.Split(System.IO.File.ReadAllText(path), @"^[ \t]*GO[ \t]*\r?$",
                System.Text.RegularExpressions.RegexOptions.Multiline).Where(s => s.Length > 0);
            // Pieces run in the order they appear in the file, so a piece that depends on an
            // earlier one works only if that earlier piece succeeded.
            foreach (var statement in statements)
            {
                // The whole piece is logged at Debug before it runs. An Error entry can be tied to
                // its statement only when Debug logging is on.
                log.Debug("Executing sql statement:{0}{1}", System.Environment.NewLine, statement);
                try
                {
                    // Each piece is its own command, so a failing piece leaves the pieces before
                    // it applied.
                    Database.ExecuteSqlCommand(statement);
                }
                catch (System.Exception ex)
                {
                    // Only the exception message is kept, and the loop moves on to the next piece.
                    log.Error("Failed executing SQL: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Each if is tested after the step before it has read the version again, so one call can
        /// climb several steps. Example: at 1.8 it runs the 1.9 step, reads 1.9, runs the 1.11
        /// step, and goes on to 1.13. A step that fails writes no version row, so the read returns
        /// the same value, no later if matches, and the next call tries that step again. A version
        /// that matches no if, such as 1.13, leaves the database untouched.
        /// </summary>
        public void EnsureLatestVersion()
        {
            log.Info("RalsanoClarinetEntities:EnsureLatestVersion()");
            // Returns 0.0 when the Version table has no rows or does not exist yet: either case
            // starts the chain from the first step. Any other read error matches no step.
            double dbVersion = GetDatabaseVersion();
            if (dbVersion == 0.0)
            {
                // This step creates the Version table, so it has to run before any WriteVersion
                // can store a row.
                Upgrade_0_0_to_1_4();
                dbVersion = GetDatabaseVersion();
            }
            // Exact double equality holds here because each value was written from the same
            // literal into a float column and read back as a double.
            if (dbVersion == 1.4)
            {
                Upgrade_1_4_to_1_8();
                dbVersion = GetDatabaseVersion();
            }
            if (dbVersion == 1.8)
            {
                Upgrade_1_8_to_1_9();
                dbVersion = GetDatabaseVersion();
            }

            if (dbVersion == 1.9)
            {
                Upgrade_1_9_to_1_11();
                dbVersion = GetDatabaseVersion();
            }

            if (dbVersion == 1.11)
            {
                Upgrade_1_11_to_1_12();
                dbVersion = GetDatabaseVersion();
            }
            if (dbVersion == 1.12)
            {
                Upgrade_1_12_to_1_13();
                dbVersion = GetDatabaseVersion();
            }
        }

        /// <summary>
        /// Its IDENTITY Id rises with each insert, and GetDatabaseVersion orders by that Id. If the
        /// table already exists, the CREATE fails with only a warning and the step goes on. That
        /// covers a table that exists but is still empty.
        /// </summary>
        private void CreateVersionTable()
        {
            log.Info("CreateVersionTable");
            try
            {
                string sql = @"
                    CREATE TABLE [dbo].[Version](
	                    [Id] [int] IDENTITY(1,1) NOT NULL,
	                    [Version] [float] NOT NULL,
	                    [DataAccessVersion] [nvarchar](50) NOT NULL,
	                    [DateApplied] [datetime] NOT NULL,
                     CONSTRAINT [PK_dbo.Version] PRIMARY KEY CLUSTERED 
                    (
	                    [Id] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                    ) ON [PRIMARY]
                ";
                Database.ExecuteSqlCommand(sql);
            }
            catch (System.Exception ex)
            {
                log.Warn("Error while creating version table: {0}",ex.Message);
            }
        }

        private void Upgrade_0_0_to_1_4()
        {
            log.Info("Upgrade_0_0_to_1_4");
            // The result is not checked here. A table that could not be created shows up later as
            // a warning from WriteVersion, and the version then stays 0.0.
            CreateVersionTable();

            // add new columns
            try
            {
                // The COL_LENGTH guard skips the ALTER when the column is already there, so a
                // rerun after a partial failure passes this point. NOT NULL DEFAULT(0) gives
                // existing Device rows the value 0.
                Database.ExecuteSqlCommand(@"IF COL_LENGTH('dbo.Device','ReversePrint') IS NULL 
BEGIN
	ALTER TABLE [dbo].[Device] ADD [ReversePrint] [bit] NOT NULL DEFAULT(0)
END"
                );

                // Guarded the same way as ReversePrint. Running both statements is safe on a
                // database that has either column, neither, or both.
                Database.ExecuteSqlCommand(@"IF COL_LENGTH('dbo.Device','InversePrint') IS NULL 
BEGIN
	ALTER TABLE [dbo].[Device] ADD [InversePrint] [bit] NOT NULL DEFAULT(0)
END"
                );
                
                // The columns are added first because the procedure body names ReversePrint and
                // InversePrint and would be rejected without them. ALTER PROCEDURE also needs the
                // procedure to exist already. If it does not, the step ends without a version row.
                Database.ExecuteSqlCommand(@"
ALTER PROCEDURE [dbo].[GetDeviceByDeviceID] 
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
			  d.ReversePrint,
			  d.InversePrint,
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
"
                );
            }
            catch (System.Exception ex)
            {
                // Statements that already ran stay applied. Returning skips WriteVersion, so the
                // database still reads 0.0 and the whole step runs again on the next call.
                log.Error("Couldn't update device table and stored procedure: {0}", ex.Message);
                return;
            }
            // Written only after every statement succeeded. This row is what moves
            // EnsureLatestVersion on to the 1.4 step.
            WriteVersion(1.4);
        }

        private void Upgrade_1_4_to_1_8()
        {
            log.Info("Upgrade_1_4_to_1_8");
            try
            {
                // The same guarded pattern: OverridePrinterSettings is added as a bit, with 0 for
                // existing rows.
                Database.ExecuteSqlCommand(@"IF COL_LENGTH('dbo.Device','OverridePrinterSettings') IS NULL 
BEGIN
	ALTER TABLE [dbo].[Device] ADD [OverridePrinterSettings] [bit] NOT NULL DEFAULT(0)
END"
                );

                // The whole SELECT list is restated, keeping the 1.4 columns and adding
                // OverridePrinterSettings. Later steps repeat the list with their own additions,
                // so a new step must start from the latest list, or it drops columns added since.
                Database.ExecuteSqlCommand(@"
ALTER PROCEDURE [dbo].[GetDeviceByDeviceID] 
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
			  d.OverridePrinterSettings,
              d.ReversePrint,
			  d.InversePrint,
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
"
                );
            }
            catch (System.Exception ex)
            {
                log.Error("Couldn't update device table and stored procedure: {0}", ex.Message);
                return;
            }
            // Moves the chain to the 1.8 test. No step writes 1.5 through 1.7.
            WriteVersion(1.8);
        }

        private void Upgrade_1_8_to_1_9()
        {
            log.Info("Upgrade_1_8_to_1_9");
            try
            {
                // Existing rows get -1 for PrintQty, not 0 as in the earlier bit columns.
                Database.ExecuteSqlCommand(@"IF COL_LENGTH('dbo.Device','PrintQty') IS NULL 
BEGIN
	ALTER TABLE [dbo].[Device] ADD [PrintQty] [int] NOT NULL DEFAULT(-1)
END"
                );

                // The 1.8 list plus PrintQty, placed after TemplateRefField.
                Database.ExecuteSqlCommand(@"
ALTER PROCEDURE [dbo].[GetDeviceByDeviceID] 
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
			  d.OverridePrinterSettings,
              d.ReversePrint,
			  d.InversePrint,
              d.TemplateLocation, 
              d.TemplateRefField, 
              d.PrintQty,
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
"
                );
            }
            catch (System.Exception ex)
            {
                // The log message, the early return and the version that stays at 1.8 work the
                // same way as in the earlier steps.
                log.Error("Couldn't update device table and stored procedure: {0}", ex.Message);
                return;
            }
            WriteVersion(1.9);
        }

        private void Upgrade_1_9_to_1_11()
        {
            log.Info("Upgrade_1_9_to_1_11");
            try
            {
                // FixedPrintQty is nullable, and no WITH VALUES is given. SQL Server therefore
                // sets existing rows to NULL and applies the 0 default only to new rows that omit
                // the column.
                Database.ExecuteSqlCommand(@"IF COL_LENGTH('dbo.Device','FixedPrintQty') IS NULL 
BEGIN
	ALTER TABLE [dbo].[Device] ADD [FixedPrintQty] [int] NULL DEFAULT(0)
END"
                );

                // The 1.9 list plus FixedPrintQty, placed after PrintQty.
                Database.ExecuteSqlCommand(@"
ALTER PROCEDURE [dbo].[GetDeviceByDeviceID] 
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
			  d.OverridePrinterSettings,
              d.ReversePrint,
			  d.InversePrint,
              d.TemplateLocation, 
              d.TemplateRefField, 
              d.PrintQty,
              d.FixedPrintQty,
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
"
                );
            }
            catch (System.Exception ex)
            {
                log.Error("Couldn't update device table and stored procedure 1_11: {0} ", ex.Message);
                return;
            }
            // The chain goes from 1.9 straight to 1.11, and the next if in EnsureLatestVersion
            // tests for 1.11.
            WriteVersion(1.11);
        }

        private void Upgrade_1_11_to_1_12()
        {
            log.Info("Upgrade_1_11_to_1_12");
            try
            {
                // This drops the table together with any rows in it, so restrictions stored before
                // this step are lost. A missing table makes the drop fail, which is logged, and
                // the step continues. This also lets a retry after a partial create start again
                // from no table.
                Database.ExecuteSqlCommand(@"BEGIN 
                                                            DROP TABLE [dbo].[GroupUserRestriction]
                                                            END "
                ); 
            }
            catch (System.Exception ex)
            {
                log.Error("Group user restriction table did not exist in 1_12:  {0}", ex.Message);
            }


            try
            {
                // The columns are id, GroupId and UserId, in that order. The procedure behind
                // AddUserToGroupRestriction inserts two values with no column list and relies on
                // this order after the identity column.
                Database.ExecuteSqlCommand(@"BEGIN 
                                                            CREATE TABLE [dbo].[GroupUserRestriction](
                                                                [id] [int] NOT NULL IDENTITY PRIMARY KEY,
	                                                            [GroupId] [int] NOT NULL,
	                                                            [UserId] [nvarchar](256) NOT NULL,                                     
                                                                                                        ) 
                                                            END "
                );

                // WITH CHECK validates existing rows against Group.Id; the table is new, so it has
                // none. Each GroupId inserted later must match a Group row.
                Database.ExecuteSqlCommand(@"BEGIN 
                                                            ALTER TABLE [dbo].[GroupUserRestriction]  WITH CHECK ADD  CONSTRAINT [FK_GroupUserRestriction_Group] FOREIGN KEY([GroupId])
                                                            REFERENCES [dbo].[Group] ([Id])
                                                            END "
                );

                // Enables the foreign key for later inserts and updates. A failure in any of these
                // three statements ends the step before the version is written.
                Database.ExecuteSqlCommand(@" BEGIN ALTER TABLE [dbo].[GroupUserRestriction] CHECK CONSTRAINT [FK_GroupUserRestriction_Group]  END "
                );

            }
            catch (System.Exception ex)
            {
                log.Error("Couldn't create group user restriction table 1_12:  {0}", ex.Message);
                return;
            }
            // CurrentVersion is 1.12 here. If the read below returns any other value, for example
            // after the first insert only logged a warning, a second row is written.
            WriteVersion(CurrentVersion);

            // make sure the version got written
            if (GetDatabaseVersion() != CurrentVersion)
            {
                WriteVersion(CurrentVersion);
            }
        }

        /// <summary>
        /// Creates the procedures that the group-restriction wrappers call. CREATE PROCEDURE fails
        /// when the name already exists. If some procedures were created and a later one failed, a
        /// retry stops at the first one that now exists and writes no version row.
        /// </summary>
        private void Upgrade_1_12_to_1_13()
        {
            log.Info("Upgrade_1_12_to_1_13");
            try
            {
                // Values go in by position into the columns after the identity column: GroupId,
                // then UserId.
                Database.ExecuteSqlCommand(@"  CREATE PROCEDURE [dbo].[AddUserToGroupRestriction] (@GId INTEGER, @User nvarchar(256))  AS BEGIN SET NOCOUNT ON; INSERT INTO GroupUserRestriction  VALUES  (@GId, @User)  END  "
);

                Database.ExecuteSqlCommand(@"  CREATE PROCEDURE [dbo].[DeleteAllInGroupRestrictionByUserName] @User nvarchar(256) AS BEGIN SET NOCOUNT ON; DELETE FROM GroupUserRestriction  WHERE UserID = @User  END  "
);

                Database.ExecuteSqlCommand(@"  CREATE PROCEDURE [dbo].[DeleteAllInGroupRestrictionByGroupId] @GroupId INT AS BEGIN SET NOCOUNT ON; DELETE FROM GroupUserRestriction  WHERE GroupID = @GroupId  END  "
);

                // Returns GroupId for each row that matches both the group and the user.
                // IsUserInGroupRestriction reads these values as nullable ints.
                Database.ExecuteSqlCommand(@"  CREATE PROCEDURE [dbo].[IsUserInGroupRestriction] @GId INT, @User nvarchar(256) AS BEGIN SET NOCOUNT ON; SELECT GroupId FROM GroupUserRestriction  WHERE  GroupID = @GId AND UserId = @User  END  "
);

                Database.ExecuteSqlCommand(@"CREATE PROCEDURE [dbo].[GetUsersByGroupId] 
                    @GroupId int
                    AS 
                    BEGIN 
                        SET NOCOUNT ON; 
                        SELECT UserId 
                        FROM GroupUserRestriction  
                        WHERE GroupID = @GroupId  
                    END"
);
            }
            catch (System.Exception ex)
            {
                log.Error("Couldn't create  stored procedures 1_13:  {0}", ex.Message);
                return;
            }
            // 1.13 is the last value the chain tests for. After this row no if in
            // EnsureLatestVersion matches, so later calls do nothing.
            WriteVersion(1.13);
        }

        /// <summary>
        /// Appends a row rather than updating one, so the table keeps every applied step, and
        /// GetDatabaseVersion takes the newest by Id. A failed insert only logs a warning, and the
        /// caller cannot tell it failed.
        /// </summary>
        private void WriteVersion(double version)
        {
            log.Info("WriteVersion: {0}", version);
            try
            {
                // ExecuteSqlCommand turns the {0}, {1} and {2} placeholders into command
                // parameters, not text formatting. DataAccessVersion gets this assembly's version
                // string, and DateApplied gets the local time.
                Database.ExecuteSqlCommand(@"
                    INSERT INTO [dbo].[Version]
                       ([Version]
                       ,[DataAccessVersion]
                       ,[DateApplied])
                         VALUES
                               ({0}, {1}, {2})",
                    version,
                    System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                    System.DateTime.Now
                );
            }
            catch (System.Exception ex)
            {
                log.Warn("Error while writing version number: {0}", ex.Message);
            }
        }
        /// <summary>
        /// Returns the Version from the newest row, that is the row with the highest Id, not the
        /// largest version number. It returns 0.0 when the table is empty or missing (SQL Server
        /// error 208), and NaN, which no upgrade step matches, when it cannot be read otherwise.
        /// </summary>
        private double GetDatabaseVersion()
        {
            // This default survives both an empty result and error 208, so either case sends
            // EnsureLatestVersion to the first step.
            double version = 0.0;
            try
            {
                // SqlQuery maps the single Version column to double. ToList runs the query, so a
                // missing table or connection error is raised inside the try.
                var query = Database.SqlQuery<double>(@"select Version from dbo.Version order by Id Desc");
                var results = query.ToList();
                // Only the first row is used, which is the one with the highest Id.
                if (results.Count > 0)
                    version = results[0];
            }
            catch (System.Exception ex)
            {
                log.Warn("Can't get database version: {0}", ex.Message);
                // GetBaseException unwraps any wrapping exceptions to reach the SqlException and
                // its error number. Any other exception type leaves sqlException null and gives
                // NaN.
                var sqlException = ex.GetBaseException() as System.Data.SqlClient.SqlException;
                if (sqlException == null || sqlException.Number != 208)
                {
                    version = double.NaN;
                }
            }
            log.Info("Database version is {0}", version);
            return version;
        }
    }
}
#pragma warning restore 1591
