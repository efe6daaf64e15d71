/*
 * xUnit tests for the license info file, the coder parameter contracts and the service contract.
 * They cover the text and upload of license details, how AddCoderParams is built from a device and
 * from the database, and which fields its equality ignores. They also cover the validation rules,
 * splitting of the combined manufacturer-and-make text, data contract round trips and the shape of
 * the service contract. The SQLiteFact tests write rows through the entity context into a prepared
 * test database; the rest need no database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Text;
using System.Xml;
using Ralsano.Clarinet.DataAccess;
using Ralsano.ClarinetService.ExternalComms;
using Ralsano.ClarinetService.LicenseUtils;
using Xunit;

namespace Backend.Tests
{
    public class ContractsTests
    {
        static LicenseInfo Info()
        {
            // UserCode2 is negative text, so the tests can check that the sign survives printing
            // and serialization.
            return new LicenseInfo { LicenseID = "123456", Password = "pa55", UserCode1 = "4711", UserCode2 = "-815" };
        }

        [Fact]
        public void LicenceDetailsTextHoldsTheIdAndCodesButNotThePassword()
        {
            // The printable details must carry the ID, both codes and the machine name, and must
            // leave the password out.
            string text = new LicenseInfoFile(Info()).ToString();
            Assert.Contains("LicenseID: 123456", text);
            Assert.Contains("UserCode1: 4711", text);
            Assert.Contains("UserCode2: -815", text);
            Assert.Contains("Computer: " + Environment.MachineName, text);
            Assert.DoesNotContain("pa55", text);
        }

        [Fact]
        public void UploadingTheRegistrationToAnUnreachableServerFailsWithAMessage()
        {
            // The upload is expected to fail with a CommunicationException or a subclass of it
            // whose message is not empty.
            var e = Assert.ThrowsAny<CommunicationException>(() => new LicenseInfoFile(Info()).UploadRegistrationInfo());
            Assert.False(string.IsNullOrEmpty(e.Message));
        }

        static Device NewDevice(string make)
        {
            var model = new Model { Name = "J100", Make = new Make { Name = make, Manufacturer = new Manufacturer { Name = "Acme" } } };
            // The device has group 3, reference field Extra2, the three flags true, false, true,
            // and a comm built from four address bytes and port 9100. The initializer adds the
            // manufacturer, make and model chain and a fixed print quantity of 5.
            return new Device("Line 1", 3, 0, "Coder 1", "L1", new Comm(new byte[] { 192, 0, 2, 10 }, 9100), true, false, true, "/ciff", CiffRefenceField.Extra2)
            {
                Model = model, ReversePrint = true, PrintQty = PrintQuantity.Fixed, FixedPrintQty = 5
            };
        }

        [Fact]
        public void CoderParamsComeFromADatabaseDevice()
        {
            var result = new AddCoderParams();
            // A new AddCoderParams defaults to unlimited print quantity, which FromDatabaseDevice
            // then overwrites from the device.
            Assert.Equal(PrintQuantity.Unlimited, result.PrintQty);
            AddCoderParams.FromDatabaseDevice(NewDevice("Jet"), ref result);
            // The make text is the manufacturer name followed by the make name in parentheses. The
            // four address bytes and the port become dotted text, a colon and 9100.
            Assert.Equal("Acme (Jet)", result.Make);
            Assert.Equal("J100", result.Model);
            Assert.Equal("192.0.2.10:9100", result.IPandPort);
            Assert.Equal(3, result.GroupId);
            Assert.Equal(CiffRefenceField.Extra2, result.TemplateRefField);
            Assert.True(result.ReversePrint && result.ReselectJobOnDayRollover && result.SetupGroupBasedOnRemoteSelection);
            Assert.Equal(PrintQuantity.Fixed, result.PrintQty);
            Assert.Equal(5, result.FixedPrintQty);
            Assert.True(result.IsValid());

            // With an empty make name the parentheses are dropped and only the manufacturer name
            // is left.
            AddCoderParams.FromDatabaseDevice(NewDevice(""), ref result);
            Assert.Equal("Acme", result.Make);
        }

        [Fact]
        public void ClonedParamsAreEqualAndHashAlikeAndIgnoredFieldsDoNotMatter()
        {
            var original = new AddCoderParams("Acme (Jet)", "J100", "Coder 1", "L1", "192.0.2.10", 9100) { ModelId = 8, GroupId = 2, TemplateLocation = "/ciff" };
            AddCoderParams clone = original.CloneParams();
            Assert.Equal(8, clone.ModelId);
            Assert.Equal(2, clone.GroupId);
            // Equality and the hash code ignore GroupId, ModelId and PrintQty, so changing those
            // keeps the clone equal, while changing Port breaks both. A field added to the class
            // has to be handled alike in Equals and GetHashCode.
            Assert.Equal(original, clone);
            Assert.Equal(original.GetHashCode(), clone.GetHashCode());

            clone.GroupId = 5;
            clone.ModelId = 1;
            clone.PrintQty = PrintQuantity.Prompt;
            Assert.Equal(original, clone);
            Assert.Equal(original.GetHashCode(), clone.GetHashCode());

            clone.Port = 9101;
            Assert.NotEqual(original, clone);
            // Unequal values need not hash differently in general; this assert holds for these two
            // values.
            Assert.NotEqual(original.GetHashCode(), clone.GetHashCode());
            Assert.False(original.Equals(null));
        }

        [Fact]
        public void ParamsAreValidOnlyWithTheRequiredFields()
        {
            // A default instance is invalid. A full set with an empty fourth argument and a
            // non-zero port is valid, but port 0 or an empty model makes it invalid.
            Assert.False(new AddCoderParams().IsValid());
            var valid = new AddCoderParams("Acme", "J100", "Coder 1", "", "192.0.2.10", 9100);
            Assert.True(valid.ConfigurationValid);
            Assert.False(new AddCoderParams("Acme", "J100", "Coder 1", "", "192.0.2.10", 0).IsValid());
            Assert.False(new AddCoderParams("Acme", "", "Coder 1", "", "192.0.2.10", 9100).IsValid());

            var edit = new EditCoderParams();
            // EditCoderParams also requires PreviousEquipmentName. A copy of valid add parameters
            // is invalid until that is set, and clearing EquipmentDesc makes it invalid again.
            valid.CopyTo(edit);
            Assert.False(edit.IsValid());
            edit.PreviousEquipmentName = "Old coder";
            Assert.True(edit.IsValid());
            edit.EquipmentDesc = "";
            Assert.False(edit.IsValid());
        }

        [Fact]
        public void ManufacturerAndMakeAreSplitFromTheMakeText()
        {
            // Expected splits: a name with a make in closing parentheses gives two parts, a bare
            // name gives a null make, and an unclosed parenthesis keeps the whole text as the
            // manufacturer.
            Assert.Equal(Tuple.Create("Acme", "Jet", "J100"), AddCoderParams.DecomposeManMakeModel("Acme (Jet)", "J100"));
            Assert.Equal(Tuple.Create("Acme", (string)null, "J100"), AddCoderParams.DecomposeManMakeModel("Acme", "J100"));
            Assert.Equal(Tuple.Create("Acme (Jet", (string)null, "J100"), AddCoderParams.DecomposeManMakeModel("Acme (Jet", "J100"));
        }

        [SQLiteFact]
        public void MakeAndModelAreResolvedFromTheDatabase()
        {
            // Checked first, so a missing setup fails here with a clear assert and not inside the
            // entity context.
            Assert.NotNull(TestDatabase.Directory);
            int modelId;
            using (var db = new RalsanoClarinetEntities())
            {
                var model = new Model { Name = "Z9", Make = new Make { Name = "Ink", Manufacturer = new Manufacturer { Name = "Zeta" } } };
                db.Models.Add(model);
                db.SaveChanges();
                // The id is read after SaveChanges, once the database has assigned it.
                modelId = model.Id;
            }

            var named = new AddCoderParams { Make = "Zeta (Ink)", Model = "Z9" };
            // Both directions are checked: from make text and model name to ModelId, and back. A
            // wrong make or model name returns false.
            Assert.True(named.UpdateModelIDFromDB());
            Assert.Equal(modelId, named.ModelId);
            Assert.False(new AddCoderParams { Make = "Zeta (Toner)", Model = "Z9" }.UpdateModelIDFromDB());
            Assert.False(new AddCoderParams { Make = "Zeta (Ink)", Model = "Z8" }.UpdateModelIDFromDB());

            var byId = new AddCoderParams { ModelId = modelId };
            Assert.True(byId.UpdateMakeModelFromDB());
            Assert.Equal("Zeta (Ink)", byId.Make);
            Assert.Equal("Z9", byId.Model);
            // An id that no row can have gives false and does not throw.
            Assert.False(new AddCoderParams { ModelId = -5 }.UpdateMakeModelFromDB());

            // A make with an empty name maps to the manufacturer name alone, and that bare text
            // must still resolve back to the same model id.
            var plain = new Model { Name = "P1", Make = new Make { Name = "", Manufacturer = new Manufacturer { Name = "Plain" } } };
            using (var db = new RalsanoClarinetEntities())
            {
                db.Models.Add(plain);
                db.SaveChanges();
            }
            var plainById = new AddCoderParams { ModelId = plain.Id };
            Assert.True(plainById.UpdateMakeModelFromDB());
            Assert.Equal("Plain", plainById.Make);
            Assert.True(plainById.UpdateModelIDFromDB());
            Assert.Equal(plain.Id, plainById.ModelId);
        }

        [SQLiteFact]
        public void CustomerDatabaseParamsAreCopiedFromCustomerData()
        {
            Assert.NotNull(TestDatabase.Directory);
            // CustomerData(false) is expected to give the default table and column names and no
            // alternative connection string.
            var parms = CustomerDatabaseParams.CreateFrom(new CustomerData(false));
            Assert.Equal("Jobs", parms.JobsTable);
            Assert.Equal("UniqueJobCode", parms.UniqueJobCodeColumn);
            Assert.Equal("Job Code 1", parms.JobCode1DisplayName);
            Assert.False(parms.ClarisoftDatabase);
            Assert.Null(parms.AltConnectionString);
        }

        [Fact]
        public void LoadParamsCloneResultTextAndDateItemsWork()
        {
            var load = new LoadDatabaseParams { DeviceId = 4, UniqueJobCode = "U1", CiffFile = "a.ciff", DoSelectProduct = false, VariableDataXML = "<x/>", RemoteDownload = true };
            LoadDatabaseParams clone = load.Clone();
            // Clone copies every field that was set; GroupId was never set and comes back as its
            // default of -1.
            Assert.Equal(new object[] { 4, -1, "U1", "a.ciff", false, "<x/>", true },
                new object[] { clone.DeviceId, clone.GroupId, clone.UniqueJobCode, clone.CiffFile, clone.DoSelectProduct, clone.VariableDataXML, clone.RemoteDownload });

            var done = new DateTime(2026, 1, 2, 3, 4, 5);
            // ToString gives the target id in brackets, then the number, message, success flag and
            // completion time, separated by spaces. An unsolicited result prints -1 twice followed
            // by three empty fields.
            Assert.Equal("[7] 100 Loaded True " + done, new RequestResult(Actions.LoadJob, true, "Loaded", 100, done, 7).ToString());
            Assert.Equal("[-1] -1   ", new RequestResult(UnsolicitedResponseType.StatusUpdate).ToString());

            // Day offsets may cross a month end forwards or a year end backwards. In the combined
            // case one day plus two weeks, one month and one year moves the date 15 days and 13
            // months on.
            Assert.Equal(new DateTime(2026, 2, 2), new VariableDataDateItem { Date = new DateTime(2026, 1, 30), DayOffset = 3 }.GetDate());
            Assert.Equal(new DateTime(2025, 12, 31), new VariableDataDateItem { Date = new DateTime(2026, 1, 1), DayOffset = -1 }.GetDate());
            Assert.Equal(new DateTime(2027, 2, 16), new VariableDataDateItem { Date = new DateTime(2026, 1, 1), DayOffset = 1, WeekOffset = 2, MonthOffset = 1, YearOffset = 1 }.GetDate());
        }

        static string Serialize(object value)
        {
            // Turns the object into XML text so two objects can be compared as strings.
            var serializer = new DataContractSerializer(value.GetType());
            var text = new StringBuilder();
            using (var writer = XmlWriter.Create(text)) serializer.WriteObject(writer, value);
            return text.ToString();
        }

        /// <summary>
        /// Writes the value with DataContractSerializer, reads it back and asserts that both
        /// serialize to the same XML, so a member lost or changed on the way shows as a text
        /// difference. Returns the copy for further checks.
        /// </summary>
        static T RoundTrip<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                stream.Position = 0;
                var copy = (T)serializer.ReadObject(stream);
                Assert.Equal(Serialize(value), Serialize(copy));
                return copy;
            }
        }

        [Fact]
        public void ContractsCrossTheWire()
        {
            var data = new VariableData();
            // One item of each variable-data kind, so the round trip needs the serializer to know
            // all the derived item types.
            data.Items.Add(new VariableDataItem { Prompt = "Lot", Value = "L7", PadChar = '0', MaxNumOfChars = 6 });
            data.Items.Add(new VariableDataDateItem { Date = new DateTime(2026, 3, 4), DayOffset = 2, Reference = "best before" });
            data.Items.Add(new VariableDataPriceItem { Price = 199, DecimalPlaces = 2, Object = 5 });
            data.Items.Add(new VariableDataSerialItem { StartVal = 1, EndVal = 9, AlphaNum = true });
            var result = new RequestResult(Actions.LoadJob, true, "ok", 100, new DateTime(2026, 3, 4), 9,
                new List<RequestResult> { new RequestResult(UnsolicitedResponseType.DevicesChanged) }) { VariableData = data, TargetId = 3 };

            RequestResult copy = RoundTrip(result);
            // The derived item must come back as its own type, not as the base item.
            Assert.IsType<VariableDataDateItem>(copy.VariableData.Items[1]);
            Assert.Equal(VariableType.Serial, copy.VariableData.Items[3].Type);
            // The nested result list must survive the round trip with its unsolicited response
            // type.
            Assert.Equal(UnsolicitedResponseType.DevicesChanged, copy.Details.Single().UnsolicitedResponseType);

            // Every parameter contract is round-tripped, and the asserts check fields that a
            // missing data member would drop.
            Assert.Equal("192.0.2.10", RoundTrip(new AddCoderParams("Acme", "J100", "Coder 1", "L1", "192.0.2.10", 9100) { ModelId = 8 }).IP);
            Assert.Equal("Old", RoundTrip(new EditCoderParams { PreviousEquipmentName = "Old", PrintQty = PrintQuantity.Fixed }).PreviousEquipmentName);
            RoundTrip(new CustomerDatabaseParams { JobsTable = "Jobs", ClarisoftDatabase = true });
            LoadDatabaseParams load = RoundTrip(new LoadDatabaseParams { UniqueJobCode = "U1", VariableDataXML = "<x/>", RemoteDownload = true });
            Assert.Equal("<x/>", load.VariableDataXML);
            Assert.True(load.RemoteDownload);
            RoundTrip(new ScanPointParams { Name = "Gate", CaseCodeType = CaseCodeType.EAN128, Mode = Mode.Type9500, VariableData = VariableDataType.Advanced });
            RoundTrip(new ShiftCode("06:00", "A"));
            Assert.Equal("-815", RoundTrip(Info()).UserCode2);
        }

        [Fact]
        public void ServiceContractLoadsAsADuplexSessionContract()
        {
            ContractDescription contract = ContractDescription.GetContract(typeof(IClarinet));
            // The contract is expected to have 23 operations, a callback contract and required
            // sessions, with UpdateTaskStatus one-way, as a duplex channel needs. Adding or
            // removing an operation changes the expected count.
            Assert.Equal(23, contract.Operations.Count);
            Assert.Equal(typeof(IClarinetCallBack), contract.CallbackContractType);
            Assert.Equal(SessionMode.Required, contract.SessionMode);
            Assert.True(contract.Operations.Single(o => o.Name == "UpdateTaskStatus").IsOneWay);
        }
    }
}
