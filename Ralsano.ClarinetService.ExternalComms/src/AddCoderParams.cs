/*
 * Holds one device's settings for exchange across the data contract: make and model, description,
 * address and port, template location, group and print options. FromDatabaseDevice fills an
 * instance from a database Device. UpdateModelIDFromDB and UpdateMakeModelFromDB convert between
 * the 'Manufacturer (Make)' label in Make and the numeric ModelId through the entities context,
 * with DecomposeManMakeModel and UpdateMakeModel as the two directions of that label format. Make
 * and Model are not data members, so only ModelId carries the model over the contract. Equality
 * and hashing use only the naming and connection fields, while CopyTo and CloneParams copy every
 * backing field.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using Ralsano.Clarinet.DataAccess;
using System.Data.Entity;
using CallaTo;

namespace Ralsano.ClarinetService.ExternalComms
{
    [Serializable]
    [DataContract]
    public class AddCoderParams
    {
        /// <summary>
        /// The string fields start empty rather than null because IsValid reads their Length and
        /// GetHashCode enumerates them without null checks.
        /// </summary>
        string m_Make = "";
        string m_Model = "";
        string m_Equipment = "";
        string m_EquipmentReference = "";
        string m_IP = "";
        int m_Port = 0;
        /// <summary>
        /// Stays -1 until UpdateModelIDFromDB or a caller sets it; FromDatabaseDevice and the
        /// six-argument constructor leave it unchanged.
        /// </summary>
        int m_ModelID = -1;
        string m_WorkingDirectory = "";
        int? m_GroupId = null;
        bool m_ReselectJobOnDayRollover = false;
        bool m_SyncTimeDuringJobSelection = false;
        bool m_SetupGroupBasedOnRemoteSelection = false;
        bool m_reversePrint = false;
        bool m_inversePrint = false;
        CiffRefenceField m_TemplateReference;
        bool m_overridePrinterSettings = false;
        PrintQuantity m_printQty = PrintQuantity.Unlimited;
        int? m_FixedPrintQty = null;

        /// <summary>
        /// Copies a database Device into an existing instance, so result must already be non-null.
        /// ModelId is not set here, and if device.Model is null UpdateMakeModel returns false,
        /// which is ignored, and Make and Model keep their previous values.
        /// </summary>
        public static void FromDatabaseDevice(Device device, ref AddCoderParams result)
        {
            UpdateMakeModel(result, device.Model);

            result.EquipmentDesc = device.EquipmentDesc;
            result.EquipmentReference = device.EquipmentReference;

            var ip = new IPAddress(device.Comm.IPAddress);
            result.IP = ip.ToString();
            result.Port = device.Comm.PortNumber;
            result.TemplateLocation = device.TemplateLocation;
            result.GroupId = device.GroupId;
            result.ReselectJobOnDayRollover = device.ReselectJobOnDayRollOver;
            result.SyncTimeDuringJobSelection = device.SyncTimeDuringJobSelect;
            result.SetupGroupBasedOnRemoteSelection = device.SetupGroupBasedOnRemoteSelection;
            result.TemplateRefField = device.TemplateRefField;
            result.ReversePrint = device.ReversePrint;
            result.InversePrint = device.InversePrint;
            result.OverridePrinterSettings = device.OverridePrinterSettings;
            result.PrintQty = device.PrintQty;
            result.FixedPrintQty = device.FixedPrintQty;
        }

        /// <summary>
        /// Writes the backing fields directly, so virtual property overrides in a subclass are not
        /// run, and fields a subclass adds, such as PreviousEquipmentName, are not copied.
        /// </summary>
        public void CopyTo(AddCoderParams copyToThis)
        {
            copyToThis.m_Make = this.m_Make;
            copyToThis.m_Model = this.m_Model;
            copyToThis.m_Equipment = this.m_Equipment;
            copyToThis.m_EquipmentReference = this.m_EquipmentReference;
            copyToThis.m_IP = this.m_IP;
            copyToThis.m_Port = this.m_Port;
            copyToThis.m_ModelID = this.m_ModelID;
            copyToThis.m_WorkingDirectory = this.m_WorkingDirectory;
            copyToThis.m_GroupId = this.m_GroupId;
            copyToThis.m_ReselectJobOnDayRollover = this.m_ReselectJobOnDayRollover;
            copyToThis.m_SyncTimeDuringJobSelection = this.m_SyncTimeDuringJobSelection;
            copyToThis.m_SetupGroupBasedOnRemoteSelection = this.m_SetupGroupBasedOnRemoteSelection;
            copyToThis.m_TemplateReference = this.m_TemplateReference;
            copyToThis.m_reversePrint = this.m_reversePrint;
            copyToThis.m_inversePrint = this.m_inversePrint;
            copyToThis.m_overridePrinterSettings = this.m_overridePrinterSettings;
            copyToThis.m_printQty = this.m_printQty;
            copyToThis.m_FixedPrintQty = this.m_FixedPrintQty;
        }

        /// <summary>
        /// Always creates a plain AddCoderParams, so calling it on an EditCoderParams returns an
        /// object without PreviousEquipmentName.
        /// </summary>
        public AddCoderParams CloneParams()
        {
            var result = new AddCoderParams();
            CopyTo(result);
            return result;
        }

        /// <summary>
        /// Compares only description, reference, IP, make, model, port and template location;
        /// instances that differ only in ModelId, group or print options are equal, and an
        /// EditCoderParams can equal an AddCoderParams.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as AddCoderParams;
            if (other == null)
                return false;

            if (other.EquipmentDesc != this.EquipmentDesc)
                return false;
            if (other.EquipmentReference != this.EquipmentReference)
                return false;
            if (other.IP != this.IP)
                return false;
            if (other.Make != this.Make)
                return false;
            if (other.Model != this.Model)
                return false;
            if (other.Port != this.Port)
                return false;
            if (other.TemplateLocation != this.TemplateLocation)
                return false;

            return true;
        }

        /// <summary>
        /// Hashes the same fields Equals compares, so equal instances get equal hashes. The
        /// strings' characters are concatenated, then each of the four bytes of Port is appended as
        /// a char; for Port 80 on a little-endian machine these are 80, 0, 0, 0. Because strings
        /// are joined without separators, 'ab' then 'c' and 'a' then 'bc' give the same data. A
        /// null string field makes this throw.
        /// </summary>
        public override int GetHashCode()
        {
            var items = EquipmentDesc.ToList();
            items.AddRange(EquipmentReference.ToList());
            items.AddRange(IP.ToList());
            items.AddRange(Make.ToList());
            items.AddRange(Model.ToList());
            items.AddRange(TemplateLocation.ToList());

            foreach (int b in BitConverter.GetBytes(Port))
                items.Add((char)b);

            // Each char takes sizeof(char) = 2 bytes, so a list of 10 chars fills a 20-byte array
            // that BlockCopy copies raw from the char array before hashing.
            var data = new byte[items.Count * sizeof(char)];
            Buffer.BlockCopy(items.ToArray(), 0, data, 0, data.Length);
            return data.Hash();
        }

        public AddCoderParams()
        {
        }

        /// <summary>
        /// The Int16 port widens to int; ModelId stays -1 and the group and print options keep
        /// their defaults.
        /// </summary>
        public AddCoderParams(string make, string model, string equipment, string equipmentReference, string ipAddress, Int16 port)
        {
            Make = make;
            Model = model;
            EquipmentDesc = equipment;
            EquipmentReference = equipmentReference;
            IP = ipAddress;
            Port = port;
        }

        /// <summary>
        /// Requires non-empty make, model, description and IP and a non-zero port;
        /// EquipmentReference, TemplateLocation and ModelId are not checked, and a negative port
        /// passes.
        /// </summary>
        public virtual bool IsValid()
        {
            if (m_Make.Length == 0)
                return false;
            if (m_Model.Length == 0)
                return false;
            if (m_Equipment.Length == 0)
                return false;
            if (m_IP.Length == 0)
                return false;
            if (m_Port == 0)
                return false;

            return true;
        }

        [Category("Device")]
        [DataMember]
        public int ModelId //used for serialization, as opposed to make/model
        {
            get { return m_ModelID; }
            set { m_ModelID = value; }
        }

        [Category("Device")]
        public virtual string Make
        {
            get { return m_Make; }
            set { m_Make = value; }
        }

        [Category("Device")]
        /// <remarks>Includes model version if preset (ie 1/PC7).</remarks>
        public virtual string Model
        {
            get { return m_Model; }
            set { m_Model = value; }
        }

        [Category("Description")]
        [DataMember]
        public virtual string EquipmentDesc
        {
            get { return m_Equipment; }
            set { m_Equipment = value; }
        }

        [Category("Description")]
        [DataMember]
        public virtual string EquipmentReference
        {
            get { return m_EquipmentReference; }
            set { m_EquipmentReference = value; }
        }

        [Category("Communication")]
        [DataMember]
        public virtual string IP
        {
            get { return m_IP; }
            set { m_IP = value; }
        }

        [Category("Communication")]
        [DataMember]
        public virtual int Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }

        public string IPandPort { get { return IP + ":" + Port; } }

        [Category("Stuff")]
        [DataMember]
        public virtual string TemplateLocation
        {
            get { return m_WorkingDirectory; }
            set { m_WorkingDirectory = value; }
        }

        /// <summary>
        /// Used for client & server side broadcasting. Also useful to include in the device before
        /// sending it to an external client.
        /// </summary>
        [DataMember]
        public virtual int? GroupId
        {
            get { return m_GroupId; }
            set { m_GroupId = value; }
        }

        [DataMember]
        public virtual bool ReselectJobOnDayRollover
        {
            get { return m_ReselectJobOnDayRollover; }
            set { m_ReselectJobOnDayRollover = value; }
        }

        [DataMember]
        public virtual bool SyncTimeDuringJobSelection
        {
            get { return m_SyncTimeDuringJobSelection; }
            set { m_SyncTimeDuringJobSelection = value; }
        }

        [DataMember]
        public virtual bool ReversePrint
        {
            get { return m_reversePrint; }
            set { m_reversePrint = value; }
        }

        [DataMember]
        public virtual bool InversePrint
        {
            get { return m_inversePrint; }
            set { m_inversePrint = value; }
        }

        [DataMember]
        public virtual bool OverridePrinterSettings
        {
            get { return m_overridePrinterSettings; }
            set { m_overridePrinterSettings = value; }
        }

        [DataMember]
        public virtual bool SetupGroupBasedOnRemoteSelection
        {
            get { return m_SetupGroupBasedOnRemoteSelection; }
            set { m_SetupGroupBasedOnRemoteSelection = value; }
        }

        [DataMember]
        public virtual CiffRefenceField TemplateRefField
        {
            get { return m_TemplateReference; }
            set { m_TemplateReference = value; }
        }

        [DataMember]
        public virtual PrintQuantity PrintQty
        {
            get { return m_printQty; }
            set { m_printQty = value; }
        }

        [DataMember]
        public virtual int? FixedPrintQty
        {
            get { return m_FixedPrintQty; }
            set { m_FixedPrintQty = value; }
        }

        /// <summary>
        /// Goes through the virtual IsValid, so a subclass's extra checks apply here too.
        /// </summary>
        public bool ConfigurationValid { get { return IsValid(); } }

        /// <summary>
        /// Use make/model to find ID
        /// </summary>
        /// <returns>true on success, false on failure</returns>
        public bool UpdateModelIDFromDB()
        {
            // Opens its own context for this one lookup and disposes it on exit; Make and Model
            // themselves are never changed by this method.
            using (var ctx = new RalsanoClarinetEntities())
            {
                // Make 'Maker (Series)' splits into manufacturer 'Maker' and make 'Series'; Model
                // passes through unchanged.
                var tup = DecomposeManMakeModel(Make, Model);
                string realManufacturer = tup.Item1;
                string realMake = tup.Item2;
                string realModel = tup.Item3;

                // Each name must match exactly and the first match wins; ModelId is changed only
                // when all three levels are found. A make with an empty name, written as the
                // manufacturer alone, is found under the missing make.
                var man = ctx.Manufacturers.Include(m => m.Makes.Select(mk => mk.Models)).Where(m => m.Name == realManufacturer).FirstOrDefault();
                if (man == null)
                    return false;

                var mak = man.Makes.Where(m => (m.Name ?? "") == (realMake ?? "")).FirstOrDefault();
                if (mak == null)
                    return false;

                var mod = mak.Models.Where(m => m.Name == realModel).FirstOrDefault();
                if (mod == null)
                    return false;

                ModelId = mod.Id;
            }

            return true;
        }

        /// <summary>
        /// Separate man string into manufacturer and make
        /// </summary>
        /// <param name="man"></param>
        /// <param name="model"></param>
        /// <returns>tuple of manufacture & make & model</returns>
        public static Tuple<string, string, string> 
            DecomposeManMakeModel(string man, string model)
        {
            // Splits on ' (' and drops empty parts. 'Maker (Series)' gives ['Maker', 'Series)'],
            // the second part ends in ')', so the result is ('Maker', 'Series', model). 'Maker'
            // alone, or 'Maker (Series' without a closing parenthesis, keeps the whole string as
            // manufacturer with make null. With 'Maker (A) (B)' only 'A' is taken and the third
            // part is dropped.
            var arr = man.Split(new string[] { " (" }, StringSplitOptions.RemoveEmptyEntries);
            
            string realMake = "";
            bool hasMake = false;
            if (arr.Length > 1 && arr[1].Last() == ')')
            {
                man = arr[0];
                realMake = arr[1].Trim(')');
                hasMake = true;
            }
            
            // No make is returned as null, not empty; the lookup in UpdateModelIDFromDB coalesces
            // both sides to an empty string, so this matches a make stored with a null or empty
            // name.
            if (!hasMake)
                realMake = null;

            return Tuple.Create(man, realMake, model);
        }

        /// <summary>
        /// Use id to fill in make, model, & man
        /// </summary>
        /// <returns>true on success</returns>
        public bool UpdateMakeModelFromDB()
        {
            using (RalsanoClarinetEntities ctx = new RalsanoClarinetEntities())
            {
                // Manufacturer is loaded with the model so UpdateMakeModel can read both names; if
                // no model has this ModelId, mod is null and the method returns false without
                // changing Make or Model.
                var mod = ctx.Models.Include(m => m.Make.Manufacturer)
                    .Where(m => m.Id == this.ModelId).FirstOrDefault();

                return UpdateMakeModel(this, mod);
            }
        }

        /// <summary>
        /// Builds the label DecomposeManMakeModel takes apart: a make with a null or empty name
        /// gives just the manufacturer name, otherwise 'Manufacturer (Make)'; Model gets the model
        /// name. Expects model.Make and its Manufacturer to be loaded.
        /// </summary>
        static bool UpdateMakeModel(AddCoderParams addCoderParams, Model model)
        {
            if (model == null)
                return false;

            addCoderParams.Model = model.Name;

            if (String.IsNullOrEmpty(model.Make.Name))
                addCoderParams.Make = model.Make.Manufacturer.Name;
            else
                addCoderParams.Make = model.Make.Manufacturer.Name + " (" + model.Make.Name + ")";

            return true;
        }
    }
}
