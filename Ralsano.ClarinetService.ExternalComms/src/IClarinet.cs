/*
 * Sessionful duplex WCF service contract: clients call these operations to manage devices, groups
 * and scan points, prepare, load and preview jobs, write settings and handle licensing. The
 * service can push results back to the same client through IClarinetCallBack during that session.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Ralsano.ClarinetService.LicenseUtils;
using Ralsano.Clarinet.DataAccess;

namespace Ralsano.ClarinetService.ExternalComms
{
    /// <summary>
    /// SessionMode.Required means every endpoint must use a binding that supports sessions, and the
    /// callback channel is bound to each client's session.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IClarinetCallBack), SessionMode = SessionMode.Required)]
    public interface IClarinet
    {
        #region Station Setup
        [OperationContract]
        long AddDevice(AddCoderParams parms);
        [OperationContract]
        long EditDevice(EditCoderParams parms);
        [OperationContract]
        long RemoveDevice(string equipment);
        [OperationContract]
        long TestMessage(System.TimeSpan duration, ushort updates);
        #endregion

        [OperationContract]
        long PrepJobFromDatabase(LoadDatabaseParams parms);
        /// <summary>
        /// Takes the same LoadDatabaseParams as PrepJobFromDatabase, plus the variable data to
        /// apply.
        /// </summary>
        [OperationContract]
        long LoadJobFromDatabase(LoadDatabaseParams parms, VariableData data);
        [OperationContract]
        long GeneratePreviews(LoadDatabaseParams parms, VariableData data, string user);
        [OperationContract]
        long UpdateShiftCodes(IList<ShiftCode> codes);

        [OperationContract]
        long WriteSettings(IDictionary<string, string> settings);
        [OperationContract]
        long WriteCustomerDatabaseSettings(CustomerDatabaseParams parms);

        /// <summary>
        /// parentId is nullable, so a group can be created with no parent.
        /// </summary>
        [OperationContract]
        long AddGroup(string groupName, int? parentId, string groupRestrictionColumnName);
        [OperationContract]
        long EditGroup(int groupId, string groupName, int? parentId, string groupRestrictionColumnName);
        [OperationContract]
        long DeleteGroup(int groupId);

        [OperationContract]
        long AddScanpoint(ScanPointParams parms);
        /// <summary>
        /// The scan point to change is named by scanPointId, separate from the new values in parms.
        /// </summary>
        [OperationContract]
        long EditScanpoint(ScanPointParams parms, int scanPointId);
        [OperationContract]
        long RemoveScanpoint(int scanPointId);

        #region Licensing and Updates
        [OperationContract]
        long GetVersionInfo();
        [OperationContract]
        LicenseInfo GetLicenseInfo();
        /// <summary>
        /// A void operation that is not marked one-way is still request-reply, so the caller waits
        /// for it to finish and receives any fault.
        /// </summary>
        [OperationContract]
        void SetLicenseInfo(LicenseInfo info);
        [OperationContract]
        long ActivateOnline(string licenseID, string password);
        [OperationContract]
        bool ActivateOffline(string activationCode);

        /// <summary>
        /// Nullable arguments let callers leave a licensing value unset.
        /// </summary>
        [OperationContract]
        string SetLicensing(string coder, bool? demo, int? daysLeft, int? coders);
        #endregion
    }
}
