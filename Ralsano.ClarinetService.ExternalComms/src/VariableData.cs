/*
 * Defines serializable data contracts for a list of variable fields, each carrying a prompt,
 * value, default, padding, mask and device/index addressing. VariableData holds the items, and
 * date, price and serial subclasses add their own members. Each constructor sets Type to match its
 * class. The date subclass also computes an offset date from its base Date.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ralsano.ClarinetService.ExternalComms
{
    /// <summary>
    /// The KnownType attributes let the data contract serializer write and read the three
    /// subclasses wherever a VariableDataItem is declared, as in VariableData.Items. A subclass not
    /// listed here fails to serialize through the base type.
    /// </summary>
    [DataContract]
    [KnownType(typeof(VariableDataDateItem))]
    [KnownType(typeof(VariableDataPriceItem))]
    [KnownType(typeof(VariableDataSerialItem))]
    public class VariableDataItem
    {
        /// <summary>
        /// The data contract serializer does not run constructors when it deserializes. Type is a
        /// data member, so after deserialization it holds the serialized value rather than this
        /// default.
        /// </summary>
        public VariableDataItem()
        {
            Type = VariableType.Text;
        }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string Prompt { get; set; }

        [DataMember]
        public string Default { get; set; }

        [DataMember]
        public int? MaxNumOfChars { get; set; }

        [DataMember]
        public char? PadChar { get; set; }

        [DataMember]
        public PaddingType PadMode { get; set; }

        [DataMember]
        public string Mask { get; set; }

        [DataMember]
        public int DeviceId { get; set; }

        [DataMember]
        public int SubIndex { get; set; }

        [DataMember]
        public int FieldIndex { get; set; }

        [DataMember]
        public int DataIndex { get; set; }

        [DataMember]
        public VariableType Type { get; set; }

        public override string ToString()
        {
            // With Prompt "Qty", Value "5" and DeviceId 2 this gives "VariableData: Qty = 5
            // (DeviceId: 2)". A null Prompt or Value prints as empty text.
            return string.Format("VariableData: {0} = {1} (DeviceId: {2})", Prompt, Value, DeviceId);
        }

        public enum PaddingType
        {
            Left,
            Right
        }
    }

    [DataContract]
    public class VariableData
    {
        public VariableData()
        {
            // A new instance starts with an empty list rather than null. Items is a public field,
            // so callers can still replace it.
            Items = new List<VariableDataItem>();
        }

        [DataMember]
        public List<VariableDataItem> Items;
    }

    [DataContract]
    public class VariableDataDateItem : VariableDataItem
    {
        public VariableDataDateItem()
        {
            Type = VariableType.Date;
        }

        [DataMember]
        public int DayOffset { get; set; }

        [DataMember]
        public int WeekOffset { get; set; }

        [DataMember]
        public int MonthOffset { get; set; }

        [DataMember]
        public int YearOffset { get; set; }

        /// <summary>
        /// GetDate applies the offset members to this base date.
        /// </summary>
        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public string Reference { get; set; }

        public DateTime GetDate()
        {
            // Years and months are added first, then weeks and days. Negative offsets move
            // backwards. Example: the 30th of a 31-day month with DayOffset 3 gives the 2nd of the
            // next month. A result outside the DateTime range throws ArgumentOutOfRangeException.
            return Date.AddYears(YearOffset).AddMonths(MonthOffset).AddDays(7 * WeekOffset + DayOffset);
        }
    }

    [DataContract]
    public class VariableDataPriceItem : VariableDataItem
    {
        public VariableDataPriceItem()
        {
            Type = VariableType.Price;
        }

        [DataMember]
        public int MinVal { get; set; }

        [DataMember]
        public int MaxVal { get; set; }

        [DataMember]
        public int DecimalPlaces { get; set; }

        [DataMember]
        public int Price { get; set; }

        /// <summary>
        /// This member is declared as object, so its runtime type must be one the serializer knows,
        /// or serialization fails.
        /// </summary>
        [DataMember]
        public object Object { get; set; }
    }

    [DataContract]
    public class VariableDataSerialItem : VariableDataItem
    {
        public VariableDataSerialItem()
        {
            Type = VariableType.Serial;
        }

        [DataMember]
        public int StartVal { get; set; }

        [DataMember]
        public int EndVal { get; set; }

        [DataMember]
        public bool AlphaNum { get; set; }
    }
}
