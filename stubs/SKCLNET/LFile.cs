// Stand-in for SKCLNET, the licensing vendor's licence-file library (not served). It answers as
// for an unlicensed computer: not a demo, expired, no computer authorised, and it gives no
// trigger code, so no activation code is accepted. User strings, numbers and options are kept in
// memory for this instance. Only the members LicenseFile calls are here.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SKCLNET
{
    public enum SKLFTYPES
    {
        SKLFTYPE_STANDARD,
        SKLFTYPE_REGISTRYUSER,
    }

    public enum SKLFOPENFLAGS
    {
        SKLFOPEN_NOREGOPEN,
    }

    public enum SKGETVARCHAR
    {
        SKID_GETLOCALCPUID,
    }

    public class LFile
    {
        private readonly Dictionary<int, string> userStrings = new Dictionary<int, string>();
        private readonly Dictionary<int, int> userNumbers = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> userOptions = new Dictionary<int, bool>();
        private readonly int sessionCode = new Random().Next(1, int.MaxValue);

        public LFile()
        {
            ExpireDateHard = "0/0/0";
            DateFormat = "MM/dd/yyyy";
        }

        public int CPAlgorithm { get; set; }
        public string CPAlgorithmDrive { get; set; }
        public int CPTolerance { get; set; }
        public bool EZTrial { get; set; }
        public string LFPassword { get; set; }
        public SKLFTYPES LFType { get; set; }
        public SKLFOPENFLAGS LFOpenFlags { get; set; }
        public Point Location { get; set; }
        public string Name { get; set; }
        public bool UseLastUsedTime { get; set; }
        public int TCSeed { get; set; }
        public string LFName { get; set; }
        public string ExpireDateHard { get; set; }
        public string ExpireMode { get; set; }
        public string DateFormat { get; set; }

        /// <summary>
        /// Opens the licence file under an alias; ret is 0 when it is open.
        /// </summary>
        public void LFAlias(string alias, int flags, SKLFTYPES type, string password, ref int ret)
        {
            ret = 0;
        }

        public bool IsDemo { get { return false; } }
        public bool IsExpired { get { return true; } }
        public bool IsClockTurnedBack { get { return false; } }
        public int DaysLeft { get { return 0; } }
        public int LicensedComputers { get { return 0; } }

        public int TCSessionCode { get { return sessionCode; } }

        /// <summary>
        /// This computer's number, derived from its name.
        /// </summary>
        public int CPCompNo { get { return Math.Abs(Environment.MachineName.GetHashCode() % 100000000); } }

        public string CPCompNoXml { get { return "<CompNo>" + CPCompNo + "</CompNo>"; } }

        public string GetVarChar(SKGETVARCHAR id)
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// Turns an activation code into a trigger code; this stand-in knows none and gives 0.
        /// </summary>
        public int TCode(int code, int serial, int sessionCode, int computerNumber, ref int result)
        {
            result = 0;
            return 0;
        }

        public void CPAdd(int algorithm, int flags) { }

        public void CPDelete(int index) { }

        /// <summary>
        /// 1 when this computer is authorised; this stand-in authorises none.
        /// </summary>
        public int CPCheck(int index)
        {
            return 0;
        }

        public string GetUserString(int index)
        {
            string value;
            return userStrings.TryGetValue(index, out value) ? value : string.Empty;
        }

        public void SetUserString(int index, string value) { userStrings[index] = value; }

        public int GetUserNumber(int index)
        {
            int value;
            return userNumbers.TryGetValue(index, out value) ? value : 0;
        }

        public void SetUserNumber(int index, int value) { userNumbers[index] = value; }

        public bool GetUserOption(int index)
        {
            bool value;
            return userOptions.TryGetValue(index, out value) && value;
        }

        public void SetUserOption(int index, bool value) { userOptions[index] = value; }
    }
}
