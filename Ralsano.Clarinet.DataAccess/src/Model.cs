/*
 * Entity for a model, tied to its make by MakeId and the Make navigation property. The device type
 * is optional.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class Model
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int MakeId { get; set; }
        public Nullable<int> DeviceTypeId { get; set; }

        public virtual Make Make { get; set; }
    }
}
