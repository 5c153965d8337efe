/*
 * Logs users in and registers them against the Usuari table. Autenticar looks for a row that
 * matches both email and password and returns it, or sets error code -2. RegistrarUsuari first
 * calls IsExisteixUsuari and rejects an email already in use with code -1. If the email is free it
 * inserts the user and reads back the new id. Each method opens its own connection from DataLayer
 * and reports these outcomes through CodiError and MissatgeError on ResultPeticioAutenticar.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using SubhastesService.Entities;

namespace SubhastesService
{
    public class DlAutenticacio: DataLayer
    {
        public ResultPeticioAutenticar Autenticar(string correu, string password) 
        {
            ResultPeticioAutenticar res= new ResultPeticioAutenticar();

            using (SqlConnection conn = this.GetConnection())
            {
                conn.Open();

                StringBuilder sql = new StringBuilder();
                sql.AppendLine("SELECT IdUsuari, Nom, Password, Correu ");
                sql.AppendLine("FROM Usuari ");
                sql.AppendLine("WHERE Correu = @Correu AND Password = @Password ");

                SqlCommand cmd = conn.CreateCommand();
                // The parameter names leave out the @, and SqlClient matches them to @Correu and
                // @Password in the command text.
                cmd.Parameters.AddWithValue("Correu", correu);
                cmd.Parameters.AddWithValue("Password", password);
                cmd.CommandText = sql.ToString();
                IDataReader dr = cmd.ExecuteReader();

                // Only the first matching row is read; on success CodiError keeps its default of
                // 0.
                if (dr.Read())
                {
                    res.Usuari = new Usuari();
                    // The ordinals follow the column order of the SELECT above.
                    res.Usuari.IdUsuari = dr.GetInt32(0);
                    res.Usuari.Nom = dr.GetString(1);
                    res.Usuari.Password = dr.GetString(2);
                    res.Usuari.Correu = dr.GetString(3);
                }
                else
                {
                    res.CodiError = -2;
                    res.MissatgeError = "Usuari " + correu + " no autenticat";
                }

                conn.Close();
            }

            return res;
        }

        public ResultPeticioAutenticar RegistrarUsuari(Usuari usuari)
        {
            ResultPeticioAutenticar res = new ResultPeticioAutenticar();

            using (SqlConnection conn = this.GetConnection())
            {
                conn.Open();

                // The check is by email only, so registering an email already in Usuari returns -1
                // before anything is inserted.
                if (IsExisteixUsuari(usuari))
                {
                    res.CodiError = -1;
                    res.MissatgeError = "El usuari " + usuari.Correu + " ja existeix";
                    return res;
                }

                StringBuilder sql = new StringBuilder();
                sql.AppendLine("INSERT INTO Usuari (Nom, Direccio, Poblacio, CP, Password, Correu ) ");
                sql.AppendLine("VALUES (@Nom, @Direccio, @Poblacio, @CP, @Password, @Correu) ");

                SqlCommand cmd = conn.CreateCommand();

                cmd.Parameters.AddWithValue("Nom", usuari.Nom);
                // Optional address fields are stored as empty strings when they are null or empty,
                // while Nom, Password and Correu are passed in as given.
                cmd.Parameters.AddWithValue("Direccio", string.IsNullOrEmpty(usuari.Direccio) ? "" : usuari.Direccio);
                cmd.Parameters.AddWithValue("Poblacio", string.IsNullOrEmpty(usuari.Poblacio) ? "" : usuari.Poblacio);
                cmd.Parameters.AddWithValue("CP", string.IsNullOrEmpty(usuari.CP) ? "" : usuari.CP);
                cmd.Parameters.AddWithValue("Password", usuari.Password);
                cmd.Parameters.AddWithValue("Correu", usuari.Correu);
                cmd.CommandText = sql.ToString();

                cmd.ExecuteNonQuery();

                // The same command is reused, so its @Correu parameter stays bound. The highest
                // IdUsuari for that email is taken as the new user's id and written back onto the
                // passed-in object.
                cmd.CommandText = "SELECT MAX(IdUsuari) FROM Usuari WHERE Correu=@Correu ";
                object maxId = cmd.ExecuteScalar();
                usuari.IdUsuari = maxId != null ? Convert.ToInt32(maxId) : 0;

                conn.Close();

                // The caller's own Usuari instance is returned, now carrying the id.
                res.Usuari = usuari;
            }

            return res;
        }

        private bool IsExisteixUsuari(Usuari usuari)
        {
            using (SqlConnection conn = this.GetConnection())
            {
                conn.Open();

                StringBuilder sql = new StringBuilder();
                sql.AppendLine("SELECT IdUsuari ");
                sql.AppendLine("FROM Usuari ");
                sql.AppendLine("WHERE Correu=@Correu ");

                SqlCommand cmd = conn.CreateCommand();

                cmd.Parameters.AddWithValue("Correu", usuari.Correu);
                cmd.CommandText = sql.ToString();
                IDataReader dr = cmd.ExecuteReader();

                // Returns true when at least one row has that email.
                return dr.Read();
            }
        }
    }
}
