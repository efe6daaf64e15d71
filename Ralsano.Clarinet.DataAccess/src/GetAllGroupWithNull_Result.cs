/*
 * Holds one group row whose id may be null, next to the group's name.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class GetAllGroupWithNull_Result
    {
        public Nullable<int> Id { get; set; }
        public string Name { get; set; }
    }
}
