using System.Runtime.Serialization;

namespace Ralsano.Clarinet.DataAccess
{
    /// <summary>
    /// A shift's start time and code, as kept in the [shiftcodes] section of Claricom.ini.
    /// </summary>
    [DataContract]
    public class ShiftCode
    {
        public ShiftCode(string startTime, string code)
        {
            StartTime = startTime;
            Code = code;
        }

        [DataMember]
        public string StartTime { get; set; }

        [DataMember]
        public string Code { get; set; }
    }
}
