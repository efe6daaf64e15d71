/*
 * Tests customer job lookups, ini-file items such as shift codes and data source keys, equipment
 * group updates and small entity helpers against SQLite databases reached over ODBC. xUnit builds
 * a new instance for every test, so the constructor runs before each one. It overwrites the shared
 * ini file with the copy beside the test assembly and resets three settings, which gives every
 * test the same starting state. JobsDatabase creates its database once per run and is shared by
 * all tests. Its three rows are the fixtures that the assertions trace.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using IniParser;
using IniParser.Model;
using IniParser.Model.Configuration;
using IniParser.Parser;
using Ralsano.Clarinet.DataAccess;
using Xunit;

namespace Backend.Tests
{
    public class CustomerDataTests
    {
        /// <summary>
        /// Every test reads and writes this one fixed path under the machine-wide application data
        /// folder, so tests in this class share the file; the constructor restores it before each
        /// test.
        /// </summary>
        static readonly string IniFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Claricom", "Claricom.ini");

        public CustomerDataTests()
        {
            // The test stops here, before any file work, if TestDatabase.Directory is null.
            Assert.NotNull(TestDatabase.Directory);
            Directory.CreateDirectory(Path.GetDirectoryName(IniFile));
            // Overwriting replaces a file that an earlier test changed or deleted, for example
            // MissingIniFileGivesNoShiftCodes.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Claricom.ini"), IniFile, true);
            // Reading JobsDatabase here also creates jobs.db the first time. Group restriction off
            // and an empty alternate connection are the baseline that later tests assume.
            SetSettings("CustomerDatabase", JobsDatabase, "EnableGroupRestriction", false, "AltConnectionString", "");
        }

        /// <summary>
        /// Names and values alternate and are paired up by DataAccessTests.SettingValues. An odd
        /// count or a null value throws there.
        /// </summary>
        static void SetSettings(params object[] nameValues)
        {
            new EntitiesSettingsProvider().SetPropertyValues(null, DataAccessTests.SettingValues(nameValues));
        }

        /// <summary>
        /// All statements run in order as non-queries on one open connection. The first failure
        /// stops the rest, and the using block still closes the connection.
        /// </summary>
        internal static void Execute(string connectionString, params string[] statements)
        {
            using (var connection = new OdbcConnection(connectionString))
            {
                connection.Open();
                foreach (string sql in statements)
                {
                    using (var command = new OdbcCommand(sql, connection)) command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Null until the first read of JobsDatabase, which fills it and builds the tables.
        /// </summary>
        static string jobsDatabase;

        /// <summary>
        /// The customer job database: an ODBC data source with the Jobs table the default settings name.
        /// </summary>
        static string JobsDatabase
        {
            get
            {
                // The statements run only on the first read, because a second CREATE TABLE Jobs on
                // the same file would fail.
                if (jobsDatabase == null)
                {
                    jobsDatabase = "Driver=SQLite3;Database=" + Path.Combine(TestDatabase.Directory, "jobs.db");
                    // The doubled quote in 'O''Brien' stores a single apostrophe, which lets later
                    // lookups check quoting of values. The 'label1' row has no extension and the
                    // 'label2.CIFF' row has an upper-case one.
                    Execute(jobsDatabase,
                        "CREATE TABLE Jobs (UniqueJobCode TEXT, CiffReference TEXT, JobCode1 TEXT, Description TEXT)",
                        "INSERT INTO Jobs VALUES ('U1', 'label1', 'A', 'first')",
                        "INSERT INTO Jobs VALUES ('U2', 'label2.CIFF', 'B', 'second')",
                        "INSERT INTO Jobs VALUES ('O''Brien', 'quote', 'A', 'third')");
                }
                return jobsDatabase;
            }
        }

        [SQLiteFact]
        public void CustomerDataFromAConnectionStringReadsTheJobs()
        {
            var data = new CustomerData(JobsDatabase, false);
            string message;
            Assert.True(data.TestConnection(out message));
            Assert.Null(message);
            Assert.False(data.IsClaricomDatabase());

            // A failed query leaves the working back-end in use.
            Assert.Null(data.GetUniqueEntries("Jobs", "NoSuchColumn"));
            // A missing table gives null, the same as a missing column above.
            Assert.Null(data.GetColumns("NoSuchTable"));
            Assert.Equal(new[] { "UniqueJobCode", "CiffReference", "JobCode1", "Description" }, data.GetColumns("Jobs"));
            // Sorting makes the check independent of row order. The two 'A' rows collapse into one
            // distinct entry.
            Assert.Equal(new[] { "A", "B" }, data.GetUniqueEntries("Jobs", "JobCode1").OrderBy(e => e));
            // The third argument is an SQL condition: only the 'first' row matches it, so only 'A'
            // is returned.
            Assert.Equal(new[] { "A" }, data.GetUniqueEntries("Jobs", "JobCode1", "Description = 'first'"));
            Assert.Equal(3, data.ExecuteRead("SELECT * FROM Jobs").Count());
            // The two 'A' rows come back in insertion order. The apostrophe value shows that the
            // looked-up value reaches the results intact.
            Assert.Equal(new[] { "U1", "O'Brien" }, data.GetJobInfo("JobCode1", "A").Select(r => r["UniqueJobCode"]));
        }

        [SQLiteFact]
        public void CustomerDataFromTheSettingsFindsAJobWithAndWithoutAGroupCondition()
        {
            // Only the named setting changes; CustomerDatabase keeps the value the constructor
            // set.
            SetSettings("EnableGroupRestriction", true);
            var data = new CustomerData();
            // The parameterless constructor takes its connection string from the CustomerDatabase
            // setting.
            Assert.Equal(JobsDatabase, data.ConnectionString);
            Assert.True(data.GroupRestrictionsEnabled());

            // An empty condition means no group filter is applied.
            Assert.Equal("first", data.GetUniqueJobCodeInfo("U1", "")["Description"]);
            Assert.Equal("third", data.GetUniqueJobCodeInfo("O'Brien", "")["Description"]);
            Assert.Equal("first", data.GetUniqueJobCodeInfo("U1", "JobCode1 = 'A'")["Description"]);
            // U1 has JobCode1 'A', so the condition 'B' filters it out and the result is null.
            Assert.Null(data.GetUniqueJobCodeInfo("U1", "JobCode1 = 'B'"));
        }

        [SQLiteFact]
        public void CiffReferenceGetsItsExtensionOnlyWhenMissing()
        {
            var data = new CustomerData();
            // The constructor turned group restriction off, and this data object reflects that.
            Assert.False(data.GroupRestrictionsEnabled());
            // Worked example: 'label1' gains '.ciff'. 'label2.CIFF' is returned unchanged, so the
            // extension check ignores case. An unknown code gives null.
            Assert.Equal("label1.ciff", data.GetCiffReferenceForUniqueJobCode("Jobs", "CiffReference", "UniqueJobCode", "U1"));
            Assert.Equal("label2.CIFF", data.GetCiffReferenceForUniqueJobCode("Jobs", "CiffReference", "UniqueJobCode", "U2"));
            Assert.Equal("quote.ciff", data.GetCiffReferenceForUniqueJobCode("Jobs", "CiffReference", "UniqueJobCode", "O'Brien"));
            Assert.Null(data.GetCiffReferenceForUniqueJobCode("Jobs", "CiffReference", "UniqueJobCode", "none"));
        }

        [SQLiteFact]
        public void TestConnectionFailsWithAMessageOnAWrongDatabase()
        {
            // An unknown ODBC driver makes the connection fail.
            var data = new CustomerData("Driver=NoSuchDriver;Database=nowhere", false);
            string message;
            Assert.False(data.TestConnection(out message));
            Assert.False(string.IsNullOrEmpty(message));
        }

        [SQLiteFact]
        public void ShiftCodesAreWrittenAndReadBackInOrder()
        {
            var legacy = new RalsanoLegacyDataItems();
            // The freshly copied ini file holds no shift codes.
            Assert.Empty(legacy.GetShiftCodes());

            legacy.SetShiftCodes(new[] { new ShiftCode("06:00", "A"), new ShiftCode("14:00", "B"), new ShiftCode("22:00", "C") });
            Assert.Equal(new[] { "06:00 A", "14:00 B", "22:00 C" }, legacy.GetShiftCodes().Select(c => c.StartTime + " " + c.Code));

            // A second write replaces the whole list instead of adding to it. The activeshifts key
            // then holds the new count, 1.
            legacy.SetShiftCodes(new[] { new ShiftCode("07:00", "D") });
            Assert.Equal(new[] { "07:00 D" }, legacy.GetShiftCodes().Select(c => c.StartTime + " " + c.Code));
            Assert.Equal("1", Ini()["shiftcodes"]["activeshifts"]);
        }

        [SQLiteFact]
        public void MissingIniFileGivesNoShiftCodes()
        {
            // The next test's constructor copies the file back.
            File.Delete(IniFile);
            Assert.Empty(new RalsanoLegacyDataItems().GetShiftCodes());
        }

        /// <summary>
        /// The file is parsed again on each call, so it always shows what the code under test last
        /// wrote.
        /// </summary>
        static IniData Ini()
        {
            var configuration = new DefaultIniParserConfiguration();
            // With a character that no value contains as the comment marker, a ';' inside a
            // connection string is not cut off as the start of a comment.
            configuration.CommentChar = '˟';
            return new FileIniDataParser(new IniDataParser(configuration)).ReadFile(IniFile);
        }

        [SQLiteFact]
        public void DataSourceInfoIsOverwrittenFromTheSettingsAndTheAlternateConnectionWins()
        {
            // The keys are written from the current settings. With no alternate connection,
            // DataSource is the CustomerDatabase string.
            new RalsanoLegacyDataItems().UpdateDataSourceInfo();
            KeyDataCollection generic = Ini()["Generic"];
            Assert.Equal(JobsDatabase, generic["DataSource"]);
            Assert.Equal("Jobs", generic["DataSourceTable"]);
            Assert.Equal("CiffReference", generic["CiffReference"]);
            Assert.Equal("1", generic["DataSourceUsed"]);

            // When an alternate connection string is set, it replaces CustomerDatabase as
            // DataSource. JobsTable is changed to check the table key as well.
            SetSettings("AltConnectionString", "DSN=Jobs;UID=clarinet", "JobsTable", "Orders");
            try
            {
                new RalsanoLegacyDataItems().UpdateDataSourceInfo();
                generic = Ini()["Generic"];
                Assert.Equal("DSN=Jobs;UID=clarinet", generic["DataSource"]);
                Assert.Equal("Orders", generic["DataSourceTable"]);
            }
            finally
            {
                // The constructor resets only three settings. Without this step, the table name
                // 'Orders' would stay for later tests that expect 'Jobs'.
                SetSettings("JobsTable", "Jobs");
            }
        }

        [SQLiteFact]
        public void DataSourceInfoAtStartupOnlyFillsMissingOrBlankKeys()
        {
            // 'MyJobs' is a non-blank value that must be kept, and the blank UniqueJobCode is a
            // value that must be filled.
            File.AppendAllText(IniFile, "[Generic]\nDataSourceTable=MyJobs\nUniqueJobCode=\n");
            // Traced result: DataSourceTable stays 'MyJobs', the blank key is filled with the
            // default column name, and the missing DataSource and Description keys are added.
            new RalsanoLegacyDataItems().UpdateDataSourceInfoStartup();
            KeyDataCollection generic = Ini()["Generic"];
            Assert.Equal("MyJobs", generic["DataSourceTable"]);
            Assert.Equal("UniqueJobCode", generic["UniqueJobCode"]);
            Assert.Equal(JobsDatabase, generic["DataSource"]);
            Assert.Equal("Description", generic["Description"]);
        }

        [SQLiteFact]
        public void DatavueGroupIsSetOnlyForKnownEquipmentWithADatavueRow()
        {
            // The file is deleted first so that the CREATE TABLE statements run on an empty
            // database on every run.
            string file = "/tmp/backend-tests/datavue.db";
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.Delete(file);
            // Group is bracketed because it is an SQL keyword.
            Execute("Driver=SQLite3;Database=" + file,
                "CREATE TABLE Equipment_Table (Equipment_ID INTEGER, Equipment_Ref TEXT)",
                "CREATE TABLE DatavueEquipment (Equipment_ID INTEGER, [Group] TEXT)",
                "INSERT INTO Equipment_Table VALUES (1, 'EQ1')",
                "INSERT INTO Equipment_Table VALUES (2, 'EQ2')",
                "INSERT INTO DatavueEquipment VALUES (1, 'Packing')");

            var datavue = new Datavue();
            // EQ1 has a DatavueEquipment row, so its group is updated. EQ2 exists only in
            // Equipment_Table and EQ9 in neither table, so both return false. Single() also proves
            // that no row was added.
            Assert.True(datavue.UpdateGroupForEquipment("EQ1", "Palletising"));
            Assert.Equal("Palletising", new DatavueDataSet().DatavueEquipment.Single().Group);
            Assert.False(datavue.UpdateGroupForEquipment("EQ2", "Palletising"));
            Assert.False(datavue.UpdateGroupForEquipment("EQ9", "Palletising"));
        }

        [Fact]
        public void EntityHelpersCompareCommsAndNameErrorsAndEvents()
        {
            // Equality compares the address byte by byte, the port and the array length. Reversed
            // bytes, another port, a fifth byte and a plain string all compare unequal, and equal
            // values give equal hash codes.
            var comm = new Comm(new byte[] { 10, 0, 0, 1 }, 9100);
            Assert.True(comm.Equals(new Comm(new byte[] { 10, 0, 0, 1 }, 9100)));
            Assert.Equal(comm.GetHashCode(), new Comm(new byte[] { 10, 0, 0, 1 }, 9100).GetHashCode());
            Assert.False(comm.Equals(new Comm(new byte[] { 1, 0, 0, 10 }, 9100)));
            Assert.False(comm.Equals(new Comm(new byte[] { 10, 0, 0, 1 }, 9101)));
            Assert.False(comm.Equals(new Comm(new byte[] { 10, 0, 0, 1, 0 }, 9100)));
            Assert.False(comm.Equals("10.0.0.1"));

            // 0x7fffffff keeps 0xffff, which is 65535, in its low 16 bits, and that is the string
            // the test expects.
            Assert.Equal("65535", new Error { ErrorCode = 0x7fffffff }.StringId);

            // The single-argument constructor sets the text, a DataQuality of 1, no event and the
            // current time. The one-minute margin allows for a slow run.
            var log = new EventLog("note");
            Assert.Equal("note", log.AdditionalInfo);
            Assert.Equal(1, log.DataQuality);
            Assert.Null(log.Event);
            Assert.True((DateTime.Now - log.DateTime).TotalMinutes < 1);
        }
    }
}
