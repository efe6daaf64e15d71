/*
 * Device is a persisted record for one piece of equipment, joined to its model, group,
 * communications record and error rows. The public properties hold the stored columns and the
 * virtual ones hold the related objects. Three constructors are offered: an empty one, one that
 * sets the group and model by numeric id, and one that sets them by passing the related objects.
 */
using System;
using System.Collections.Generic;

namespace Ralsano.Clarinet.DataAccess
{
    public class Device
    {
        /// <summary>
        /// Starts Errors as an empty set so that errors can be added straight away on a new device.
        /// </summary>
        public Device()
        {
            this.Errors = new HashSet<Error>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public Nullable<int> GroupId { get; set; }
        public int ModelId { get; set; }
        public string EquipmentDesc { get; set; }
        public string EquipmentReference { get; set; }
        public bool ReselectJobOnDayRollOver { get; set; }
        public bool SyncTimeDuringJobSelect { get; set; }
        public bool SetupGroupBasedOnRemoteSelection { get; set; }
        public string TemplateLocation { get; set; }
        public CiffRefenceField TemplateRefField { get; set; }
        public string CurrentJob { get; set; }
        public Nullable<GeneralStatus> Status { get; set; }
        public Nullable<int> BatchCount { get; set; }
        public int CommsId { get; set; }
        public string LastDownloadedJob { get; set; }
        public Nullable<System.DateTime> LastDownloadDateTime { get; set; }
        public bool ReversePrint { get; set; }
        public bool InversePrint { get; set; }
        public bool OverridePrinterSettings { get; set; }
        public PrintQuantity PrintQty { get; set; }
        public Nullable<int> FixedPrintQty { get; set; }
    
        public virtual Model Model { get; set; }
        public virtual Group Group { get; set; }
        public virtual ICollection<Error> Errors { get; set; }
        public virtual Comm Comm { get; set; }
        
        /// <summary>
        /// Sets the group and model only by id, leaving the Group and Model objects null. It does
        /// not chain to the parameterless constructor, so Errors is not set here. Status, counts,
        /// print settings and download fields keep their defaults.
        /// </summary>
        public Device(string name, int groupId, int modelId, string equipmentDescription, string equipmentReference, Comm comms, bool reselectJobOnDayRollOver, bool syncTimeDuringJobSelect, bool setupGroupBasedOnRemoteSelection, string templateLocation, CiffRefenceField templateRefField)
        {
            Name = name;
            GroupId = groupId;
            ModelId = modelId;
            EquipmentDesc = equipmentDescription;
            EquipmentReference = equipmentReference;
            Comm = comms;
            ReselectJobOnDayRollOver = reselectJobOnDayRollOver;
            SyncTimeDuringJobSelect = syncTimeDuringJobSelect;
            SetupGroupBasedOnRemoteSelection = setupGroupBasedOnRemoteSelection;
            TemplateLocation = templateLocation;
            TemplateRefField = templateRefField;

        }
        /// <summary>
        /// Sets the related Group and Model objects and leaves GroupId null and ModelId 0. As with
        /// the id-based constructor, Errors is not given a set here.
        /// </summary>
        public Device(string name, Group nGroup, Model model, string equipmentDescription, string equipmentReference, Comm comms, bool reselectJobOnDayRollOver, bool syncTimeDuringJobSelect, bool setupGroupBasedOnRemoteSelection, string templateLocation, CiffRefenceField templateRefField)
        {
            Name = name;
            Group = nGroup;
            Model = model;
            EquipmentDesc = equipmentDescription;
            EquipmentReference = equipmentReference;
            Comm = comms;
            ReselectJobOnDayRollOver = reselectJobOnDayRollOver;
            SyncTimeDuringJobSelect = syncTimeDuringJobSelect;
            SetupGroupBasedOnRemoteSelection = setupGroupBasedOnRemoteSelection;
            TemplateLocation = templateLocation;
            TemplateRefField = templateRefField;
        }
    }
}
