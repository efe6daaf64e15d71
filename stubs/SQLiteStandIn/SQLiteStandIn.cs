// Stand-in for the product's SQL Server database, which does not run here: SQLite under EF 6.
// A host names SQLiteStandIn.SQLiteConfiguration in <entityFramework codeConfigurationType=...>
// and points its RalsanoClarinetEntities connection string at the SQLite store schema:
//   metadata=res://*/RalsanoClarinet.csdl|res://SQLiteStandIn/RalsanoClarinet.SQLite.ssdl|res://*/RalsanoClarinet.msl;
//   provider=System.Data.SQLite.EF6;provider connection string="data source=|DataDirectory|clarinet.db"
// Stored procedures and the T-SQL upgrade steps need SQL Server; SQLite does not run them.
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;

namespace SQLiteStandIn
{
    public class SQLiteConfiguration : DbConfiguration
    {
        public SQLiteConfiguration()
        {
            var services = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", services);
            SetProviderServices("System.Data.SQLite.EF6", services);
            SetProviderFactoryResolver(new FactoryResolver());
        }

        private class FactoryResolver : IDbProviderFactoryResolver
        {
            // Mono's DbConnection answers no ProviderFactory, so each connection EF meets is named here.
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                if (connection is SQLiteConnection)
                {
                    return SQLiteFactory.Instance;
                }
                if (connection is EntityConnection)
                {
                    return EntityProviderFactory.Instance;
                }
                return DbProviderFactories.GetFactory(connection.GetType().Namespace);
            }
        }
    }

    public static class ClarinetDatabase
    {
        /// <summary>
        /// Creates the SQLite database file with the Clarinet tables and default settings.
        /// </summary>
        public static void Create(string path)
        {
            string script;
            using (var reader = new StreamReader(typeof(ClarinetDatabase).Assembly.GetManifestResourceStream("ClarinetSQLite.sql")))
            {
                script = reader.ReadToEnd();
            }
            using (var connection = new SQLiteConnection("Data Source=" + path))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = script;
                command.ExecuteNonQuery();
            }
        }
    }
}
