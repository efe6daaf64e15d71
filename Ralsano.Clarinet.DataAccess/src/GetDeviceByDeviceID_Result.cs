/*
 * Holds one full device row: identity and group, model, make and manufacturer ids, printing
 * options, current job state and the comms address. The nullable fields, such as GroupId, Status
 * and BatchCount, may be absent from the row. The other fields always have a value.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class GetDeviceByDeviceID_Result
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Nullable<int> GroupId { get; set; }
        public int ModelId { get; set; }
        public string EquipmentDesc { get; set; }
        public string EquipmentReference { get; set; }
        public bool ReselectJobOnDayRollOver { get; set; }
        public bool SyncTimeDuringJobSelect { get; set; }
        public bool SetupGroupBasedOnRemoteSelection { get; set; }
        public bool OverridePrinterSettings { get; set; }
        public bool ReversePrint { get; set; }
        public bool InversePrint { get; set; }
        public string TemplateLocation { get; set; }
        public int TemplateRefField { get; set; }
        public int PrintQty { get; set; }
        public Nullable<int> FixedPrintQty { get; set; }
        public string CurrentJob { get; set; }
        public Nullable<int> Status { get; set; }
        public Nullable<int> BatchCount { get; set; }
        public int CommsId { get; set; }
        /// <summary>
        /// The address is kept as raw bytes, not text, next to the port.
        /// </summary>
        public byte[] IPAddress { get; set; }
        public int PortNumber { get; set; }
        public int ManufId { get; set; }
        public int MakeId { get; set; }
    }
}
