/*
 * Command-line entry point that picks an activation window from the argument count. With a
 * password it opens the online activation form. Without one it first asks the license file for two
 * manual activation codes, puts them in the license info and opens the manual form. Both forms get
 * the same license info and license file objects.
 */
using System;
using System.Windows.Forms;
using Ralsano.ClarinetService;
using Ralsano.ClarinetService.LicenseUtils;

namespace LicenseWizard
{
    static class Program
    {
        /// <summary>
        /// LicenseWizard.exe licenseID password: activates online.
        /// LicenseWizard.exe licenseID: shows the details for a manual activation.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // With no arguments it writes the usage line to standard error and exits before any
            // window or license file is created.
            if (args.Length == 0)
            {
                Console.Error.WriteLine("Usage: LicenseWizard licenseID [password]");
                return;
            }
            Application.EnableVisualStyles();
            var licenseFile = new LicenseFile(LicenseFile.ClarinetLicenseFile, LicenseFile.LicenseType.Clarinet);
            var info = new LicenseInfo { LicenseID = args[0] };
            if (args.Length > 1)
            {
                info.Password = args[1];
                Application.Run(new ActivateOnline { LicenseInfo = info, LicenseFile = licenseFile });
            }
            else
            {
                string userCode1, userCode2;
                licenseFile.GetManualActivationCodes(out userCode1, out userCode2);
                info.UserCode1 = userCode1;
                info.UserCode2 = userCode2;
                Application.Run(new ActivateManually { LicenseInfo = info, LicenseFile = licenseFile });
            }
        }
    }
}
