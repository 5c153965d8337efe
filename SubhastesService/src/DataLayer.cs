/*
 * Builds one SQL Server connection string from appSettings when the object is created, and lets
 * subclasses get new connections from it.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;

namespace SubhastesService
{
    public class DataLayer
    {
        private SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder();

        public DataLayer() 
        {
            // User and Password are set only when their keys exist, so a setup that uses
            // integrated security can leave them out.
            if (ConfigurationManager.AppSettings["User"] != null)
                sb.UserID = ConfigurationManager.AppSettings["User"];
            if (ConfigurationManager.AppSettings["Password"] != null)
                sb.Password = ConfigurationManager.AppSettings["Password"];
            sb.InitialCatalog = ConfigurationManager.AppSettings["Basedades"];
            sb.DataSource = ConfigurationManager.AppSettings["Servidor"];
            // A missing key gives false, because Convert.ToBoolean returns false for a null
            // string.
            sb.IntegratedSecurity = Convert.ToBoolean(ConfigurationManager.AppSettings["SeguretatIntegrada"]);
        }

        protected SqlConnection GetConnection()
        {
            // Each call returns a new connection that is not yet open; the caller opens and
            // disposes it.
            return new SqlConnection(sb.ToString());
        }
    }
}
