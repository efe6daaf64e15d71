using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    /// <summary>
    /// One SQLite stand-in database for the run, named by the test host's config
    /// (|DataDirectory|clarinet.db).
    /// </summary>
    public static class TestDatabase
    {
        static string directory;

        public static string Directory
        {
            get
            {
                if (directory == null)
                {
                    directory = Path.Combine(Path.GetTempPath(), "backend-tests", Guid.NewGuid().ToString("N"));
                    System.IO.Directory.CreateDirectory(directory);
                    AppDomain.CurrentDomain.SetData("DataDirectory", directory + Path.DirectorySeparatorChar);
                    SQLiteStandIn.ClarinetDatabase.Create(Path.Combine(directory, "clarinet.db"));
                }
                return directory;
            }
        }
    }

    /// <summary>
    /// A test on the SQLite stand-in, which ships its native part for x86-64 only.
    /// </summary>
    public class SQLiteFactAttribute : FactAttribute
    {
        public SQLiteFactAttribute()
        {
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
            {
                Skip = "The SQLite stand-in ships its native library for x86-64 only.";
            }
        }
    }
}
