/*
 * Entity naming one kind of setting by its Type text.
 */
namespace Ralsano.Clarinet.DataAccess
{
    public class SettingsType
    {
        public int Id { get; set; }
        public string Type { get; set; }
    }
}
