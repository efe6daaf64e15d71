/*
 * Integer-backed enums for kinds of unsolicited update and kinds of variable field.
 */
namespace Ralsano.ClarinetService.ExternalComms
{
    public enum UnsolicitedResponseType : int
    {
        /// <summary>
        /// Values are implicit from zero, so reordering members changes their numbers.
        /// </summary>
        StatusUpdate,
        DeviceErrorUpdate,
        DevicesChanged,
        UpdateEquipment,
        UpdateLastDownloaded,
    }

    public enum VariableType : int
    {
        Text,
        Price,
        Date,
        Serial,
        PrintQty,
    }
}
