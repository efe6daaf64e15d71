using System;

namespace Ralsano.Clarinet.DataAccess
{
    /// <summary>
    /// A row of the TypeModelMakeMan view: one model with its make, manufacturer and device type.
    /// </summary>
    public class TypeModelMakeMan
    {
        public int ModelId { get; set; }
        public string ModelName { get; set; }
        public int MakeId { get; set; }
        public string MakeName { get; set; }
        public int ManufacturerId { get; set; }
        public string ManufacturerName { get; set; }
        public Nullable<int> DeviceTypeId { get; set; }
        public string DeviceTypeName { get; set; }
    }
}
