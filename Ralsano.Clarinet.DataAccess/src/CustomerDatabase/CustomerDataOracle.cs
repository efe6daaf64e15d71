/*
 * Gives the same customer database operations as the OLE DB version through the managed Oracle
 * client. Each member opens and disposes its own connection from ConnectionString, which must be
 * set first. Table and view names come from GetSchema collections filtered by a type column.
 * Column names come from the metadata of a select on the table. Distinct values and row reads run
 * SQL text built from the caller's arguments.
 */
using NLog;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;

namespace Ralsano.Clarinet.DataAccess.CustomerDatabase
{
    internal class CustomerDataOracle : ICustomerData
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        public string ConnectionString { get; set; }

        public IList<string> TableNames
        {
            get
            {
                List<string> result = new List<string>();

                using (OracleConnection dbconn = new OracleConnection(ConnectionString))
                {
                    dbconn.Open();

                    // The "Tables" collection also holds system tables, which the TYPE check below
                    // skips.
                    DataTable schemaTable = dbconn.GetSchema("Tables");
                    foreach (DataRow row in schemaTable.Rows)
                    {
                        if (row["TYPE"].ToString() == "SYSTEM TABLE")
                            continue;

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

                using (OracleConnection dbconn = new OracleConnection(ConnectionString))
                {
                    dbconn.Open();

                    DataTable schemaTable = dbconn.GetSchema("Views");
                    foreach (DataRow row in schemaTable.Rows)
                    {
                        // Only rows whose TABLE_TYPE reads exactly "VIEW" are kept.
                        if (row["TABLE_TYPE"].ToString() != "VIEW")
                            continue;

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
            using (OracleConnection dbconn = new OracleConnection(ConnectionString))
            {
                dbconn.Open();

                // Column names come from the reader's field metadata, so no rows are read. An
                // empty table still returns every column name.
                string sql = string.Format("select * from {0}", table);
                using (OracleCommand cmd = new OracleCommand(sql, dbconn))
                using (OracleDataReader reader = cmd.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                        result.Add(reader.GetName(i));
                }
            }
            return result;
        }

        public IList<string> GetUniqueEntries(string table, string column, string extraSQL = null)
        {
            List<string> result = new List<string>();
            using (OracleConnection dbconn = new OracleConnection(ConnectionString))
            {
                dbconn.Open();

                string sql;
                // A null extraSQL omits the WHERE clause; otherwise the text becomes the condition
                // verbatim. For example, column Code, table Products and extraSQL "Line = 2" give
                // "select distinct Code from Products where Line = 2".
                if (extraSQL == null)
                    sql = string.Format("select distinct {0} from {1}", column, table);
                else
                    sql = string.Format("select distinct {0} from {1} where {2}", column, table, extraSQL);

                using (OracleCommand command = new OracleCommand(sql, dbconn))
                using (OracleDataReader reader = command.ExecuteReader())
                {
                    // Only the first column is read. ToString turns DBNull into an empty string.
                    while (reader.Read())
                        result.Add(reader[0].ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Runs as an iterator, so the connection opens only when enumeration starts and closes
        /// when enumeration ends or the enumerator is disposed. Each row yields a fresh dictionary
        /// keyed by column name.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> ExecuteRead(string sql)
        {
            using (OracleConnection connection = new OracleConnection(ConnectionString))
            {
                connection.Open();
                using (var command = new OracleCommand(sql, connection))
                using (OracleDataReader reader = command.ExecuteReader())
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
            using (OracleConnection dbconn = new OracleConnection(ConnectionString))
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
