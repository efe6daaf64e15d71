/*
 * Holds the short form of a device row listed by group: names, current job and status, and its
 * address bytes and port.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class GetDeviceByGroupID_Result
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string EquipmentDesc { get; set; }
        public string EquipmentReference { get; set; }
        public string CurrentJob { get; set; }
        public Nullable<int> Status { get; set; }
        public byte[] IPAddress { get; set; }
        public int PortNumber { get; set; }
    }
}
