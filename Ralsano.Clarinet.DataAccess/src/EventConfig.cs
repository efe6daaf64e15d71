/*
 * Configuration event codes with explicit values running consecutively from 0x400001 to 0x400014.
 * Because the values are written out, reordering or inserting members leaves existing codes
 * unchanged. A new member needs its own unused value.
 */
namespace Ralsano.Clarinet.DataAccess
{
    public enum EventConfig
    {
        EquipmentAdd = 0x400001,
        EquipmentRename = 0x400002,
        EquipmentRemove = 0x400003,
        EquipmentMove = 0x400004,
        EquipmentChange = 0x400005,
        GroupAdd = 0x400006,
        GroupRename = 0x400007,
        GroupRemove = 0x400008,
        GroupMove = 0x400009,
        GroupChange = 0x40000A,
        ScanpointAdd = 0x40000B,
        ScanpointRemove = 0x40000C,
        ScanpointChange = 0x40000D,
        DatabaseChange = 0x40000E,
        LoggingChange = 0x40000F,
        ShiftChange = 0x400010,
        StartOfDayChange = 0x400011,
        OptionsChange = 0x400012,
        UserlevelsChange = 0x400013,
        DataCapture = 0x400014,
    }
}
