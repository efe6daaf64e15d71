/*
 * Carries a customer database configuration across the data contract: which database to use, the
 * jobs table, the column holding each job field, and display names for the job codes. CreateFrom
 * builds one from a CustomerData entity by copying each matching property one to one; the class
 * holds no other logic.
 */
using System.Runtime.Serialization;
using Ralsano.Clarinet.DataAccess;

namespace Ralsano.ClarinetService.ExternalComms
{
    [DataContract]
    public class CustomerDatabaseParams
    {
        /// <summary>
        /// Copies twenty-one properties by name from cu, which must be non-null;
        /// AltConnectionString is the only property not set here. Values are copied as they are, so
        /// null or empty column names pass straight through.
        /// </summary>
        public static CustomerDatabaseParams CreateFrom(CustomerData cu)
        {
            return new CustomerDatabaseParams
            {
                AuxCiffColumn = cu.AuxCiffColumn,
                CiffReferenceColumn = cu.CiffReferenceColumn,
                ClarisoftDatabase = cu.ClarisoftDatabase,
                CustomerDatabase = cu.CustomerDatabase,
                DescriptionColumn = cu.DescriptionColumn,
                ExtraCiff1Column = cu.ExtraCiff1Column,
                ExtraCiff2Column = cu.ExtraCiff2Column,
                ExtraCiff3Column = cu.ExtraCiff3Column,
                JobCode1Column = cu.JobCode1Column,
                JobCode1DisplayName = cu.JobCode1DisplayName,
                JobCode2Column = cu.JobCode2Column,
                JobCode2DisplayName = cu.JobCode2DisplayName,
                JobCode3Column = cu.JobCode3Column,
                JobCode3DisplayName = cu.JobCode3DisplayName,
                JobsTable = cu.JobsTable,
                PrimaryBarcodeColumn = cu.PrimaryBarcodeColumn,
                PrintQuantityColumn = cu.PrintQuantityColumn,
                SecondaryBarcodeColumn = cu.SecondaryBarcodeColumn,
                UniqueJobCodeColumn = cu.UniqueJobCodeColumn,
                UniqueJobCodeDisplayName = cu.UniqueJobCodeDisplayName,
                FixedPrintQuantityColumn = cu.FixedPrintQuantityColumn,
            };
        }

        [DataMember]
        public string CustomerDatabase { get; set; }
        [DataMember]
        public bool ClarisoftDatabase { get; set; }
        /// <summary>
        /// The one member CreateFrom leaves unset, so it is null unless the caller assigns it after
        /// creation.
        /// </summary>
        [DataMember]
        public string AltConnectionString { get; set; }

        [DataMember]
        public string JobsTable { get; set; }
        [DataMember]
        public string CiffReferenceColumn { get; set; }
        [DataMember]
        public string UniqueJobCodeColumn { get; set; }
        [DataMember]
        public string AuxCiffColumn { get; set; }
        [DataMember]
        public string JobCode1Column { get; set; }
        [DataMember]
        public string JobCode2Column { get; set; }
        [DataMember]
        public string JobCode3Column { get; set; }
        [DataMember]
        public string PrimaryBarcodeColumn { get; set; }
        [DataMember]
        public string SecondaryBarcodeColumn { get; set; }
        [DataMember]
        public string ExtraCiff1Column { get; set; }
        [DataMember]
        public string ExtraCiff2Column { get; set; }
        [DataMember]
        public string ExtraCiff3Column { get; set; }
        [DataMember]
        public string DescriptionColumn { get; set; }
        [DataMember]
        public string PrintQuantityColumn { get; set; }
        [DataMember]
        public string FixedPrintQuantityColumn { get; set; }
        [DataMember]
        public string JobCode1DisplayName { get; set; }
        [DataMember]
        public string JobCode2DisplayName { get; set; }
        [DataMember]
        public string JobCode3DisplayName { get; set; }
        [DataMember]
        public string UniqueJobCodeDisplayName { get; set; }
    }
}
