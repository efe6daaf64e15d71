/*
 * Holds one row of a device-type query: id, name and description, with no behaviour.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class GetAllDeviceType_Result
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
