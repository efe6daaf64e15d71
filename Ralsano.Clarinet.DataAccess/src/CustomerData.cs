/*
 * Gives access to a customer job database through three access paths (ODBC, OLE, Oracle), each an
 * ICustomerData given the same connection string. Construction loads settings, builds the paths in
 * a fixed order and runs a connection test that permanently disables any path that cannot connect.
 * Every query then loops over all paths still enabled, and each successful result overwrites the
 * previous one, so the last working path in the list supplies the answer. Table and column names
 * for the job queries come from the settings properties at the end of the class.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using IniParser;
using System.Data.OleDb;
using NLog;
using Ralsano.Clarinet.DataAccess.CustomerDatabase;

namespace Ralsano.Clarinet.DataAccess
{
    /// <summary>
    /// One access path. The loops skip it once failed is set or db is cleared.
    /// </summary>
    internal class DBMethod
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public string Name;
        public ICustomerData db;
        public string lastErr;
        public bool failed = false;
        /// <summary>
        /// Called when the method's connection test fails. A failed query leaves the method in use.
        /// </summary>
        public void Fail(System.Exception ex, string errMsg)
        {
            failed = true;
            db = null;
            // An exception's message takes priority over the supplied text, and lastErr later
            // serves as a fallback message in TestConnection.
            lastErr = ex != null ? ex.Message : errMsg;
        }
    }

    public class CustomerData
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// With init false the settings are still loaded but no path is built; the second
        /// constructor relies on this so that InitDb runs only once and the path list is not filled
        /// twice.
        /// </summary>
        public CustomerData(bool init = true )
        {
            EntitiesSettingsProvider settingsProvider = new EntitiesSettingsProvider();
            m_currentSettings = settingsProvider.GetAllSettings();
            if (init)
            {
                // The connection string and the Access flag are both taken from the settings just
                // loaded.
                InitDb(this.CustomerDatabase, ClarisoftDatabase);
            }    
        }

        public CustomerData(string connectionString, bool isMdb) : this(false)
        {
            InitDb( connectionString, isMdb);
        }

        public bool GroupRestrictionsEnabled()
        {
            // Convert.ToBoolean accepts a stored bool or a string such as "True", and gives false
            // for a null value.
            if (Convert.ToBoolean(m_currentSettings["EnableGroupRestriction"]))
            {
                return true;
            }
            return false;
        }


        public bool IsClaricomDatabase()
        {
            return m_CLARICOMMDB;
        }

        private void InitDb(string connectionString, bool isMdb)
        {
            m_CLARICOMMDB = isMdb;
           
            // Connection strings are slightly different for Access database.
            if (isMdb)
            {
                // For Access the argument is used as the data source with the Jet provider, and
                // the builder produces the full provider-style connection string from it.
                OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();

                builder.DataSource = connectionString;
                builder.Provider = "Microsoft.Jet.OLEDB.4.0";
                m_ConnectionString = builder.ToString();
            }
            else
            {
                m_ConnectionString = connectionString;
            }

            // The order of adding matters: later paths overwrite the results of earlier ones in
            // every query loop.
            DBMethod odbsql = new DBMethod() { Name = "ODBC", db = new CustomerDataOdbc() };
            m_DBMethods.Add(odbsql);

            DBMethod olesql = new DBMethod() { Name = "OLE", db = new CustomerDataOle() };
            m_DBMethods.Add(olesql);

            DBMethod oraclesql = new DBMethod() { Name = "Oracle", db = new CustomerDataOracle() };
            m_DBMethods.Add(oraclesql);

            foreach( DBMethod method in m_DBMethods )
            {
                method.db.ConnectionString = m_ConnectionString;
            }

            string unneededVariableNowOutputsToLogger;
            // The boolean result is discarded; what the test leaves behind is the failed flag on
            // each path that could not connect, plus the log entry.
            TestConnection(out unneededVariableNowOutputsToLogger);
        }

        private string m_ConnectionString;

        public string ConnectionString
        {
            get
            {
                return m_ConnectionString;
            }
        }

        public IList<string> TableNames
        {
            get
            {
                string errMsg = null;
                foreach( DBMethod m in m_DBMethods )
                {
                    // Each path that still works replaces m_tableNames. Clearing errMsg on success
                    // means only an error that follows the last success is logged; for example,
                    // ODBC succeeding and then OLE throwing logs OLE's error but returns ODBC's
                    // list.
                    if (m.failed == false && m.db != null)
                    {
                        try
                        {
                            m_tableNames = m.db.TableNames;
                            errMsg = null;
                        }
                        catch (Exception ex)
                        {
                            errMsg = ex.Message;
                        }
                    }
                }
                if (errMsg != null)
                {
                    log.Error(errMsg);
                }
                // When every path fails or none is enabled, the value left from an earlier call
                // (or null) is returned.
                return m_tableNames;
            }
        }

        public IList<string> Views
        {
            get
            {
                string errMsg = null;
                foreach (DBMethod m in m_DBMethods)
                {
                    if (m.failed == false && m.db != null)
                    {
                        try
                        {
                            // The same last-success-wins pattern as TableNames.
                            m_views = m.db.Views;
                            errMsg = null;
                        }
                        catch (Exception ex)
                        {
                            errMsg = ex.Message;
                        }
                    }
                }
                if (errMsg != null)
                {
                    log.Error(errMsg);
                }
                return m_views;
            }
        }

        private IList<string> m_tableNames;
        private IList<string> m_views;
        /// <summary>
        /// Column lists are cached per table and never cleared. A table whose lookup failed on
        /// every path gets no entry, so it is tried again on the next call.
        /// </summary>
        private IDictionary<string, IList<string>> m_columnNamesByTable = new Dictionary<string, IList<string>>();
        private IDictionary<string, object> m_currentSettings;
        private bool m_CLARICOMMDB;
        private List<DBMethod> m_DBMethods = new List<DBMethod>();

        public IList<string> GetColumns(string table)
        {
            if (m_columnNamesByTable.ContainsKey(table))
            {
                return m_columnNamesByTable[table];
            }
            string errMsg = null;
            foreach (DBMethod m in m_DBMethods)
            {
                if (m.failed == false && m.db != null)
                {
                    try
                    {
                        // When several paths succeed, the cache keeps the list from the last one.
                        m_columnNamesByTable[table] = m.db.GetColumns(table);
                        errMsg = null;
                    }
                    catch (Exception ex)
                    {
                        errMsg = ex.Message;
                    }
                }
            }
            if (errMsg != null)
            {
                log.Error(errMsg);
            }
            return m_columnNamesByTable.ContainsKey(table) ? m_columnNamesByTable[table] : null;
        }

        public IList<string> GetUniqueEntries(string table, string column, string extraSQL = null)
        {
            IList<string> rv = null;
            string errMsg = null;
            foreach (DBMethod m in m_DBMethods)
            {
                if (m.failed == false && m.db != null)
                {
                    try
                    {
                        // errMsg is not cleared here, so it is logged only when no path produced a
                        // result.
                        rv = m.db.GetUniqueEntries(table, column, extraSQL);
                    }
                    catch (Exception ex)
                    {
                        errMsg = ex.Message;
                    }
                }
            }
            if (rv == null && errMsg != null)
            {
                log.Error(errMsg);
            }
            return rv;
        }

        public IEnumerable<Dictionary<string, object>> ExecuteRead(string sql)
        {
            IEnumerable<Dictionary<string,object>> rv = null;
            string errMsg = null;
            // The query is logged before any attempt, so it appears in the log even when every
            // path fails.
            log.Info("SQL query: {0}", sql);
            foreach (DBMethod m in m_DBMethods)
            {
                if (m.failed == false && m.db != null)
                {
                    try
                    {
                        rv = m.db.ExecuteRead(sql);
                    }
                    catch (Exception ex)
                    {
                        errMsg = ex.Message;
                    }
                }
            }
            if (rv == null && errMsg != null)
            {
                log.Error("Error executing SQL query ({0}): {1}", sql, errMsg);
                // An exception is raised only when no result came back and some path threw. If no
                // path is enabled, null is returned without an error.
                throw new Exception(errMsg);
            }
            return rv;
        }

        public bool TestConnection(out string message)
        {
            message = null;
            bool rv = false;
            string errMsg = null;
            foreach (DBMethod m in m_DBMethods)
            {
                if (m.failed == false && m.db != null)
                {
                    try
                    {
                        // The overall result is true when any enabled path connects. Each path
                        // that fails, by result or by exception, is disabled for the rest of this
                        // instance's life, and paths already disabled are not retried.
                        bool connected = m.db.TestConnection( out errMsg );
                        rv = rv || connected;
                        if (connected == false)
                        {
                            m.Fail(null, errMsg);
                        }
                    }
                    catch (Exception ex)
                    {
                        errMsg = ex.Message;
                        m.Fail(ex, null);
                    }
                }
            }
            if (!rv)
            {
                // The message comes from the last path tested in this call; when none was tested,
                // it falls back to the last lastErr recorded. For example, with every path already
                // disabled, errMsg stays null and the stored error is reported.
                message = errMsg ?? m_DBMethods.Select(m => m.lastErr).LastOrDefault(e => e != null);
                log.Error(errMsg);
            }
            return rv;
        }

        // Escapes a value so it can be placed inside a quoted SQL string literal.
        private static string EscapeSqlLiteral(string value)
        {
            // Doubling each quote keeps the value inside its literal: O'Neil becomes O''Neil. A
            // null stays null, which string.Format inserts as an empty literal.
            return value == null ? null : value.Replace("'", "''");
        }

        public string GetCiffReferenceForUniqueJobCode(string table,
                                                       string ciffReferenceColumn,
                                                       string uniqueJobCodeColumn,
                                                       string uniqueJobCode)
        {
            string rv = null;

            // Only the searched value goes through EscapeSqlLiteral; table and column names are
            // inserted as given. No wildcards are added, so LIKE matches the whole value unless
            // the caller includes % or _.
            string query =
                    string.Format("SELECT DISTINCT {0} FROM {1} Where {2} LIKE '{3}'",
                                  ciffReferenceColumn,
                                  table,
                                  uniqueJobCodeColumn,
                                  EscapeSqlLiteral(uniqueJobCode));
            var data = ExecuteRead(query);

            if (data != null)
            {
                var tmp = data.FirstOrDefault();

                if (tmp != null)
                {
                    // Only the first row is read, and the value is taken by the column name that
                    // was passed in.
                    rv = tmp[ciffReferenceColumn].ToString();
                }
            }
            if( rv != null)
            {
                // The check ignores case: "JOB1" becomes "JOB1.ciff", while "job1.CIFF" is left as
                // it is.
                if (rv.ToLower().EndsWith(".ciff") == false)
                {
                    rv += ".ciff";
                }
            }

            log.Warn("GetCiffReferenceForUniqueJobCode succeeded");
            return rv;
        }

        /// <summary>
        /// Searches the table named by the JobsTable setting, with the same escaping and LIKE
        /// matching as above.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> GetJobInfo( string searchColumn, string searchValue)
        {
                string query =
                        string.Format("SELECT * FROM {0} Where {1} LIKE '{2}'",
                                      JobsTable,
                                      searchColumn,
                                      EscapeSqlLiteral(searchValue) );
            return ExecuteRead(query);    
        }

        public Dictionary<string, object> GetUniqueJobCodeInfo(string uniqueJobCode, string groupname)
        {
            string query = "";
            // An empty groupname means no group filter. Any other value is appended after AND as a
            // ready-made SQL condition.
            if (groupname == "")
            {
                query =
                string.Format("SELECT * FROM {0} WHERE {1} LIKE '{2}'",
                              JobsTable,
                              UniqueJobCodeColumn,
                              EscapeSqlLiteral(uniqueJobCode));
            }
            else
            {
                query =
                string.Format("SELECT * FROM {0} WHERE {1} LIKE '{2}' AND {3}",
                              JobsTable,
                              UniqueJobCodeColumn,
                              EscapeSqlLiteral(uniqueJobCode),
                              groupname);
            }
            var data = ExecuteRead(query);

            if (data != null)
            {
                // Only the first matching row is returned, or null when there is none.
                return data.FirstOrDefault();
            }
            return null;
        }

        // Settings to get to certain columns within the database
        public string CustomerDatabase { get { return (string)m_currentSettings["CustomerDatabase"]; } }

        /// <summary>
        /// A direct cast requires a boxed bool to be stored; these casts throw when the key is
        /// missing or holds another type.
        /// </summary>
        public bool ClarisoftDatabase { get { return (bool)m_currentSettings["ClarisoftDatabase"]; } }

        /// <summary>
        /// This is the only setting treated as optional, returning null when its key is absent.
        /// </summary>
        public string AltConnectionString { get {
            string rv = null;
            if (m_currentSettings.ContainsKey("AltConnectionString"))
            {
                rv = (string)m_currentSettings["AltConnectionString"];
            }
            return rv;
        } }

        public string JobsTable { get { return (string)m_currentSettings["JobsTable"]; } }

        public string CiffReferenceColumn { get { return (string)m_currentSettings["CiffReferenceColumn"]; } }

        public string UniqueJobCodeColumn { get { return (string)m_currentSettings["UniqueJobCodeColumn"]; } }

        public string AuxCiffColumn { get { return (string)m_currentSettings["AuxCiffColumn"]; } }

        public string JobCode1Column { get { return (string)m_currentSettings["JobCode1Column"]; } }

        public string JobCode2Column { get { return (string)m_currentSettings["JobCode2Column"]; } }

        public string JobCode3Column { get { return (string)m_currentSettings["JobCode3Column"]; } }

        public string PrimaryBarcodeColumn { get { return (string)m_currentSettings["PrimaryBarcodeColumn"]; } }

        public string SecondaryBarcodeColumn { get { return (string)m_currentSettings["SecondaryBarcodeColumn"]; } }

        public string ExtraCiff1Column { get { return (string)m_currentSettings["ExtraCiff1Column"]; } }

        public string ExtraCiff2Column { get { return (string)m_currentSettings["ExtraCiff2Column"]; } }

        public string ExtraCiff3Column { get { return (string)m_currentSettings["ExtraCiff3Column"]; } }

        public string DescriptionColumn { get { return (string)m_currentSettings["DescriptionColumn"]; } }

        public string PrintQuantityColumn { get { return (string)m_currentSettings["PrintQuantityColumn"]; } }

        public string FixedPrintQuantityColumn { get { return (string)m_currentSettings["FixedPrintQuantityColumn"]; } }

        public string JobCode1DisplayName { get { return (string)m_currentSettings["JobCode1DisplayName"]; } }

        public string JobCode2DisplayName { get { return (string)m_currentSettings["JobCode2DisplayName"]; } }

        public string JobCode3DisplayName { get { return (string)m_currentSettings["JobCode3DisplayName"]; } }

        public string UniqueJobCodeDisplayName { get { return (string)m_currentSettings["UniqueJobCodeDisplayName"]; } }
    }
    
}
