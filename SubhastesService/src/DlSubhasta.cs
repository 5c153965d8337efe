/*
 * Reads and writes auctions, their participants and bids. GetSubhastes and GetSubhasta load
 * auctions joined with their product and that product's airport. Participar checks the auction
 * against the open-auction list, loads its participants through GetLicitacions, and enrolls the
 * user through InsertParticipant when there is room. Licitar reloads the participants, adds a new
 * bid to the caller's participant and stores it with InsertLicitacio. GuardarEstatSubhastes writes
 * back each auction's state and current price. Every method opens its own connection from
 * DataLayer, and the nested bid query opens further ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using SubhastesService.Entities;

namespace SubhastesService
{
    public class DlSubhasta: DataLayer
    {
        /// <summary>
        /// Returns every auction whose Estat is not Finalitzada, each with its product and that
        /// product's airport; the list is empty when none match.
        /// </summary>
        public List<Subhasta> GetSubhastes()
        {
            List<Subhasta> llista = new List<Subhasta>();

            using (SqlConnection conn = this.GetConnection())
            {
                conn.Open();

                StringBuilder sql = new StringBuilder();
                sql.AppendLine("SELECT IdSubhasta, DataInici, DataFi, PreuSortida, PreuActual, MaxParticipants, Estat, ");
                sql.AppendLine("p.IdProducte, p.Nom, p.Descripcio, p.Imatge, p.ImatgeMimeType, ");
                sql.AppendLine("a.IdAeroport, a.Nom ");
                sql.AppendLine("FROM Subhasta s ");
                sql.AppendLine("INNER JOIN Producte p ON s.IdProducte = p.IdProducte ");
                sql.AppendLine("INNER JOIN Aeroport a ON p.IdAeroport = a.IdAeroport ");
                sql.AppendLine("WHERE Estat !=@Estat");

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql.ToString();
                // The enum is cast to short so it matches the value read back with GetInt16 below.
                cmd.Parameters.AddWithValue("Estat", (short)enumEstatSubhasta.Finalitzada);
                IDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    Subhasta sub = new Subhasta();
                    sub.IdSubhasta = reader.GetInt32(0);
                    sub.DataInici = reader.GetDateTime(1);
                    sub.DataFi = reader.GetDateTime(2);
                    sub.PreuSortida = reader.GetDecimal(3);
                    // A null PreuActual, as for an auction with no price recorded, becomes 0.
                    sub.PreuActual = reader.IsDBNull(4) ? 0 : reader.GetDecimal(4);
                    sub.MaxParticipants = reader.GetInt32(5);
                    sub.Estat = reader.GetInt16(6);

                    Producte prod = new Producte();
                    prod.IdProducte = reader.GetInt32(7);
                    prod.Nom = reader.GetString(8);
                    prod.Descripcio = reader.GetString(9);
                    // The image and its MIME type are read only when the image column is not null;
                    // otherwise both stay null.
                    if (!reader.IsDBNull(10))
                    {
                        prod.Imatge = (byte[])reader.GetValue(10);
                        prod.ImatgeMimeType = reader.GetString(11);
                    }
                    sub.Producte = prod;

                    Aeroport aero = new Aeroport();
                    aero.IdAeroport = reader.GetInt32(12);
                    aero.Nom = reader.GetString(13);
                    // The airport hangs off the product, not the auction, so it is reached as
                    // sub.Producte.Aeroport.
                    prod.Aeroport = aero;

                    llista.Add(sub);
                }
            }

            return llista;
        }

        /// <summary>
        /// Runs the same query and mapping as GetSubhastes, but by id and without the state filter,
        /// so finished auctions are returned too. Returns null when the id matches no row.
        /// </summary>
        public Subhasta GetSubhasta(int idSubhasta)
        {
            Subhasta sub = null;

            using (SqlConnection conn = this.GetConnection())
            {
                conn.Open();

                StringBuilder sql = new StringBuilder();
                sql.AppendLine("SELECT IdSubhasta, DataInici, DataFi, PreuSortida, PreuActual, MaxParticipants, Estat, ");
                sql.AppendLine("p.IdProducte, p.Nom, p.Descripcio, p.Imatge, p.ImatgeMimeType, ");
                sql.AppendLine("a.IdAeroport, a.Nom ");
                sql.AppendLine("FROM Subhasta s ");
                sql.AppendLine("INNER JOIN Producte p ON s.IdProducte = p.IdProducte ");
                sql.AppendLine("INNER JOIN Aeroport a ON p.IdAeroport = a.IdAeroport ");
                sql.AppendLine("WHERE IdSubhasta=@IdSubhasta ");

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql.ToString();
                cmd.Parameters.AddWithValue("IdSubhasta", idSubhasta);
                IDataReader reader = cmd.ExecuteReader();

                if (reader.Read())
                {
                    sub = new Subhasta();
                    sub.IdSubhasta = reader.GetInt32(0);
                    sub.DataInici = reader.GetDateTime(1);
                    sub.DataFi = reader.GetDateTime(2);
                    sub.PreuSortida = reader.GetDecimal(3);
                    sub.PreuActual = reader.IsDBNull(4) ? 0 : reader.GetDecimal(4);
                    sub.MaxParticipants = reader.GetInt32(5);
                    sub.Estat = reader.GetInt16(6);

                    Producte prod = new Producte();
                    prod.IdProducte = reader.GetInt32(7);
                    prod.Nom = reader.GetString(8);
                    prod.Descripcio = reader.GetString(9);
                    if (!reader.IsDBNull(10))
                    {
                        prod.Imatge = (byte[])reader.GetValue(10);
                        prod.ImatgeMimeType = reader.GetString(11);
                    }

                    sub.Producte = prod;

                    Aeroport aero = new Aeroport();
                    aero.IdAeroport = reader.GetInt32(12);
                    aero.Nom = reader.GetString(13);
                    prod.Aeroport = aero;
                }
            }

            return sub;
        }

        /// <summary>
        /// Result codes are -4 when the auction is missing or finished and -3 when it is full.
        /// Otherwise the code is 0, with Subhasta set and its Participants loaded.
        /// </summary>
        public ResultPeticioParticipar Participar(Usuari usuari, int idSubhasta)
        {
            ResultPeticioParticipar res = new ResultPeticioParticipar();
            // Because the lookup uses the open-auction list, a finished auction is treated the
            // same as a missing one.
            List<Subhasta> subhastes = GetSubhastes();

            Subhasta subhasta = subhastes.FirstOrDefault(s => s.IdSubhasta == idSubhasta );
            if (subhasta == null)
            {
                res.CodiError = -4;
                res.MissatgeError = "La subhasta no existeix o ha finalitzat";
                return res;
            }
            subhasta.Participants = GetLicitacions(subhasta.IdSubhasta);
            res.Subhasta = subhasta;

            // A user who is already enrolled is left as is and gets code 0, so a second call
            // inserts nothing.
            Participant participant = subhasta.Participants.FirstOrDefault(p => p.IdUsuari == usuari.IdUsuari);

            if (participant == null)
            {
                // Capacity is checked only for new users. With MaxParticipants 5 and 5 rows
                // loaded, 5 >= 5 rejects the sixth user.
                if (subhasta.Participants.Count() >= subhasta.MaxParticipants)
                {
                    res.CodiError = -3;
                    res.MissatgeError = "La subhasta no accepta més participants";
                    return res;
                }

                participant = new Participant();
                participant.IdUsuari = usuari.IdUsuari;
                participant.IdSubhasta = subhasta.IdSubhasta;
                // New participants start with a maximum bid of 0.
                participant.PreuMaxLicitacio = 0;

                // The in-memory list is updated first, so res.Subhasta already includes the
                // newcomer. That object's IdParticipant is not read back from the insert.
                subhasta.Participants.Add(participant);

                InsertParticipant(participant);
            }

            return res;
        }

        /// <summary>
        /// Returns the auction's participants, each with its user's email and all of its bids in
        /// Licitacions.
        /// </summary>
        public List<Participant> GetLicitacions(int idSubhasta)
        {
            List<Participant> participants = new List<Participant>();

            using (SqlConnection conn = this.GetConnection())
            {
                conn.Open();

                StringBuilder sql = new StringBuilder();
                sql.AppendLine("SELECT p.IdParticipant, p.IdSubhasta, p.IdUsuari, p.PreuMaxLicitacio, u.Correu ");
                sql.AppendLine("FROM Participant p ");
                sql.AppendLine("INNER JOIN Usuari u ON p.IdUsuari = u.IdUsuari ");
                sql.AppendLine("WHERE IdSubhasta = @IdSubhasta");

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql.ToString();
                cmd.Parameters.AddWithValue("IdSubhasta", idSubhasta);
                IDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Participant p = new Participant();
                    p.IdParticipant = dr.GetInt32(0);
                    p.IdSubhasta = dr.GetInt32(1);
                    p.IdUsuari= dr.GetInt32(2);
                    p.PreuMaxLicitacio = dr.GetDecimal(3);
                    // Only IdUsuari and Correu are filled on this Usuari.
                    p.Usuari = new Usuari { IdUsuari = p.IdUsuari, Correu = dr.GetString(4) };

                    // dr is still open on conn, and a SqlConnection without multiple active result
                    // sets allows only one open reader. So the bid query runs on a second
                    // connection, one per participant.
                    using (SqlConnection conn2 = this.GetConnection())
                    {
                        conn2.Open();

                        sql = new StringBuilder();
                        sql.AppendLine("SELECT l.IdLicitacio, l.PreuLicitat, l.Data ");
                        sql.AppendLine("FROM Licitacio l");
                        sql.AppendLine("WHERE l.IdParticipant = @IdParticipant ");

                        SqlCommand cmd2 = conn2.CreateCommand();
                        cmd2.CommandText = sql.ToString();
                        cmd2.Parameters.AddWithValue("IdParticipant", p.IdParticipant);
                        IDataReader dr2 = cmd2.ExecuteReader();
                        while (dr2.Read())
                        {
                            Licitacio li = new Licitacio();
                            li.IdLicitacio = dr2.GetInt32(0);
                            li.PreuLicitat = dr2.GetDecimal(1);
                            li.Data = dr2.GetDateTime(2);
                            li.IdParticipant = p.IdParticipant;
                            // Each bid shares the participant's Usuari instance.
                            li.Usuari = p.Usuari;

                            p.Licitacions.Add(li);
                        }

                        // Participants are added whether or not they have bids; one with none
                        // keeps an empty Licitacions set.
                        participants.Add(p);
                    }
                }
            }

            return participants;
        }

        private void InsertParticipant(Participant participant)
        {
            using (SqlConnection conn = this.GetConnection())
            {
                conn.Open();

                StringBuilder sql = new StringBuilder();
                sql.AppendLine("INSERT INTO Participant (IdSubhasta, IdUsuari, PreuMaxLicitacio) ");
                sql.AppendLine("VALUES (@IdSubhasta, @IdUsuari, @PreuMaxLicitacio)");

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql.ToString();
                cmd.Parameters.AddWithValue("IdSubhasta", participant.IdSubhasta);
                cmd.Parameters.AddWithValue("IdUsuari", participant.IdUsuari);
                cmd.Parameters.AddWithValue("PreuMaxLicitacio", participant.PreuMaxLicitacio);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The user must already be a participant of participant.IdSubhasta, for example through
        /// Participar. Only IdSubhasta and IdUsuari are used from the argument. Returns the freshly
        /// loaded participants, with the new bid added to the caller's set.
        /// </summary>
        public List<Participant> Licitar(Participant participant, decimal preuLicitat)
        {
            List<Participant> participants = GetLicitacions(participant.IdSubhasta);
            Participant participantTmp = participants.FirstOrDefault(p => p.IdUsuari == participant.IdUsuari);

            Licitacio licitacio = new Licitacio();
            licitacio.IdParticipant = participantTmp.IdParticipant;
            licitacio.PreuLicitat = preuLicitat;
            // The bid time is taken from the server's local clock when the call runs.
            licitacio.Data = DateTime.Now;
            // The bid is added before the insert so the returned list shows it; its IdLicitacio
            // stays 0 in memory.
            participantTmp.Licitacions.Add(licitacio);

            InsertLicitacio(licitacio);

            return participants;
        }

        private void InsertLicitacio(Licitacio licitacio)
        {
            using (SqlConnection conn = this.GetConnection())
            {
                conn.Open();

                StringBuilder sql = new StringBuilder();
                sql.AppendLine("INSERT INTO Licitacio (IdParticipant, PreuLicitat, Data) ");
                sql.AppendLine("VALUES (@IdParticipant, @PreuLicitat, @Data) ");

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql.ToString();
                cmd.Parameters.AddWithValue("IdParticipant", licitacio.IdParticipant);
                cmd.Parameters.AddWithValue("PreuLicitat", licitacio.PreuLicitat);
                cmd.Parameters.AddWithValue("Data", licitacio.Data);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Writes Estat and PreuActual for each auction over one connection, one UPDATE per item in
        /// list order; an empty list writes nothing.
        /// </summary>
        public void GuardarEstatSubhastes(List<Subhasta> subhastes)
        {
            using (SqlConnection conn = this.GetConnection())
            {
                conn.Open();

                foreach (Subhasta sub in subhastes)
                {
                    StringBuilder sql = new StringBuilder();
                    sql.AppendLine("UPDATE Subhasta ");
                    sql.AppendLine("SET Estat=@Estat, ");
                    sql.AppendLine("    PreuActual=@PreuActual ");
                    sql.AppendLine("WHERE IdSubhasta=@IdSubhasta ");

                    SqlCommand cmd = conn.CreateCommand();
                    cmd.Parameters.AddWithValue("Estat", sub.Estat);
                    cmd.Parameters.AddWithValue("PreuActual", sub.PreuActual);
                    cmd.Parameters.AddWithValue("IdSubhasta", sub.IdSubhasta);
                    cmd.CommandText = sql.ToString();
                    // No transaction wraps the loop, so if one update throws, the rows already
                    // updated stay changed.
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
