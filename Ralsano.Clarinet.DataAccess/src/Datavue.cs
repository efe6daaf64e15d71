/*
 * Finds an equipment row by reference in a new DatavueDataSet and sets the Group on its first
 * linked DatavueEquipment row. False is returned when either row is missing. The dataset is
 * disposed after each call.
 */
using System.Linq;

namespace Ralsano.Clarinet.DataAccess
{
    public class Datavue
    {
        public Datavue()
        {
        }

        public bool UpdateGroupForEquipment(string equipmentRef, string group)
        {
            using (var ds = new DatavueDataSet())
            {
                DatavueDataSet.Equipment_TableRow equipment =
                    ds.Equipment_Table.FirstOrDefault(e => e.Equipment_Ref == equipmentRef);

                if (equipment == null)
                {
                    return false;
                }

                DatavueDataSet.DatavueEquipmentRow datavueEquipment =
                    equipment.GetDatavueEquipmentRows().FirstOrDefault();

                if (datavueEquipment == null)
                {
                    return false;
                }

                // The value is edited, the dataset is written through UpdateDatavueEquipment, and
                // then AcceptChanges marks the row unchanged.
                datavueEquipment.BeginEdit();

                datavueEquipment.Group = group;

                datavueEquipment.EndEdit();
                ds.UpdateDatavueEquipment();
                datavueEquipment.AcceptChanges();
            }

            return true;
        }
    }
}
