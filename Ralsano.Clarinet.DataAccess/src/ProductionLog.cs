/*
 * Entity for one production log row, the same shape as the by-date query result: time, optional
 * equipment id, names, job and an optional batch count.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class ProductionLog
    {
        public int Id { get; set; }
        public System.DateTime DateTime { get; set; }
        public Nullable<int> EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public string GroupName { get; set; }
        public string CurrentJob { get; set; }
        public Nullable<int> BatchCount { get; set; }
    }
}
