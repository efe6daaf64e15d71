/*
 * EventLog is one row of the event log, recording equipment, group, job, event code and text,
 * extra information and user.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class EventLog
    {
        public int Id { get; set; }
        public Nullable<int> EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public string GroupName { get; set; }
        public System.DateTime DateTime { get; set; }
        public int DataQuality { get; set; }
        public string CurrentJob { get; set; }
        public Nullable<int> EventCode { get; set; }
        public string AdditionalInfo { get; set; }
        public Nullable<int> UserId { get; set; }
        public string Event { get; set; }

        public EventLog() { }
        

        /// <summary>
        /// The timestamp is the local machine time when the entry is built, and DataQuality is
        /// always set to 1.
        /// </summary>
        public EventLog(int? equipmentId, string equipmentName, string groupName, int? eventCode,
            string eventText, string currentJob, string additionalInfo, int? userId)
        {
            this.EquipmentId = equipmentId;
            this.EquipmentName = equipmentName;
            this.GroupName = groupName;
            this.DateTime = System.DateTime.Now;
            this.DataQuality = 1;
            this.CurrentJob = currentJob;
            this.EventCode = eventCode;
            this.AdditionalInfo = additionalInfo;
            this.UserId = userId;
            this.Event = eventText;
        }

        /// <summary>
        /// Makes an entry with only additional information, leaving every id, name, code and text
        /// field null. The timestamp and data quality are set the same way as in the full
        /// constructor.
        /// </summary>
        public EventLog(string additionalInfo)
            : this(null, null, null, null, null, null, additionalInfo, null)
        { }
    }
}
