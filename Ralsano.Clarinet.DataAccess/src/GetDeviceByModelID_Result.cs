/*
 * Holds a device row listed by model, with its model id and an optional group id.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class GetDeviceByModelID_Result
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string EquipmentDesc { get; set; }
        public string EquipmentReference { get; set; }
        public int ModelId { get; set; }
        public Nullable<int> GroupId { get; set; }
    }
}
