/*
 * Wraps one license file of the licensing library. It opens the file through a registry alias and
 * exposes its demo, expiry, authorization and option state as properties. The constructor
 * configures the LFile, opens it and turns a demo with the date "0/0/0" into a timed trial. After
 * that every property reads or writes through m_License, so each change goes straight to the
 * license store. Activation runs online, or by hand through GetManualActivationCodes and then
 * ActivateManually. Both paths turn the result into a trigger code with TCode and pass it to
 * ApplyTriggerCode, which locks this computer and sets the options and coder count that the
 * OkayToRun properties check.
 */
using System;
using System.Text;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SKCLNET;
using ConSoft.SOLOServer.Components.ClientServices;
using Microsoft.Win32;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Ralsano.ClarinetService
{
    class LicenseFile
    {
        #region private data members

        /// <summary>
        /// Only the constructor reads this, when it converts a demo whose hard expiry still reads
        /// "0/0/0".
        /// </summary>
        private readonly int TrialPeriodInDays = 30;  //30 day time-limited license

        /// <summary>
        /// Holds all license state for this instance; every public property delegates to it, so
        /// nothing is cached in this class.
        /// </summary>
        private SKCLNET.LFile m_License;

        #region encryption/decryption


        /// <summary>
        /// The constructor uses this string twice, as LFPassword and as the password given to
        /// LFAlias, so both always come from this one method and stay identical.
        /// </summary>
        internal string getpd()
        {
            StringBuilder passBuilder = new StringBuilder();
            passBuilder.Append("{");
            passBuilder.Append("0000");
            passBuilder.Append("0000-");
            passBuilder.Append("000");
            passBuilder.Append("0-0000");
            passBuilder.Append("-0000-00");
            passBuilder.Append("000000");
            passBuilder.Append("0000");
            passBuilder.Append("}");
            return passBuilder.ToString();
        }
#endregion
        #endregion

#region properties

        /// <summary>
        /// Location of the Clarinet license file
        /// </summary>
        public static string ClarinetLicenseFile
        {
            get
            {
                // Combines the machine-wide application data folder with a fixed subpath, so every
                // user on the machine resolves to the same file.
                return Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)
                + @"\Claricom\Clarinet.lf";
            }
        }

        /// <summary>
        /// Location of the Clarisoft license file
        /// </summary>
        public static string ClarisoftLicenseFile
        {
            get
            {
                // Same folder as ClarinetLicenseFile, differing only in the file name.
                return Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)
                + @"\Claricom\Clarisoft.lf";
            }
        }

        #endregion

        #region LICENSE TYPE ENUM

        /// <summary>
        /// Licensing types
        /// </summary>
        public enum LicenseType
        {
            Clarinet,     
            Clarisoft, 
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Construct and initialize from a license file
        /// </summary>
        /// <param name="filename">full path name of the license file to open</param>
        public LicenseFile(string filename, LicenseType licenseType)
        {
            #region Initialization settings
            //initialize the CPU Lock
            m_License = new LFile();
            // The CPU-lock and trial settings are assigned before LFName and LFAlias, so they are
            // already in place when the file is opened.
            m_License.CPAlgorithm = 65536;
            m_License.CPAlgorithmDrive = "0";
            m_License.CPTolerance = 20;
            m_License.EZTrial = false;
            m_License.LFPassword = getpd();
            m_License.LFType = SKLFTYPES.SKLFTYPE_STANDARD;
            m_License.LFOpenFlags = SKLFOPENFLAGS.SKLFOPEN_NOREGOPEN;
            m_License.Location = new System.Drawing.Point(352, 215);
            m_License.Name = "m_License";
            m_License.UseLastUsedTime = true;
            m_License.TCSeed = 67011;

            #endregion

            //specify the name of the license file to open
            m_License.LFName = filename;

            //open flags for the license file
            int openReadOnly = 1;
            // The open flags are distinct bits, so adding them gives the same value as OR-ing
            // them: 1 + 2 + 4 + 8 = 15.
            int openForce = 2;
            int openFullPath = 4;
            int openAutoRecreate = 8;
            int ret = 0;

            //attempt to open and access the license file
            m_License.LFAlias(
                licenseType == LicenseType.Clarinet ? @":LM:Software\WelviVik\CWS:Info" : @":LM:Software\WelviVik\CWS:CSInfo",    //alias to registry for user options
                              openReadOnly + openForce + openFullPath + openAutoRecreate,
                    SKLFTYPES.SKLFTYPE_REGISTRYUSER, getpd(), ref ret);
            // Only a demo with the hard date "0/0/0" is converted. ConvertToDemo writes a real
            // date, so the file is not converted again on later opens.
            if (m_License.IsDemo && m_License.ExpireDateHard == "0/0/0")
            {
                ConvertToDemo(TrialPeriodInDays);   //sets the hard dates for the demo license
            }
        }



        #endregion

        /// <summary>
        /// Converts the license file to a demo version.
        /// </summary>
        /// <param name="daysLeft">days left in the current term</param>
        public void ConvertToDemo(int daysLeft)
        {
            //clear any authorized computers
            while (m_License.LicensedComputers > 0)
            {
                // The loop runs until LicensedComputers reports zero, so any existing computer
                // locks are removed before the license becomes a demo.
                m_License.CPDelete(0);  //Deleting lock 0 deletes all in SDK v4.0+
            }
            DateTime now = DateTime.Now;
            // For example, ConvertToDemo(30) called on the 1st of a 31-day month gives the 31st of
            // that month at the same time of day, written in the file's own DateFormat.
            DateTime expireDate = now.AddDays(daysLeft);    //time to expiry
            m_License.ExpireDateHard = expireDate.ToString(m_License.DateFormat);   //use today's Hard Date
            m_License.ExpireMode = "D";     //set to demo license

            // The demo keeps a coder limit of 10, but NumCodersAllowed only returns it while
            // OkayToRunClarinet holds, that is, until the demo expires or the clock is turned
            // back.
            this.NumCodersAllowed = 10;

            //remove all licensed options
            this.ProductOptionClarinet = false;
            // Clearing both options does not stop a demo from running, because the OkayToRun
            // properties ignore options while IsDemo is true.
            this.ProductOptionClarisoft = false;
        }

        /// <summary>
        /// Activates the license online
        /// </summary>
        /// <param name="licenseID">license ID</param>
        /// <param name="password">license password</param>
        /// <returns>true if activation succeeded</returns>
        public bool ActivateOnline(string licenseID, string password)
        {
            //get all the parameters to send to the service
            string aE = "";
            string auID = "00000000-0000-0000-0000-000000000000";
            string eKe = "ENCRYPTION_KEY_PLACEHOLDER";
            string prKe = "PRIVATE_KEY_PLACEHOLDER";
            long guid = 0;
            string sID = m_License.GetVarChar(
                      SKGETVARCHAR.SKID_GETLOCALCPUID);
            // The session code is read here for each call and is not stored in UserNumber4, so the
            // online path does not share state with manual activation.
            int sCC = m_License.TCSessionCode;   //fetch session code of CWS, but works only when one copy of CWS is running
            int cID = m_License.CPCompNo;
            int aCR;
            int aSr;
            int tCo;
            string tAP = string.Empty;
            DateTime exDa = DateTime.MinValue;
            string sOh = string.Empty;
            // sID, sCC, cID and compXml identify this session and machine to the service. aCR,
            // aSr, tCo, sOh and exDa are filled by the call.
            string compXml = m_License.CPCompNoXml;

            AuthorEncryptionKey authorKeys = new AuthorEncryptionKey(auID, eKe, prKe);

            XmlActivationService service = new XmlActivationService();

            //Enable tls12 as the default security protocol
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            //do the activation via the web service
            bool success = service.ActivateInstallation(authorKeys, Convert.ToInt32(licenseID), password, aE, (int)guid, 0, sCC, cID, false, "1.0.0.0", "", sID, compXml, tAP, out aCR, out aSr, out tCo, out sOh, out exDa);
            if (success)
            {
                //apply the resulting trigger code supplied by the online server
                int rCode = 0;
                // The aSr and tCo returned by the service, together with the same session code and
                // computer number that were sent, give the trigger code.
                int tcode = m_License.TCode(aSr, tCo, sCC, cID, ref rCode);

                // The return value of ApplyTriggerCode is not checked, so this method can return
                // true even when the trigger code is rejected.
                ApplyTriggerCode(tcode);
            }
            return success;
        }

        /// <summary>
        /// Get the codes needed for manual activation
        /// </summary>
        /// <param name="userCode1">first number to provide to developer</param>
        /// <param name="userCode2">second number to provide to developer</param>
        public void GetManualActivationCodes(out string userCode1, out string userCode2)
        {
            //fetch session code of CWS, but works only when one copy of CWS is running
            if (this.UserNumber4 == 0)
                this.UserNumber4 = m_License.TCSessionCode;
            // The session code is saved in UserNumber4 the first time, so calling this again
            // returns the same pair until ActivateManually succeeds.
            userCode1 = this.UserNumber4.ToString();
            userCode2 = m_License.CPCompNo.ToString(); ;
        }

        /// <summary>
        /// Accept a manual activation code from the developer and apply it
        /// </summary>
        /// <param name="activationCode"></param>
        /// <returns></returns>
        public bool ActivateManually(string activationCode)
        {
            // The session code saved by GetManualActivationCodes is read back here. It must be the
            // one the developer received, or TCode will not give the intended trigger code.
            int cSC = this.UserNumber4;
            int cCI = m_License.CPCompNo;
            // A code that is not numeric or is too large throws here, and the license stays
            // unchanged.
            int aCodes = Convert.ToInt32(activationCode);
            int aSrl = 0;
            int tCor = 0;
            //get matching trigger code
            int tcode = m_License.TCode(aCodes, aSrl, cSC, cCI, ref tCor);

            //try to apply it
            bool ret = ApplyTriggerCode(tcode);

            // UserNumber4 is cleared only on success, so the next GetManualActivationCodes call
            // takes a new session code. After a failure the same codes stay valid for a retry.
            if (ret)
                this.UserNumber4 = 0;
            return ret;
        }

        /// <summary>
        /// (Called by ActivateOnline() and ActivateManually()) - Sets selected options and lock the licensed computer accordingly
        /// </summary>
        /// <param name="tcode">trigger code</param>
        /// <returns>true if trigger code was accepted</returns>
        bool ApplyTriggerCode(int tcode)
        {
            // Every accepted case calls AuthorizeThisComputer first, which clears old locks and
            // sets the mode to non-demo, and only then sets the options. An unknown code returns
            // false and changes nothing.
            switch (tcode)
            {
                case 1:     //clarinet full ver
                    this.AuthorizeThisComputer();
                    this.ProductOptionClarinet = true;       //option #1, CME product
                    // Stored in UserNumber3. For example, after code 1 on an authorized computer,
                    // NumCodersAllowed returns 99.
                    this.NumCodersAllowed = 99;
                    break;
                // NumCodersAllowed is left as it was here. With only the Clarisoft option on a
                // non-demo license, OkayToRunClarinet is false, so NumCodersAllowed reads 0.
                case 2:     //Clarisoft  - (not possible for user to activate clarisoft)
                    this.AuthorizeThisComputer();
                    this.ProductOptionClarisoft = true;       //option #2, Clarisoft
                    break;
                case 48:    //custom CoderStat limit
                    this.AuthorizeThisComputer();
                    this.ProductOptionClarinet = true;       //option #1, CME product
                    this.NumCodersAllowed = 10;
                    break;
                default:
                    return false;
            }
            return true;
        }
        
        /// <summary>
        /// (Called by ApplyTriggerCode()) - 
        /// </summary>
        void AuthorizeThisComputer()
        {
            //clear any authorized computers
            while (m_License.LicensedComputers > 0)
            {
                m_License.CPDelete(0);  // Deleting lock 0 deletes all in SDK v4.0+
            }

            //compuer activated and locked
            m_License.CPAdd(
                4, 0);
            // Setting "N" is what moves the license off the demo path in the OkayToRun properties,
            // so from then on they require IsComputerAuthorized and an option.
            m_License.ExpireMode = "N";     //"D" for Demo license  licnese otherwise 'N'
        }

        /// <summary>
        /// Is the current computer authorized to run the license
        /// </summary>
        public bool IsComputerAuthorized
        {
            get
            {
                return m_License.CPCheck(0) == 1;
            }
        }

        /// <summary>
        /// Is the product a demo version?
        /// </summary>
        public bool IsDemo
        {
            get
            {
                return m_License.IsDemo;
            }
        }

        /// <summary>
        /// Has the license expired?
        /// </summary>
        public bool IsExpired
        {
            get
            {
                return m_License.IsExpired;
            }
        }

        /// <summary>
        /// Has the clock been turned back?
        /// </summary>
        public bool IsClockTurnedBack
        {
            get
            {
                return m_License.IsClockTurnedBack;
            }
        }

        /// <summary>
        /// Number of days left in demo license (returns null if non-demo license)
        /// </summary>
        public int? DaysLeft
        {
            get
            {
                // Returns null for a non-demo license, so callers can tell "not a demo" apart from
                // a demo with 0 days left.
                if (m_License.IsDemo)
                    return m_License.DaysLeft;
                else
                    return null;
            }
        }

        /// <summary>
        /// User string 1
        /// </summary>
        string UserString1
        {
            get
            {
                return m_License.GetUserString(1);
            }
            set
            {
                m_License.SetUserString(1, value);
            }
        }

        /// <summary>
        /// User number 3
        /// </summary>
        int UserNumber3
        {
            get
            {
                return m_License.GetUserNumber(3);
            }
            set
            {
                m_License.SetUserNumber(3, value);
            }
        }

        /// <summary>
        /// User number 4
        /// </summary>
        int UserNumber4
        {
            get
            {
                // Non-zero means a manual activation request is pending. 0 means none, which makes
                // GetManualActivationCodes take a new session code.
                return m_License.GetUserNumber(4);
            }
            set
            {
                m_License.SetUserNumber(4, value);
            }
        }

        /// <summary>
        /// Clarinet option present?
        /// </summary>
        public bool ProductOptionClarinet
        {
            get
            {
                return m_License.GetUserOption(1);
            }
            set
            {
                m_License.SetUserOption(1, value);
            }
        }

        /// <summary>
        /// Clarisoft option present?
        /// </summary>
        public bool ProductOptionClarisoft
        {
            get
            {
                return m_License.GetUserOption(2);
            }
            set
            {
                m_License.SetUserOption(2, value);
            }
        }


        /// <summary>
        /// Okay to run Clarinet?
        /// </summary>
        public bool OkayToRunClarinet
        {
            get
            {
                // A demo is checked only for expiry and clock tampering. A full license needs both
                // the computer lock to match and option 1 set.
                if (this.IsDemo)
                    return !this.IsExpired && !this.IsClockTurnedBack;
                else
                    return this.IsComputerAuthorized && this.ProductOptionClarinet;
            }
        }

        /// <summary>
        /// Okay to run Clarisoft?
        /// </summary>
        public bool OkayToRunClarisoft
        {
            get
            {
                // Same rule as OkayToRunClarinet, but the full-license branch checks option 2.
                if (this.IsDemo)
                    return !this.IsExpired && !this.IsClockTurnedBack;
                else
                    return this.IsComputerAuthorized && this.ProductOptionClarisoft;
            }
        }

        /// <summary>
        /// Number of coders the software is licensed for
        /// </summary>
        public int NumCodersAllowed
        {
            get
            {
                // Reads 0 whenever Clarinet may not run, whatever the stored value. The setter
                // writes UserNumber3 with no such check.
                if (!this.OkayToRunClarinet)
                    return 0;

                return this.UserNumber3;
            }
            set
            {
                this.UserNumber3 = value;
            }
        }

    }
}
