using System.Runtime.Serialization;
using Ralsano.Clarinet.DataAccess;

namespace Ralsano.ClarinetService.ExternalComms
{
    /// <summary>
    /// "Hardware" params; because the following unused commented out fields
    /// are defined on the main Scan Point "Database" in the ClarinetService class:
    /// public bool ChkMaxAllowCasesPerOrder, 
    /// public int MaxAllowCasesPerOrder, 
    /// public string AppSbLabelFieldData..., 
    /// public bool CkBarcodeMatch, 
    /// public string UdSbLabelNumLabels, etc.
    /// </summary>
    [DataContract]
    public class ScanPointParams
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string IP { get; set; }
        [DataMember]
        public int Port { get; set; }

        /// <summary>
        /// The unit is not fixed here; it must match what the receiver of this value expects.
        /// </summary>
        [DataMember]
        public int Timeout { get; set; }

        [DataMember]
        public JobSelectType JobSelectType { get; set; }
        [DataMember]
        public bool Validation { get; set; }
        [DataMember]
        public bool PrimaryPre { get; set; }
        [DataMember]
        public bool CasePre { get; set; }

        [DataMember]
        public CaseCodeType? CaseCodeType { get; set; }
        [DataMember]
        public CiffReferenceFieldType? CiffReferenceFieldType { get; set; }

        [DataMember]
        public Mode Mode { get; set; }

        [DataMember]
        public bool EAN128YYMM00 { get; set; }

        /// <summary>
        /// used for direct button press on scanpoint
        /// </summary>
        [DataMember]
        public string CiffPath { get; set; }

        [DataMember]
        public VariableDataType VariableData { get; set; }
    }
}
