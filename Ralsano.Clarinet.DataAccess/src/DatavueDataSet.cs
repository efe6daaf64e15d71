/*
 * Typed DataSet with two tables, an equipment table and a group-per-equipment table, joined by a
 * relation on Equipment_ID. The constructor builds the schema and then reads both tables over one
 * connection, so every new instance queries the database at once. Only the Group column of the
 * second table is written back, through UpdateDatavueEquipment, which opens its own connection and
 * uses an update command keyed on Equipment_ID. The nested table and row classes give typed access
 * to Equipment_Ref and Group, and to a parent row's child rows.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace Ralsano.Clarinet.DataAccess
{
    /// <summary>
    /// Typed DataSet over the Datavue equipment tables. It is filled when constructed, through the
    /// provider and connection string named "Datavue" in the host's config; without that entry it
    /// stays empty.
    /// </summary>
    public class DatavueDataSet : DataSet
    {
        public const string ConnectionStringName = "Datavue";

        public DatavueDataSet()
        {
            DataSetName = "DatavueDataSet";
            Equipment_Table = new Equipment_TableDataTable();
            DatavueEquipment = new DatavueEquipmentDataTable();
            Tables.Add(Equipment_Table);
            Tables.Add(DatavueEquipment);
            // Both tables must already be in Tables. The relation also creates a unique constraint
            // on the parent column and a foreign key on the child column, which is why Fill reads
            // Equipment_Table before DatavueEquipment.
            Relations.Add("FK_Equipment_Table_DatavueEquipment",
                Equipment_Table.Columns["Equipment_ID"], DatavueEquipment.Columns["Equipment_ID"]);
            Fill();
        }

        public Equipment_TableDataTable Equipment_Table { get; private set; }
        public DatavueEquipmentDataTable DatavueEquipment { get; private set; }

        private void Fill()
        {
            // A missing entry is not an error: the tables keep their schema and stay empty.
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[ConnectionStringName];
            if (settings == null)
            {
                return;
            }
            // The provider invariant name from the config picks the factory, so the same code
            // serves any registered ADO.NET provider. An unregistered name makes GetFactory throw.
            DbProviderFactory factory = DbProviderFactories.GetFactory(settings.ProviderName);
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = settings.ConnectionString;
                connection.Open();
                FillTable(factory, connection, Equipment_Table, "SELECT Equipment_ID, Equipment_Ref FROM Equipment_Table");
                FillTable(factory, connection, DatavueEquipment, "SELECT Equipment_ID, [Group] FROM DatavueEquipment");
            }
            // Marks every loaded row Unchanged, so a later UpdateDatavueEquipment sends only rows
            // edited after this point.
            AcceptChanges();
        }

        /// <summary>
        /// Writes the changed groups of DatavueEquipment back through the same connection string.
        /// </summary>
        public int UpdateDatavueEquipment()
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[ConnectionStringName];
            DbProviderFactory factory = DbProviderFactories.GetFactory(settings.ProviderName);
            using (DbConnection connection = factory.CreateConnection())
            using (DbCommand command = connection.CreateCommand())
            using (DbDataAdapter adapter = factory.CreateDataAdapter())
            {
                connection.ConnectionString = settings.ConnectionString;
                // ODBC and OLE DB take positional "?" markers, SQL Server named ones.
                command.CommandText = settings.ProviderName == "System.Data.Odbc" || settings.ProviderName == "System.Data.OleDb"
                    ? "UPDATE DatavueEquipment SET [Group] = ? WHERE Equipment_ID = ?"
                    : "UPDATE DatavueEquipment SET [Group] = @Group WHERE Equipment_ID = @Equipment_ID";
                // Both dialects get the same two parameters in this order, Group then
                // Equipment_ID, which is the order the positional markers expect. SourceColumn
                // makes the adapter copy each changed row's current value into them.
                foreach (string column in new[] { "Group", "Equipment_ID" })
                {
                    DbParameter parameter = command.CreateParameter();
                    // The @ prefix is used for every provider. Positional providers fill the
                    // markers by order, not by name.
                    parameter.ParameterName = "@" + column;
                    parameter.SourceColumn = column;
                    command.Parameters.Add(parameter);
                }
                adapter.UpdateCommand = command;
                // Only UpdateCommand is set, so only modified rows may be pending; an added or
                // deleted row makes Update throw. The adapter opens and closes the connection
                // itself and returns the number of rows it updated.
                return adapter.Update(DatavueEquipment);
            }
        }

        /// <summary>
        /// Runs one SELECT on the caller's open connection and appends the rows to table. The
        /// caller owns the connection; this method disposes only the command and the adapter.
        /// Columns are matched by name, so the SELECT list must use the table's column names.
        /// </summary>
        private static void FillTable(DbProviderFactory factory, DbConnection connection, DataTable table, string sql)
        {
            using (DbCommand command = connection.CreateCommand())
            using (DbDataAdapter adapter = factory.CreateDataAdapter())
            {
                command.CommandText = sql;
                adapter.SelectCommand = command;
                adapter.Fill(table);
            }
        }

        /// <summary>
        /// Typed table with its two columns fixed in the constructor. GetRowType and
        /// NewRowFromBuilder make NewRow and Fill create Equipment_TableRow objects, and the casts
        /// in the row classes rely on that.
        /// </summary>
        public class Equipment_TableDataTable : TypedTableBase<Equipment_TableRow>
        {
            public Equipment_TableDataTable() : base()
            {
                TableName = "Equipment_Table";
                Columns.Add("Equipment_ID", typeof(int));
                Columns.Add("Equipment_Ref", typeof(string));
            }

            protected override Type GetRowType() { return typeof(Equipment_TableRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new Equipment_TableRow(builder); }
        }

        public class Equipment_TableRow : DataRow
        {
            internal Equipment_TableRow(DataRowBuilder builder) : base(builder) { }

            public string Equipment_Ref
            {
                // A DBNull value reads back as null through the as cast.
                get { return this["Equipment_Ref"] as string; }
                set { this["Equipment_Ref"] = value; }
            }

            public DatavueEquipmentRow[] GetDatavueEquipmentRows()
            {
                // Finds the relation by the name given in the DataSet constructor. The cast holds
                // because the child table creates only DatavueEquipmentRow objects.
                return Array.ConvertAll(GetChildRows(Table.ChildRelations["FK_Equipment_Table_DatavueEquipment"]), row => (DatavueEquipmentRow)row);
            }
        }

        public class DatavueEquipmentDataTable : TypedTableBase<DatavueEquipmentRow>
        {
            public DatavueEquipmentDataTable() : base()
            {
                TableName = "DatavueEquipment";
                Columns.Add("Equipment_ID", typeof(int));
                Columns.Add("Group", typeof(string));
            }

            protected override Type GetRowType() { return typeof(DatavueEquipmentRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DatavueEquipmentRow(builder); }
        }

        public class DatavueEquipmentRow : DataRow
        {
            internal DatavueEquipmentRow(DataRowBuilder builder) : base(builder) { }

            public string Group
            {
                get { return this["Group"] as string; }
                set { this["Group"] = value; }
            }
        }
    }
}
