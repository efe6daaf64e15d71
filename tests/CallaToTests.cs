/*
 * xUnit tests for a group of helpers: three settings providers that store values in an XElement,
 * an XML file or an encrypted file, password hashing, a rolling trace listener, a serial client
 * and a two-value EventArgs. The settings tests go through Values and Load, which act like a
 * settings host: they read the current values, change them and hand the collection to
 * SetPropertyValues. Each test then reads with a fresh provider instance, so nothing cached in the
 * first instance can make it pass. The trace listener tests each use a new temporary directory and
 * configure the listener through its Attributes dictionary.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using CallaTo;
using Xunit;

namespace Backend.Tests
{
    public class CallaToTests
    {
        /// <summary>
        /// Each call makes a new GUID-named directory under the temp path, so tests never share
        /// files.
        /// </summary>
        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "backend-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Two properties, a string and an int, both serialized as strings. The int default is the
        /// string "1", which the provider must convert to the int 1 that Values and the tests
        /// compare against.
        /// </summary>
        static SettingsPropertyCollection Properties()
        {
            var collection = new SettingsPropertyCollection();
            collection.Add(new SettingsProperty("Name") { PropertyType = typeof(string), DefaultValue = "none", SerializeAs = SettingsSerializeAs.String });
            collection.Add(new SettingsProperty("Count") { PropertyType = typeof(int), DefaultValue = "1", SerializeAs = SettingsSerializeAs.String });
            return collection;
        }

        // As a settings host does: values are loaded, read, changed, then saved.
        static SettingsPropertyValueCollection Values(DictionarySettingsProvider provider, SettingsContext context, string name, int? count)
        {
            SettingsPropertyValueCollection values = Load(provider, context);
            values["Name"].PropertyValue = name;
            // With no count, Count is left alone and first checked to still read as its default 1.
            // This shows that a missing stored value falls back to DefaultValue.
            if (count.HasValue) values["Count"].PropertyValue = count.Value;
            else Assert.Equal(1, values["Count"].PropertyValue);
            return values;
        }

        static SettingsPropertyValueCollection Load(DictionarySettingsProvider provider, SettingsContext context)
        {
            return provider.GetPropertyValues(context, Properties());
        }

        [Fact]
        public void XElementProviderSavesValuesAndLeavesDefaultsOut()
        {
            var settings = new XElement("Settings");
            // The provider finds its storage through the "Settings" key of the context, so the
            // test can inspect the same XElement afterwards.
            var context = new SettingsContext { { "Settings", settings } };
            var provider = new XElementDataContextSettingsProvider();
            provider.SetPropertyValues(context, Values(provider, context, "alpha", null));

            // Only Name differs from its default, so exactly one Setting element is expected;
            // Count, still at its default, must be left out.
            Assert.Single(settings.Elements("Setting"));
            Assert.Equal("alpha", settings.Elements("Setting").Single(e => (string)e.Attribute("name") == "Name").Value);

            // A second provider over the same element reads Name back and gets Count from the
            // default, since no element holds it.
            var read = Load(new XElementDataContextSettingsProvider(), new SettingsContext { { "Settings", settings } });
            Assert.Equal("alpha", read["Name"].PropertyValue);
            Assert.Equal(1, read["Count"].PropertyValue);
        }

        [Fact]
        public void XmlFileProviderValueIsReadByANewInstance()
        {
            string file = Path.Combine(NewDir(), "settings.xml");
            var first = new XmlFileDataContextSettingsProvider();
            // The file provider's context key is "SettingsUri" and holds a path; the file does not
            // exist before the first save.
            var context = new SettingsContext { { "SettingsUri", file } };
            first.SetPropertyValues(context, Values(first, context, "beta", 7));

            var read = Load(new XmlFileDataContextSettingsProvider(), new SettingsContext { { "SettingsUri", file } });
            Assert.Equal("beta", read["Name"].PropertyValue);
            Assert.Equal(7, read["Count"].PropertyValue);
        }

        [Fact]
        public void EncryptedFileProviderKeepsTheFileUnreadableAndReadsItBack()
        {
            string file = Path.Combine(NewDir(), "settings.ecx");
            // A 32-byte key and a 16-byte IV, the sizes AES takes for a 256-bit key and its block.
            byte[] key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
            byte[] iv = Enumerable.Range(1, 16).Select(i => (byte)(i * 3)).ToArray();
            // A factory, so the writing provider and the reading provider each get their own
            // context with the same path, key and IV.
            Func<SettingsContext> context = () => new SettingsContext { { "SettingsUri", file }, { "Key", key }, { "IV", iv } };

            var first = new EncryptedFileDataContextSettingsProvider();
            var c = context();
            first.SetPropertyValues(c, Values(first, c, "secret-name", 42));

            // The raw bytes are decoded as UTF-8. Finding neither the value nor the root element
            // tag shows the XML was not written as plain text.
            string onDisk = System.Text.Encoding.UTF8.GetString(File.ReadAllBytes(file));
            Assert.DoesNotContain("secret-name", onDisk);
            Assert.DoesNotContain("<Settings", onDisk);

            var read = Load(new EncryptedFileDataContextSettingsProvider(), context());
            Assert.Equal("secret-name", read["Name"].PropertyValue);
            Assert.Equal(42, read["Count"].PropertyValue);
        }

        [Fact]
        public void EncryptedFileProviderRefusesAMissingKeyOrIV()
        {
            // Each context lacks one of the two entries and also has no path. ParamName must name
            // the missing entry, so Key and IV are checked before the file path is used.
            var noKey = new SettingsContext { { "IV", new byte[16] } };
            Assert.Equal("Key", Assert.Throws<ArgumentNullException>(() => Load(new EncryptedFileDataContextSettingsProvider(), noKey)).ParamName);
            var noIv = new SettingsContext { { "Key", new byte[32] } };
            Assert.Equal("IV", Assert.Throws<ArgumentNullException>(() => Load(new EncryptedFileDataContextSettingsProvider(), noIv)).ParamName);
        }

        [Fact]
        public void PasswordVerifiesOnlyWithTheRightPasswordAndSalt()
        {
            byte[] global = { 1, 2, 3 };
            // Encode with a salt length of 16 is expected to return a salt of that length together
            // with the hash. The global byte array is a second input besides the per-hash salt.
            PasswordHash stored = PasswordHelper.Encode<SHA256>("open sesame", global, 16);
            Assert.Equal(16, stored.Salt.Length);

            // Verification must fail when any single input differs: the password by one letter's
            // case, the salt, or the global bytes.
            Assert.True(PasswordHelper.VerifyPassword<SHA256>("open sesame", stored.Hash, global, stored.Salt));
            Assert.False(PasswordHelper.VerifyPassword<SHA256>("open sesamE", stored.Hash, global, stored.Salt));
            Assert.False(PasswordHelper.VerifyPassword<SHA256>("open sesame", stored.Hash, global, new byte[16]));
            Assert.False(PasswordHelper.VerifyPassword<SHA256>("open sesame", stored.Hash, new byte[] { 9 }, stored.Salt));
        }

        [Fact]
        public void EqualPasswordHashesHashAlike()
        {
            // The overload that takes an explicit salt makes the hash repeatable and accepts null
            // global bytes. The same password and salt give equal values and equal hash codes, and
            // a one-byte change in the salt gives neither. Comparing with a string returns false
            // and does not throw.
            PasswordHash a = PasswordHelper.Encode<SHA256>("pw", null, new byte[] { 5, 6 });
            PasswordHash b = PasswordHelper.Encode<SHA256>("pw", null, new byte[] { 5, 6 });
            PasswordHash other = PasswordHelper.Encode<SHA256>("pw", null, new byte[] { 5, 7 });
            Assert.True(a.Equals(b));
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.False(a.Equals(other));
            Assert.NotEqual(a.GetHashCode(), other.GetHashCode());
            Assert.False(a.Equals("pw"));
        }

        /// <summary>
        /// The attributes must come as name, value pairs.
        /// </summary>
        static RALSANOXmlWriterTraceListener Listener(string dir, params string[] attributes)
        {
            var listener = new RALSANOXmlWriterTraceListener(Path.Combine(dir, "trace.svclog"));
            for (int i = 0; i < attributes.Length; i += 2)
            {
                listener.Attributes[attributes[i]] = attributes[i + 1];
            }
            return listener;
        }

        /// <summary>
        /// Writes a small file and sets its write time 30 days back, older than the one-day spans
        /// the tests set, so the listener's cleanup treats it as old.
        /// </summary>
        static string OldFile(string dir, string name)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, "old log");
            File.SetLastWriteTime(path, DateTime.Now.AddDays(-30));
            return path;
        }

        [Fact]
        public void TraceLogWritesNumberedFilesAndRollsPastMaxSize()
        {
            string dir = NewDir();
            // A MaxFileSizeMB of 0 puts any non-empty file over the limit. The first event goes to
            // the file numbered 00000 and the second rolls over to 00001, each name being the base
            // name plus a five-digit counter.
            using (var listener = Listener(dir, "MaxFileSizeMB", "0"))
            {
                listener.TraceEvent(new TraceEventCache(), "test", TraceEventType.Information, 1, "first");
                listener.Flush();
                Assert.True(new FileInfo(Path.Combine(dir, "trace_00000.svclog")).Length > 0);
                Assert.False(File.Exists(Path.Combine(dir, "trace_00001.svclog")));

                listener.TraceEvent(new TraceEventCache(), "test", TraceEventType.Information, 2, "second");
                listener.Flush();
            }
            // The roll happens before the write, so the second event lands only in the new file.
            Assert.Contains("second", File.ReadAllText(Path.Combine(dir, "trace_00001.svclog")));
            Assert.DoesNotContain("second", File.ReadAllText(Path.Combine(dir, "trace_00000.svclog")));
        }

        [Fact]
        public void TraceLogCompressesItsOwnOldFilesAndDeletesTheOriginal()
        {
            string dir = NewDir();
            // Three old files: one named like the listener's own dated logs, an unrelated file and
            // an already compressed archive. Only the first is expected to be gzipped and removed;
            // the other two stay as they are, and the archive is not compressed again.
            string old = OldFile(dir, "trace20250101_00000.svclog");
            string other = OldFile(dir, "program.dll");
            string archive = OldFile(dir, "trace20241231_00000.svclog.gz");
            using (var listener = Listener(dir, "CompressLogsOlderThanTimeSpan", "1.00:00:00"))
            {
                // Writing one line and disposing is expected to run the compression pass.
                listener.WriteLine("hello");
            }
            Assert.False(File.Exists(old));
            using (var gz = new System.IO.Compression.GZipStream(File.OpenRead(old + ".gz"), System.IO.Compression.CompressionMode.Decompress))
            using (var reader = new StreamReader(gz))
            {
                Assert.Equal("old log", reader.ReadToEnd());
            }
            Assert.True(File.Exists(other));
            Assert.False(File.Exists(other + ".gz"));
            Assert.True(File.Exists(archive));
            Assert.False(File.Exists(archive + ".gz"));
        }

        [Fact]
        public void TraceLogKeepsTheOriginalWhenCompressionFails()
        {
            string dir = NewDir();
            string old = OldFile(dir, "trace20250101_00000.svclog");
            // A directory at the .gz path makes creating the archive fail, and the original log
            // must then be kept.
            Directory.CreateDirectory(old + ".gz");
            using (var listener = Listener(dir, "CompressLogsOlderThanTimeSpan", "1.00:00:00"))
            {
                listener.WriteLine("hello");
            }
            Assert.True(File.Exists(old));
        }

        [Fact]
        public void TraceLogDeletesItsOwnFilesOlderThanTheDeleteSpan()
        {
            string dir = NewDir();
            // With only a delete span set, the old log is expected to go without being compressed
            // first, while the unrelated file is kept.
            string old = OldFile(dir, "trace20250101_00000.svclog");
            string other = OldFile(dir, "program.dll");
            using (var listener = Listener(dir, "DeleteLogsOlderThanTimeSpan", "1.00:00:00"))
            {
                listener.WriteLine("hello");
            }
            Assert.False(File.Exists(old));
            Assert.False(File.Exists(old + ".gz"));
            Assert.True(File.Exists(other));
        }

        [Fact]
        public void TraceLogGoesOnWhenItsFileCannotBeOpened()
        {
            string dir = NewDir();
            // A directory sits at the configured log path. The test expects both writes and the
            // dispose to finish without an exception.
            Directory.CreateDirectory(Path.Combine(dir, "trace.svclog"));
            using (var listener = Listener(dir))
            {
                listener.WriteLine("hello");
                listener.WriteLine("again");
            }
        }

        [Fact]
        public void TraceLogRejectsAnUnparsableAttribute()
        {
            // A bad attribute value is not reported at construction but on the first write, as
            // ConfigurationErrorsException, both for the size and for the span attribute.
            using (var listener = Listener(NewDir(), "MaxFileSizeMB", "ten"))
            {
                Assert.Throws<ConfigurationErrorsException>(() => listener.WriteLine("hello"));
            }
            using (var listener = Listener(NewDir(), "RollLogTimeSpan", "soon"))
            {
                Assert.Throws<ConfigurationErrorsException>(() => listener.WriteLine("hello"));
            }
        }

        [Fact]
        public void SerialClientWorksWithoutADevice()
        {
            using (var client = new SerialClient())
            {
                // Initialize is expected only to record the port name, baud rate and encoding. It
                // does not open the port, since the device does not exist, and Connected stays
                // false.
                client.Initialize("/dev/no-such-serial-port", 9600, System.Text.Encoding.UTF8);
                Assert.Equal("/dev/no-such-serial-port", client.Name);
                Assert.Equal(System.Text.Encoding.UTF8, client.Encode);
                Assert.False(client.Connected);

                client.BufferSize = 512;
                // A buffer size of 0 is rejected with ArgumentException.
                Assert.Throws<ArgumentException>(() => client.BufferSize = 0);

                string error = null;
                // While OnError has a subscriber, sending on an unopened port reports the error
                // through the event and does not throw. After unsubscribing, the byte overload is
                // expected to throw.
                EventHandler<EventArgs<string>> onError = (s, e) => error = e.Value;
                client.OnError += onError;
                client.Send("ping");
                Assert.NotNull(error);

                client.OnError -= onError;
                Assert.ThrowsAny<Exception>(() => client.Send(new byte[] { 1 }));
            }
            // Disposing a client that was never initialized must not throw either.
            new SerialClient().Dispose();
        }

        [Fact]
        public void EventArgsCarryTheirValues()
        {
            var args = new EventArgs<int, string>(3, "three");
            Assert.Equal(3, args.Value);
            Assert.Equal("three", args.Value2);
            // ToString joins the two values with a comma and no space.
            Assert.Equal("3,three", args.ToString());
        }
    }
}
