using System;
using System.Configuration;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using CallaTo;
using Ralsano.Clarinet.DataAccess;
using Ralsano.ClarinetService.ExternalComms;
using Ralsano.ClarinetService.LicenseUtils;

/// <summary>
/// Example.exe [working folder]: calls each library as its host does, on the SQLite stand-in for the
/// database and an ODBC customer job database it creates in the working folder, and prints what it got.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        string folder = Path.GetFullPath(args.Length > 0 ? args[0] : "example-data");
        Directory.CreateDirectory(folder);
        AppDomain.CurrentDomain.SetData("DataDirectory", folder + Path.DirectorySeparatorChar);
        File.Delete(Path.Combine(folder, "clarinet.db"));
        SQLiteStandIn.ClarinetDatabase.Create(Path.Combine(folder, "clarinet.db"));

        // The customer job database, reached through ODBC.
        string jobs = Path.Combine(folder, "jobs.db");
        File.Delete(jobs);
        string customerDatabase = "Driver=SQLite3;Database=" + jobs;
        using (var connection = new OdbcConnection(customerDatabase))
        {
            connection.Open();
            new OdbcCommand("CREATE TABLE Jobs (UniqueJobCode TEXT, CiffReference TEXT)", connection).ExecuteNonQuery();
            new OdbcCommand("INSERT INTO Jobs VALUES ('U-100', 'cartons')", connection).ExecuteNonQuery();
        }

        // Settings in the database.
        var value = new SettingsPropertyValue(new SettingsProperty("CustomerDatabase") { PropertyType = typeof(string) }) { PropertyValue = customerDatabase };
        new EntitiesSettingsProvider().SetPropertyValues(null, new SettingsPropertyValueCollection { value });
        var settings = new EntitiesSettingsProvider().GetAllSettings();
        Console.WriteLine("Settings: JobsTable={0}, CiffReferenceColumn={1}, CustomerDatabase={2}",
            settings["JobsTable"], settings["CiffReferenceColumn"], settings["CustomerDatabase"]);

        // A job's ciff reference in the customer database.
        var customer = new CustomerData();
        Console.WriteLine("Ciff for U-100: {0}", customer.GetCiffReferenceForUniqueJobCode(customer.JobsTable,
            customer.CiffReferenceColumn, customer.UniqueJobCodeColumn, "U-100"));

        // Shift codes in Claricom.ini, put in place as the installer does.
        string ini = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Claricom", "Claricom.ini");
        if (!File.Exists(ini))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ini));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Claricom.ini"), ini);
        }
        var legacy = new RalsanoLegacyDataItems();
        legacy.SetShiftCodes(new[] { new ShiftCode("06:00", "A"), new ShiftCode("14:00", "B") });
        Console.WriteLine("Shift codes: {0}", string.Join(", ", legacy.GetShiftCodes().Select(c => c.StartTime + " " + c.Code)));

        // A device's make and model.
        using (var db = new RalsanoClarinetEntities())
        {
            db.Models.Add(new Model { Name = "J100", Make = new Make { Name = "Jet", Manufacturer = new Manufacturer { Name = "Acme" } } });
            db.SaveChanges();
        }
        var device = new AddCoderParams { Make = "Acme (Jet)", Model = "J100" };
        Console.WriteLine("Model id of Acme (Jet) J100: {0}", device.UpdateModelIDFromDB() ? device.ModelId.ToString() : "not found");
        var received = new AddCoderParams { ModelId = device.ModelId };
        Console.WriteLine("Make and model of id {0}: {1}", received.ModelId, received.UpdateMakeModelFromDB() ? received.Make + " " + received.Model : "not found");

        // A password hashed and verified.
        PasswordHash hash = PasswordHelper.Encode<SHA256>("s3cret", null, 16);
        Console.WriteLine("Password s3cret verifies: {0}, wrong one verifies: {1}",
            PasswordHelper.VerifyPassword<SHA256>("s3cret", hash.Hash, null, hash.Salt),
            PasswordHelper.VerifyPassword<SHA256>("secret", hash.Hash, null, hash.Salt));

        // The licence details text for support.
        Console.Write(new LicenseInfoFile(new LicenseInfo { LicenseID = "123456" }));
    }
}
