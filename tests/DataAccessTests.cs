/*
 * Saves entities through the RalsanoClarinetEntities context and reads them back in a second
 * context, so the values come from the database and not from objects the first context still
 * tracks. The same checks cover the settings provider: SettingValues builds its input from
 * alternating name and value pairs and is shared with CustomerDataTests. The last test finds the
 * context's stored-procedure wrappers by reflection and checks that each one is mapped.
 */
using System;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using Ralsano.Clarinet.DataAccess;
using Xunit;

namespace Backend.Tests
{
    public class DataAccessTests
    {
        public DataAccessTests()
        {
            Assert.NotNull(TestDatabase.Directory);
        }

        /// <summary>
        /// All three objects are new, so adding a device that refers to them inserts the whole
        /// chain as new rows.
        /// </summary>
        static Model NewModel(string manufacturer, string make, string model)
        {
            var man = new Manufacturer { Name = manufacturer };
            var mk = new Make { Name = make, Manufacturer = man };
            return new Model { Name = model, Make = mk };
        }

        [SQLiteFact]
        public void DeviceIsSavedAndReadBackWithItsCommModelGroupAndErrors()
        {
            int id;
            using (var db = new RalsanoClarinetEntities())
            {
                var device = new Device("Line 1", new Group { Name = "Packing" }, NewModel("Acme", "Jet", "J100"), "Coder on line 1", "L1",
                    new Comm(new byte[] { 127, 0, 0, 1 }, 9100), true, false, true, @"C:\ciff", CiffRefenceField.Aux);
                // Two flags are combined to check that both bits survive the round trip.
                device.Status = GeneralStatus.Online | GeneralStatus.Warning;
                device.PrintQty = PrintQuantity.Unlimited;
                device.Errors = new[] { new Error { ErrorCode = 0x20005, ErrorType = ErrorType.Warning, Active = true } };
                db.Devices.Add(device);
                db.SaveChanges();
                // SaveChanges fills in Id, which the second context then uses to find the row.
                id = device.Id;
            }
            using (var db = new RalsanoClarinetEntities())
            {
                // Each Include loads related rows together with the device, so the assertions
                // below do not depend on lazy loading.
                var device = db.Devices.Include(d => d.Model.Make.Manufacturer).Include(d => d.Group).Include(d => d.Comm).Include(d => d.Errors)
                    .Single(d => d.Id == id);
                Assert.Equal("Line 1", device.Name);
                Assert.Equal(new byte[] { 127, 0, 0, 1 }, device.Comm.IPAddress);
                Assert.Equal(9100, device.Comm.PortNumber);
                Assert.Equal("J100", device.Model.Name);
                Assert.Equal("Jet", device.Model.Make.Name);
                Assert.Equal("Acme", device.Model.Make.Manufacturer.Name);
                Assert.Equal("Packing", device.Group.Name);
                Assert.Equal(CiffRefenceField.Aux, device.TemplateRefField);
                Assert.Equal(GeneralStatus.Online | GeneralStatus.Warning, device.Status);
                Assert.Equal(PrintQuantity.Unlimited, device.PrintQty);
                // The stored ErrorCode 0x20005 reads back with StringId "5", its low 16 bits.
                Assert.Equal("5", device.Errors.Single().StringId);
                Assert.Equal(ErrorType.Warning, device.Errors.Single().ErrorType);
            }
        }

        [SQLiteFact]
        public void ScanPointEventLogAndDiagnosticAreSavedAndReadBack()
        {
            using (var db = new RalsanoClarinetEntities())
            {
                // Three entity kinds are saved in one SaveChanges call.
                db.ScanPoints.Add(new ScanPoint { Name = "Gate", Comm = new Comm(new byte[] { 10, 1, 2, 3 }, 23), Mode = Mode.Ascii, CaseCodeType = CaseCodeType.EAN128 });
                db.EventLogs.Add(new EventLog("restarted"));
                db.Diagnostics.Add(new Diagnostic { DateTime = DateTime.Now, Level = "Info", Message = "started", Source = "test" });
                db.SaveChanges();
            }
            using (var db = new RalsanoClarinetEntities())
            {
                var scanPoint = db.ScanPoints.Include(s => s.Comm).Single(s => s.Name == "Gate");
                Assert.Equal(23, scanPoint.Comm.PortNumber);
                Assert.Equal(Mode.Ascii, scanPoint.Mode);
                Assert.Equal(CaseCodeType.EAN128, scanPoint.CaseCodeType);
                var log = db.EventLogs.Single(e => e.AdditionalInfo == "restarted");
                // The DataQuality of 1 set by the constructor is stored. With no equipment given,
                // EquipmentId stays null.
                Assert.Equal(1, log.DataQuality);
                Assert.Null(log.EquipmentId);
                Assert.Equal("started", db.Diagnostics.Single(d => d.Source == "test").Message);
            }
        }

        /// <summary>
        /// Items at even positions are names and the item after each is its value. The property
        /// type comes from the value's runtime type, so 3 becomes Int32 and 1.5 becomes Double. An
        /// odd count throws IndexOutOfRangeException at nameValues[i + 1], and a null value throws
        /// at GetType.
        /// </summary>
        internal static SettingsPropertyValueCollection SettingValues(params object[] nameValues)
        {
            var values = new SettingsPropertyValueCollection();
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                var property = new SettingsProperty((string)nameValues[i]) { PropertyType = nameValues[i + 1].GetType() };
                values.Add(new SettingsPropertyValue(property) { PropertyValue = nameValues[i + 1] });
            }
            return values;
        }

        [SQLiteFact]
        public void SettingsAreStoredWithOneTypeRowPerTypeAndReadBackTyped()
        {
            // RetryCount and PollSeconds are both Int32, so they must share a single type row.
            new EntitiesSettingsProvider().SetPropertyValues(null, SettingValues("RetryCount", 3, "PollSeconds", 15, "Ratio", 1.5, "Site", "North"));

            using (var db = new RalsanoClarinetEntities())
            {
                Assert.Equal(1, db.SettingsTypes.Count(t => t.Type == "System.Int32"));
                Assert.Equal("System.Double", db.Settings.Include(s => s.SettingsType).Single(s => s.Name == "Ratio").SettingsType.Type);
            }

            var all = new EntitiesSettingsProvider().GetAllSettings();
            Assert.Equal(3, all["RetryCount"]);
            Assert.Equal(1.5, all["Ratio"]);
            // ClarisoftDatabase was never set in this test, so its value here comes from the
            // provider.
            Assert.Equal(false, all["ClarisoftDatabase"]);

            Assert.Equal(15, all["PollSeconds"]);

            // GetPropertyValues returns the stored value for the property it is asked about.
            var properties = new SettingsPropertyCollection { new SettingsProperty("Site") { PropertyType = typeof(string) } };
            Assert.Equal("North", new EntitiesSettingsProvider().GetPropertyValues(null, properties)["Site"].PropertyValue);

            // Storing a string under an existing name moves that setting to the System.String type
            // row.
            new EntitiesSettingsProvider().SetPropertyValues(null, SettingValues("RetryCount", "three"));
            using (var db = new RalsanoClarinetEntities())
            {
                Assert.Equal("System.String", db.Settings.Include(s => s.SettingsType).Single(s => s.Name == "RetryCount").SettingsType.Type);
            }
        }

        [SQLiteFact]
        public void SettingWhoseTypeDoesNotResolveIsSkipped()
        {
            using (var db = new RalsanoClarinetEntities())
            {
                // The type name cannot resolve, so reading all settings must skip this row instead
                // of failing. The remaining settings still come back.
                db.Settings.Add(new Setting { Name = "Broken", Value = "x", SettingsType = new SettingsType { Type = "No.Such.Type" } });
                db.SaveChanges();
            }
            var all = new EntitiesSettingsProvider().GetAllSettings();
            Assert.False(all.ContainsKey("Broken"));
            Assert.Equal("Jobs", all["JobsTable"]);
        }

        [SQLiteFact]
        public void EveryStoredProcedureCallIsMappedInTheModel()
        {
            // DeclaredOnly leaves out inherited members, and !IsSpecialName drops property
            // accessors such as the DbSet getters, so only the virtual wrapper methods remain.
            var wrappers = typeof(RalsanoClarinetEntities).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(m => m.IsVirtual && !m.IsSpecialName).ToList();
            // The exact count fails this test whenever a wrapper is added or removed, until the
            // number is updated.
            Assert.Equal(31, wrappers.Count);
            using (var db = new RalsanoClarinetEntities())
            {
                foreach (var wrapper in wrappers)
                {
                    // Mapped calls reach the provider, which cannot run stored procedures on SQLite;
                    // an unmapped one fails before, in the model.
                    var e = Assert.ThrowsAny<Exception>(() =>
                    {
                        try
                        {
                            // Every argument is passed as null. Enumerating the result forces the
                            // call to run in case the query is deferred.
                            var result = wrapper.Invoke(db, new object[wrapper.GetParameters().Length]);
                            ((System.Collections.IEnumerable)result).GetEnumerator().MoveNext();
                        }
                        catch (TargetInvocationException ex)
                        {
                            // Unwrapping lets the check below see the real exception instead of
                            // the reflection wrapper.
                            throw ex.InnerException;
                        }
                    });
                    // The method name goes into the failure message, so a failing run names the
                    // unmapped wrapper.
                    Assert.True(e is NotSupportedException || e.InnerException is NotSupportedException, wrapper.Name + ": " + e);
                }
            }
        }
    }
}
