// Stand-in for Oracle.ManagedDataAccess.Client (the Oracle managed client, not served for .NET
// Framework). There is no Oracle server here: opening a connection fails as it does when no
// server answers, so the callers take their error paths. Only the members CustomerDataOracle
// calls are here.
using System;
using System.Data;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleConnection : IDisposable
    {
        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }

        public void Open()
        {
            throw new InvalidOperationException("No Oracle server is reachable (Oracle client stand-in).");
        }

        public DataTable GetSchema(string collectionName)
        {
            throw new InvalidOperationException("Connection must be open for this operation.");
        }

        public void Close() { }

        public void Dispose() { }
    }

    public class OracleCommand : IDisposable
    {
        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }

        public OracleConnection Connection { get; set; }

        public OracleDataReader ExecuteReader()
        {
            throw new InvalidOperationException("Connection must be open for this operation.");
        }

        public void Dispose() { }
    }

    /// <summary>
    /// Only ExecuteReader on an open connection makes one, which cannot happen here.
    /// </summary>
    public class OracleDataReader : IDisposable
    {
        private OracleDataReader() { }

        public int FieldCount { get { throw new InvalidOperationException(); } }

        public object this[int i] { get { return GetValue(i); } }

        public string GetName(int i) { throw new InvalidOperationException(); }

        public object GetValue(int i) { throw new InvalidOperationException(); }

        public bool Read() { throw new InvalidOperationException(); }

        public void Dispose() { }
    }
}
