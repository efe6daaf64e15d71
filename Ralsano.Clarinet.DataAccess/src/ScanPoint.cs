/*
 * Entity for a scan point: its comms link, timeout, job selection and mode as enums, validation
 * and pre-check flags, code and date formats, a template path and the kind of variable data.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class ScanPoint
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int CommsId { get; set; }
        public int Timeout { get; set; }
        public JobSelectType JobSelectType { get; set; }
        public bool Validation { get; set; }
        public bool PrimaryPre { get; set; }
        public bool CasePre { get; set; }
        /// <summary>
        /// Nullable enums, so a scan point may have no case code type and no reference field type.
        /// </summary>
        public Nullable<CaseCodeType> CaseCodeType { get; set; }
        public Nullable<CiffReferenceFieldType> CiffReferenceFieldType { get; set; }
        public Mode Mode { get; set; }
        public bool EAN128YYMM00 { get; set; }
        public ScanPointDateFormat DateFormat { get; set; }
        public string CiffPath { get; set; }
        public VariableDataType VariableData { get; set; }

        public virtual Comm Comm { get; set; }
    }
}
