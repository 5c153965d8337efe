/*
 * Integration tests of ServeiSubhastes over a SQLite file, Subhastes.db, beside the test binaries.
 * Auctions, with their product and airport, are inserted by direct SQL, while users,
 * participations and bids go through the service, so each assertion reads back data that one
 * service instance wrote through another. The constructor empties the database before every test.
 * One test drives the same calls through a WCF channel to a live ServiceHost.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Microsoft.Data.Sqlite;
using SubhastesService;
using SubhastesService.Entities;
using Xunit;

namespace SubhastesService.Tests
{
    // Each test starts from an empty database and calls a new ServeiSubhastes, as WCF does per call.
    public class ServeiSubhastesTests
    {
        static readonly string Db = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Subhastes.db");

        public ServeiSubhastesTests()
        {
            // Pooled connections can keep the file open, so they are closed before the delete;
            // File.Delete does nothing when the file is absent, as on the first run.
            SqliteConnection.ClearAllPools();
            File.Delete(Db);
            new ServeiSubhastes();
        }

        static long Sql(string sql, params object[] valors)
        {
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + Db))
            {
                conn.Open();
                SqliteCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql + "; SELECT last_insert_rowid()";
                for (int i = 0; i < valors.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, valors[i]);
                return (long)cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Builds an airport, a product and an auction and returns the auction id; hours are
        /// relative to now, so (-1, 1) means it started an hour ago and ends in an hour.
        /// </summary>
        static int NovaSubhasta(int horesInici, int horesFi, enumEstatSubhasta estat, int maxParticipants = 10)
        {
            long aeroport = Sql("INSERT INTO Aeroport (Nom) VALUES (@p0)", "El Prat");
            long producte = Sql("INSERT INTO Producte (IdAeroport, Nom, Descripcio) VALUES (@p0, @p1, @p2)", aeroport, "Maleta", "Maleta blava");
            // @p3 fills both PreuSortida and PreuActual, so every auction starts with a current
            // price of 10.
            return (int)Sql("INSERT INTO Subhasta (IdProducte, DataInici, DataFi, PreuSortida, PreuActual, MaxParticipants, Estat) VALUES (@p0, @p1, @p2, @p3, @p3, @p4, @p5)",
                producte, DateTime.Now.AddHours(horesInici), DateTime.Now.AddHours(horesFi), 10m, maxParticipants, (short)estat);
        }

        static Usuari NouUsuari(string correu)
        {
            return new ServeiSubhastes().RegistrarUsuari(new Usuari { Nom = "Anna", Correu = correu, Password = "secret1" }).Usuari;
        }

        /// <summary>
        /// Participar's reply holds the auction, not the Participant, so the user's entry is looked
        /// up in GetLicitacions by IdUsuari; Single throws if that entry is missing or doubled.
        /// </summary>
        static Participant Participar(Usuari usuari, int idSubhasta)
        {
            new ServeiSubhastes().Participar(usuari, idSubhasta);
            return new ServeiSubhastes().GetLicitacions(idSubhasta).Single(p => p.IdUsuari == usuari.IdUsuari);
        }

        [Fact]
        public void RegistrarUsuari_i_Autenticar()
        {
            Usuari usuari = NouUsuari("anna@correu.cat");

            ResultPeticioAutenticar r = new ServeiSubhastes().Autenticar("anna@correu.cat", "secret1");

            Assert.Equal(0, r.CodiError);
            Assert.Equal(usuari.IdUsuari, r.Usuari.IdUsuari);
            Assert.Equal("Anna", r.Usuari.Nom);
        }

        [Fact]
        public void RegistrarUsuari_existent_i_Password_erroni_fallen()
        {
            NouUsuari("anna@correu.cat");

            // The same address with other data is refused with -1; a wrong password for a known
            // address gives -2.
            Assert.Equal(-1, new ServeiSubhastes().RegistrarUsuari(new Usuari { Nom = "Altra", Correu = "anna@correu.cat", Password = "altra12" }).CodiError);
            Assert.Equal(-2, new ServeiSubhastes().Autenticar("anna@correu.cat", "dolent").CodiError);
        }

        [Fact]
        public void GetSubhastes_deixa_fora_les_finalitzades()
        {
            int esperant = NovaSubhasta(1, 2, enumEstatSubhasta.Esperant);
            int iniciada = NovaSubhasta(-1, 1, enumEstatSubhasta.Iniciada);
            NovaSubhasta(-2, -1, enumEstatSubhasta.Finalitzada);

            var subhastes = new ServeiSubhastes().GetSubhastes();

            // Only the finished auction is left out; the others come back in insertion order with
            // their product loaded.
            Assert.Equal(new[] { esperant, iniciada }, subhastes.Select(s => s.IdSubhasta));
            Assert.Equal("Maleta", subhastes[0].Producte.Nom);
        }

        [Fact]
        public void GetSubhasta_torna_la_subhasta_amb_producte_i_aeroport()
        {
            // A first auction is added so the lookup has to select by id instead of taking the
            // only row.
            NovaSubhasta(-1, 1, enumEstatSubhasta.Iniciada);
            int id = NovaSubhasta(-1, 1, enumEstatSubhasta.Iniciada);

            Subhasta s = new ServeiSubhastes().GetSubhasta(id);

            Assert.Equal(id, s.IdSubhasta);
            Assert.Equal(10m, s.PreuSortida);
            Assert.Equal("Maleta blava", s.Producte.Descripcio);
            Assert.Equal("El Prat", s.Producte.Aeroport.Nom);
        }

        [Fact]
        public void Participar_afegeix_el_participant_un_sol_cop()
        {
            int id = NovaSubhasta(-1, 1, enumEstatSubhasta.Iniciada);
            Usuari usuari = NouUsuari("anna@correu.cat");

            ResultPeticioParticipar r = new ServeiSubhastes().Participar(usuari, id);
            // The second call must not add a row, since Single fails if two entries exist.
            new ServeiSubhastes().Participar(usuari, id);

            Assert.Equal(0, r.CodiError);
            Assert.Equal(id, r.Subhasta.IdSubhasta);
            Assert.Equal(usuari.IdUsuari, new ServeiSubhastes().GetLicitacions(id).Single().IdUsuari);
        }

        [Fact]
        public void Participar_en_subhasta_plena_o_finalitzada_falla()
        {
            // With capacity 1, once anna has joined, pere is refused with -3; the finished auction
            // refuses him with -4 and gains no participant.
            int id = NovaSubhasta(-1, 1, enumEstatSubhasta.Iniciada, 1);
            int finalitzada = NovaSubhasta(-2, -1, enumEstatSubhasta.Finalitzada);
            Participar(NouUsuari("anna@correu.cat"), id);
            Usuari pere = NouUsuari("pere@correu.cat");

            ResultPeticioParticipar r = new ServeiSubhastes().Participar(pere, id);

            Assert.Equal(-3, r.CodiError);
            Assert.Single(new ServeiSubhastes().GetLicitacions(id));
            Assert.Equal(-4, new ServeiSubhastes().Participar(pere, finalitzada).CodiError);
            Assert.Empty(new ServeiSubhastes().GetLicitacions(finalitzada));
        }

        [Fact]
        public void Licitar_desa_la_licitacio()
        {
            int id = NovaSubhasta(-1, 1, enumEstatSubhasta.Iniciada);
            Participant participant = Participar(NouUsuari("anna@correu.cat"), id);

            // The reply already holds the stored bid, and a fresh service reads back the same 5.
            var participants = new ServeiSubhastes().Licitar(participant, 5m);

            Assert.Equal(5m, participants.Single().Licitacions.Single().PreuLicitat);
            Assert.Equal(5m, new ServeiSubhastes().GetLicitacions(id).Single().Licitacions.Single().PreuLicitat);
        }

        [Fact]
        public void GetLicitacions_torna_les_licitacions_de_cada_participant()
        {
            int id = NovaSubhasta(-1, 1, enumEstatSubhasta.Iniciada);
            new ServeiSubhastes().Licitar(Participar(NouUsuari("anna@correu.cat"), id), 2m);
            new ServeiSubhastes().Licitar(Participar(NouUsuari("pere@correu.cat"), id), 3m);

            var participants = new ServeiSubhastes().GetLicitacions(id);

            // Participants come back in joining order, each with only their own bid and its bidder
            // attached.
            Assert.Equal(new[] { "anna@correu.cat", "pere@correu.cat" }, participants.Select(p => p.Usuari.Correu));
            Assert.Equal(new[] { 2m, 3m }, participants.Select(p => p.Licitacions.Single().PreuLicitat.Value));
            Assert.Equal("pere@correu.cat", participants[1].Licitacions.Single().Usuari.Correu);
        }

        /// <summary>
        /// Expected: a waiting auction whose start has passed becomes Iniciada, one that starts in
        /// an hour stays Esperant, a started one whose end has passed becomes Finalitzada, and one
        /// still before its end stays Iniciada, all read through GetSubhasta.
        /// </summary>
        [Theory]
        [InlineData(-1, 1, enumEstatSubhasta.Esperant, enumEstatSubhasta.Iniciada)]
        [InlineData(1, 2, enumEstatSubhasta.Esperant, enumEstatSubhasta.Esperant)]
        [InlineData(-2, -1, enumEstatSubhasta.Iniciada, enumEstatSubhasta.Finalitzada)]
        [InlineData(-2, 1, enumEstatSubhasta.Iniciada, enumEstatSubhasta.Iniciada)]
        public void Control_mou_l_estat_segons_les_dates(int horesInici, int horesFi, enumEstatSubhasta estat, enumEstatSubhasta esperat)
        {
            int id = NovaSubhasta(horesInici, horesFi, estat);

            Assert.Equal(esperat, new ServeiSubhastes().GetSubhasta(id).GetEstat);
        }

        [Fact]
        public void Control_posa_PreuActual_a_PreuSortida_mes_les_licitacions()
        {
            int id = NovaSubhasta(-1, 1, enumEstatSubhasta.Iniciada);
            new ServeiSubhastes().Licitar(Participar(NouUsuari("anna@correu.cat"), id), 2m);
            new ServeiSubhastes().Licitar(Participar(NouUsuari("pere@correu.cat"), id), 3m);

            // Starting price 10 + 2 + 3 = 15.
            Assert.Equal(15m, new ServeiSubhastes().GetSubhasta(id).PreuActual);
        }

        [Fact]
        public void Licitar_per_WCF_puja_el_PreuActual()
        {
            int id = NovaSubhasta(-1, 1, enumEstatSubhasta.Iniciada);
            // The host takes its base address and endpoint from the test project's configuration;
            // the client channel uses BasicHttpBinding at the first base address, so that endpoint
            // must accept it.
            using (ServiceHost host = new ServiceHost(typeof(ServeiSubhastes)))
            {
                host.Open();
                var factory = new ChannelFactory<IServeiSubhastes>(new BasicHttpBinding(), new EndpointAddress(host.BaseAddresses[0]));
                IServeiSubhastes client = factory.CreateChannel();

                Usuari usuari = client.RegistrarUsuari(new Usuari { Nom = "Anna", Correu = "anna@correu.cat", Password = "secret1" }).Usuari;
                Assert.Equal(0, client.Participar(usuari, id).CodiError);
                client.Licitar(client.GetLicitacions(id).Single(), 5m);
                Subhasta s = client.GetSubhasta(id);

                // 10 + 5 = 15 after the call crosses the wire, and the product still arrives with
                // the auction.
                Assert.Equal(15m, s.PreuActual);
                Assert.Equal("Maleta", s.Producte.Nom);
                factory.Close();
            }
        }
    }
}
