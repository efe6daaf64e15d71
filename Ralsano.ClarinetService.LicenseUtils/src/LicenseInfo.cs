using System.Runtime.Serialization;

namespace Ralsano.ClarinetService.LicenseUtils
{
    /// <summary>
    /// The licence id and password a user activates with, and the two codes of the licence file
    /// that support needs for a manual activation.
    /// </summary>
    [DataContract]
    public class LicenseInfo
    {
        [DataMember]
        public string LicenseID { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string UserCode1 { get; set; }

        [DataMember]
        public string UserCode2 { get; set; }
    }
}
