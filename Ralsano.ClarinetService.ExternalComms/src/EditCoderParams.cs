/*
 * Adds PreviousEquipmentName as a data member; validation rejects a null or empty value before
 * running the base AddCoderParams checks, so both must pass.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Ralsano.ClarinetService.ExternalComms
{
    [System.Serializable]
    [DataContract]
    public class EditCoderParams : AddCoderParams
    {
        [Category("Editing Device")]
        [DataMember]
        public string PreviousEquipmentName { get; set; }

        public override bool IsValid()
        {
            if (PreviousEquipmentName == null || PreviousEquipmentName.Length == 0)
                return false;

            return base.IsValid();
        }
    }
}
