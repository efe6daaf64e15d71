/*
 * Holds one model row with its make id and an optional device type id.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class GetModelByMakeID_Result
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int MakeId { get; set; }
        public Nullable<int> DeviceTypeId { get; set; }
    }
}
