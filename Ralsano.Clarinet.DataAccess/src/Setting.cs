/*
 * Entity for one named setting whose value is text, typed by SettingsTypeId and the SettingsType
 * navigation property.
 */
namespace Ralsano.Clarinet.DataAccess
{
    public class Setting
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public int SettingsTypeId { get; set; }

        public virtual SettingsType SettingsType { get; set; }
    }
}
