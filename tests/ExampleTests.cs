/*
 * Runs the built example program under Mono with a fresh temporary folder as its argument. The
 * test then checks for lines in its standard output, which exercises the example and the libraries
 * it calls from end to end.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Backend.Tests
{
    public class ExampleTests
    {
        [SQLiteFact]
        public void ReadmeExamplePrintsWhatEachLibraryGot()
        {
            // Climbs four folders from the test output to the example project's Debug build. The
            // test fails if that build is missing.
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "example", "bin", "Debug", "net48", "Example.exe"));
            // A new GUID folder on each run keeps old files from affecting the result.
            string folder = Path.Combine(Path.GetTempPath(), "backend-tests", Guid.NewGuid().ToString("N"));
            // Both paths are quoted so that spaces survive. Redirecting standard output is
            // required for reading it below.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + folder + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            // Lets Mono resolve Windows-style separators and case differences in paths.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process example = Process.Start(start))
            {
                // Reading to the end before WaitForExit prevents a hang when the output pipe fills
                // up.
                string output = example.StandardOutput.ReadToEnd();
                example.WaitForExit();
                Assert.Equal(0, example.ExitCode);
                // The example builds its connection string from the folder argument, so the folder
                // appears in this line.
                Assert.Contains("Settings: JobsTable=Jobs, CiffReferenceColumn=CiffReference, CustomerDatabase=Driver=SQLite3;Database=" + folder, output);
                Assert.Contains("Ciff for U-100: cartons.ciff", output);
                Assert.Contains("Shift codes: 06:00 A, 14:00 B", output);
                Assert.Contains("Model id of Acme (Jet) J100: 1", output);
                Assert.Contains("Make and model of id 1: Acme (Jet) J100", output);
                Assert.Contains("Password s3cret verifies: True, wrong one verifies: False", output);
                Assert.Contains("LicenseID: 123456", output);
            }
        }
    }
}
