/*
 * Sets the contract that both the OLE DB and Oracle readers implement: listing tables, views and
 * columns, reading distinct column values and rows, and testing the connection. ConnectionString
 * must be set before the other members are used.
 */
using System.Collections.Generic;

namespace Ralsano.Clarinet.DataAccess.CustomerDatabase
{
    internal interface ICustomerData
    {
        string ConnectionString { get; set; }

        IList<string> TableNames { get; }
        IList<string> Views { get; }
        IList<string> GetColumns(string table);
        IList<string> GetUniqueEntries(string table, string column, string extraSQL = null);

        IEnumerable<Dictionary<string, object>> ExecuteRead(string sql);
        bool TestConnection(out string message);
    }
}
