/*
 * Reads schema and rows from a customer database through OLE DB. Every member opens its own
 * connection from ConnectionString and disposes it before returning, so calls share no connection
 * state. ConnectionString must be set before any call. Table, view and column lists come from OLE
 * DB schema rowsets, while distinct values and row reads run SQL text built from the caller's
 * names.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace Ralsano.Clarinet.DataAccess.CustomerDatabase
{
    internal class CustomerDataOle : ICustomerData
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        public string ConnectionString { get; set; }

        public IList<string> TableNames
        {
            get
            {
                List<string> result = new List<string>();
                using (OleDbConnection dbconn = new OleDbConnection(ConnectionString))
                {
                    dbconn.Open();

                    // The restriction slots are catalog, schema, table name and table type, so
                    // only "TABLE" entries are returned and views and system tables are left out.
                    DataTable schemaTable = dbconn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                    foreach (DataRow row in schemaTable.Rows)
                    {
                        // The as-cast yields null for a DBNull name, so a null entry can reach the
                        // list.
                        string tableName = row["TABLE_NAME"] as string;
                        result.Add(tableName);
                    }
                }

                return result;
            }
        }

        public IList<string> Views
        {
            get
            {
                List<string> result = new List<string>();
                using (OleDbConnection dbconn = new OleDbConnection(ConnectionString))
                {
                    dbconn.Open();

                    // Uses the same restriction layout as TableNames, with the type slot set to
                    // "VIEW".
                    DataTable schemaTable = dbconn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "VIEW" });
                    foreach (DataRow row in schemaTable.Rows)
                    {
                        string tableName = row["TABLE_NAME"] as string;
                        result.Add(tableName);
                    }
                }

                return result;
            }
        }

        public IList<string> GetColumns(string table)
        {
            List<string> result = new List<string>();
            using (OleDbConnection dbconn = new OleDbConnection(ConnectionString))
            {
                dbconn.Open();

                // The third slot restricts the column rowset to the named table. A null table
                // leaves it unrestricted, giving columns of every table.
                DataTable schemaTable = dbconn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, table, null });

                foreach (DataRow row in schemaTable.Rows)
                {
                    result.Add(row["COLUMN_NAME"] as string);
                }
            }
            return result;
        }

        public IList<string> GetUniqueEntries(string table, string column, string extraSQL = null)
        {
            List<string> result = new List<string>();

            using (OleDbConnection dbconn = new OleDbConnection(ConnectionString))
            {
                dbconn.Open();

                string sql;
                // A null extraSQL omits the WHERE clause; otherwise the text is inserted verbatim
                // as the condition. For example, column Code, table Products and extraSQL "Line =
                // 2" give "select distinct Code from Products where Line = 2".
                if (extraSQL == null)
                    sql = string.Format("select distinct {0} from {1}", column, table);
                else
                    sql = string.Format("select distinct {0} from {1} where {2}", column, table, extraSQL);

                using (OleDbCommand cmd = new OleDbCommand(sql, dbconn))
                using (OleDbDataReader reader = cmd.ExecuteReader())
                {
                    // Only the first column is read. ToString turns a DBNull value into an empty
                    // string.
                    while (reader.Read())
                        result.Add(reader[0].ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Runs as an iterator, so the connection opens only when enumeration starts and stays open
        /// until enumeration ends or the enumerator is disposed. Each row yields a new dictionary
        /// keyed by column name.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> ExecuteRead(string sql)
        {
            using (OleDbConnection connection = new OleDbConnection(ConnectionString))
            {
                connection.Open();
                using (var command = new OleDbCommand(sql, connection))
                using (OleDbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Dictionary<string, object> fields = new Dictionary<string, object>();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            string columnName = reader.GetName(i);
                            object value = reader.GetValue(i);
                            // Indexer assignment means a repeated column name keeps its last value
                            // instead of throwing.
                            fields[columnName] = value;
                        }
                        yield return fields;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if a connection opens. Any exception from opening returns false with its
        /// message, and message stays null on success.
        /// </summary>
        public bool TestConnection(out string message)
        {
            message = null;
            using (OleDbConnection dbconn = new OleDbConnection(ConnectionString))
            {
                try
                {
                    dbconn.Open();
                    dbconn.Close();
                    return true;
                }
                catch (Exception e)
                {
                    message = e.Message;
                    return false;
                }
                finally
                {
                    dbconn.Dispose();
                }
            }
        }
    }
}
