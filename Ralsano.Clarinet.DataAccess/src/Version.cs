namespace Ralsano.Clarinet.DataAccess
{
    /// <summary>
    /// A row of the Version table. VersionNumber is mapped to the Version column, since a member
    /// cannot carry its class's name.
    /// </summary>
    public class Version
    {
        public int Id { get; set; }
        public double VersionNumber { get; set; }
        public string DataAccessVersion { get; set; }
        public System.DateTime DateApplied { get; set; }
    }
}
