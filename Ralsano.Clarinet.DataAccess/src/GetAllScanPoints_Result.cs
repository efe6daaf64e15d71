/*
 * Holds one scan point row, including its comms link id, raw address bytes, port, timeout and two
 * integer mode codes.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class GetAllScanPoints_Result
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int CommsId { get; set; }
        public byte[] IPAddress { get; set; }
        public int PortNumber { get; set; }
        public int Timeout { get; set; }
        public int JobSelectType { get; set; }
        public int Mode { get; set; }
    }
}
