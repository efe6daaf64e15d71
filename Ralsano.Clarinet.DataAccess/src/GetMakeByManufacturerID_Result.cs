/*
 * Holds one make row with the id of its manufacturer.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class GetMakeByManufacturerID_Result
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ManufacturerId { get; set; }
    }
}
