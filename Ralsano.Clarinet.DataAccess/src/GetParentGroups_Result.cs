/*
 * Holds the id and name of one parent group.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class GetParentGroups_Result
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
