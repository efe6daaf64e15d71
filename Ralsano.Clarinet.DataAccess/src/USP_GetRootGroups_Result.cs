/*
 * Holds the id and name of one group from the root-group query.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class USP_GetRootGroups_Result
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
