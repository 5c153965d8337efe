// Stand-in for SQL Server: the System.Data.SqlClient members that DataLayer, DlAutenticacio and
// DlSubhasta call, over SQLite (Microsoft.Data.Sqlite). The catalog is the file {catalog}.db beside
// the program, created from {catalog}.sql beside the program the first time it is opened.
// Compiled into the service only off Windows; on Windows the real SqlClient and SQL Server serve.
using System;
using System.Data.Common;
using System.IO;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string DataSource { set { this["Data Source"] = value; } }
        public string InitialCatalog { set { this["Initial Catalog"] = value; } }
        public string UserID { set { this["User ID"] = value; } }
        public string Password { set { this["Password"] = value; } }
        public bool IntegratedSecurity { set { this["Integrated Security"] = value; } }
    }

    public class SqlConnection : SqliteConnection
    {
        public SqlConnection(string connectionString) : base("Data Source=" + Fitxer(connectionString)) { }

        public new SqlCommand CreateCommand()
        {
            return new SqlCommand { Connection = this };
        }

        private static string Fitxer(string connectionString)
        {
            DbConnectionStringBuilder sb = new DbConnectionStringBuilder { ConnectionString = connectionString };
            string cataleg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)sb["Initial Catalog"]);

            if (!File.Exists(cataleg + ".db"))
            {
                using (SqliteConnection conn = new SqliteConnection("Data Source=" + cataleg + ".db"))
                {
                    conn.Open();
                    SqliteCommand cmd = conn.CreateCommand();
                    cmd.CommandText = File.ReadAllText(cataleg + ".sql").Replace("IDENTITY(1,1)", "");
                    cmd.ExecuteNonQuery();
                }
            }
            return cataleg + ".db";
        }
    }

    public class SqlCommand : SqliteCommand
    {
    }
}
