/*
 * Holds one group row: id, name, an optional parent id and a restriction column name.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class GetAllGroups_Result
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Nullable<int> ParentId { get; set; }
        public string GroupRestrictionColumnName { get; set; }
    }
}
