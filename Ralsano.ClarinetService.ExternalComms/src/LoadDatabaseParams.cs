using System.Runtime.Serialization;

namespace Ralsano.ClarinetService.ExternalComms
{
    /// <summary>
    /// Request to load a job onto one device or group; -1 means not set.
    /// </summary>
    [System.Serializable]
    [DataContract]
    public class LoadDatabaseParams
    {
        [DataMember]
        public int DeviceId { get; set; }
        [DataMember]
        public int GroupId { get; set; }
        [DataMember]
        public string UniqueJobCode { get; set; }
        [DataMember]
        public string CiffFile { get; set; }
        [DataMember]
        public bool DoSelectProduct { get; set; }

        /// <summary>
        /// xml processed on host and
        /// used to select specific variable data source on printer/device.
        /// </summary>
        /// <remarks>
        /// On the host, the following process is used to create single or multiple VariableDataXML's.
        /// BroadcastLoadJob > GroupResultXMLFileSerializeAndSplit() > RemoveUnusedVariableDataRecords()
        /// For single device, the VariableDataXML would be just one element like:
        /// * <virtualdatagroup index="189" name="VIRTUAL DATA 129">
        /// *   <cliconsole id="65" ip="172.16.22.218">
        /// *     <device id="73" ip="172.16.22.218" index="189">Default</device>
        /// *   </cliconsole>
        /// * </virtualdatagroup>
        /// </remarks>
        [DataMember]
        public string VariableDataXML { get; set; }

        /// <summary>
        /// false if data being pushed to remote device,
        /// true if remote device is taking information
        /// from a file or url
        /// </summary>
        [DataMember]
        public bool RemoteDownload { get; set; }

        public LoadDatabaseParams()
        {
            DeviceId = -1;
            GroupId = -1;
            DoSelectProduct = true;
            RemoteDownload = false;
        }

        public LoadDatabaseParams Clone()
        {
            return new LoadDatabaseParams
            {
                DeviceId = this.DeviceId,
                GroupId = this.GroupId,
                UniqueJobCode = this.UniqueJobCode,
                CiffFile = this.CiffFile,
                DoSelectProduct = this.DoSelectProduct,
                VariableDataXML = this.VariableDataXML,
                RemoteDownload = this.RemoteDownload,
            };
        }
    }
}
