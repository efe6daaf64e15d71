/*
 * Reads schema details and row data from an ODBC data source, using the connection string that
 * must be set on the instance before any call. Every member opens its own connection, runs one
 * schema query or SQL statement, and copies the results into plain lists or dictionaries. Calls
 * share no state beyond ConnectionString. Table names, column names and filter text are formatted
 * directly into the SQL text, so callers pass them already in the form the driver accepts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using NLog;

namespace Ralsano.Clarinet.DataAccess.CustomerDatabase
{
    // ReSharper disable once InconsistentNaming
    internal class CustomerDataOdbc : ICustomerData
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public string ConnectionString { get; set; }

        /// <summary>
        /// Retrieves all the table names in the Database
        /// </summary>
        /// <returns>Collection of strings that contain the names of the tables</returns>
        public IList<string> TableNames
        {
            get
            {
                var tableNames = new List<string>();

                using (var connection = new OdbcConnection(ConnectionString))
                {
                    connection.Open();
                    // Every row of the Tables schema collection is kept except rows typed SYSTEM
                    // TABLE, so any other type the driver reports in this collection is included.
                    var tables = connection.GetSchema("Tables");
                    foreach (DataRow row in tables.Rows)
                    {
                        if (row["TABLE_TYPE"].ToString() == "SYSTEM TABLE")
                        {
                            continue;
                        }
                        // The as cast yields null when the value is not a string, and that null is
                        // still added to the list.
                        var tableName = row["TABLE_NAME"] as string;
                        tableNames.Add(tableName);
                    }
                }

                return tableNames;
            }
        }

        public IList<string> Views
        {
            get
            {
                var viewNames = new List<string>();

                using (var connection = new OdbcConnection(ConnectionString))
                {
                    connection.Open();
                    var tables = connection.GetSchema("Views");
                    foreach (DataRow row in tables.Rows)
                    {
                        // Only rows whose type is exactly VIEW are kept from the Views collection.
                        if (row["TABLE_TYPE"].ToString() != "VIEW")
                        {
                            continue;
                        }

                        var tableName = row["TABLE_NAME"] as string;
                        viewNames.Add(tableName);
                    }
                }

                return viewNames;
            }
        }

        public IList<string> GetColumns(string table)
        {
            var columnNames = new List<string>();

            using (var connection = new OdbcConnection(ConnectionString))
            {
                connection.Open();

                // A full select is run only to read the result's column layout; FieldCount and
                // GetName are used without calling Read, so no row is read here.
                using (var command = new OdbcCommand(string.Format("select * from {0}", table), connection))
                using (var reader = command.ExecuteReader())
                {
                    for (var i = 0; i < reader.FieldCount; i++)
                    {
                        columnNames.Add(reader.GetName(i));
                    }
                }
            }
            return columnNames;
        }

        public IList<string> GetUniqueEntries(string table, string column, string extraSQL = null)
        {
            var entries = new List<string>();

            using(var connection = new OdbcConnection(ConnectionString))
            {
                connection.Open();

                string sql;
                // When extraSQL is given, it is used as the WHERE condition; for example, column
                // Region, table Sales and extraSQL Year = 2020 give select distinct Region from
                // Sales where Year = 2020.
                if (extraSQL == null)
                {
                    sql = string.Format("select distinct {0} from {1}", column, table);
                }
                else
                {
                    sql = string.Format("select distinct {0} from {1} where {2}", column, table, extraSQL);
                }

                using (var command = new OdbcCommand(sql, connection))
                using (var reader = command.ExecuteReader())
                {

                    while (reader.Read())
                    {
                        // Only the first column is read, and a database null goes through ToString
                        // rather than being skipped.
                        entries.Add(reader[0].ToString());
                    }
                }
            }

            return entries;
        }

        /// <summary>
        /// This is an iterator method, so nothing runs until enumeration starts, and the connection
        /// and reader stay open until the caller finishes or disposes the enumerator.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> ExecuteRead(string sql)
        {
            using (var connection = new OdbcConnection(ConnectionString))
            {
                connection.Open();

                using (var cmd = new OdbcCommand(sql, connection))
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // A new dictionary is built for each row, keyed by column name; if two
                        // columns share a name, the later value overwrites the earlier one.
                        var dict = new Dictionary<string, object>();
                        for (var i = 0; i < reader.FieldCount; i++)
                        {
                            string columnName = reader.GetName(i);
                            object value = reader.GetValue(i);
                            dict[columnName] = value;
                        }

                        yield return dict;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when a connection can be opened; on any exception it returns false and puts
        /// the exception text in message, which stays null on success.
        /// </summary>
        public bool TestConnection(out string message)
        {
            message = null;
            using (OdbcConnection connection = new OdbcConnection(ConnectionString))
            {
                try
                {
                    connection.Open();
                    connection.Close();
                    return true;
                }
                catch (Exception e)
                {
                    message = e.Message;
                    return false;
                }
                finally
                {
                    connection.Dispose();
                }
            }
        }
    }
}
