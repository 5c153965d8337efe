/*
 * Tests SubhastaController without a service: the Licitacions list it derives from
 * CurrentSubhasta's participants, and the lower limit on the bid amount.
 */
using System.Collections.Generic;
using System.Linq;
using SubhastesService.Entities;
using Xunit;

namespace SubhastesDesktopApp.Tests
{
    public class SubhastaControllerTests
    {
        /// <summary>
        /// Attaches the same Usuari to each bid so the flattened list can report who placed it.
        /// </summary>
        static Participant Participant(string correu, params Licitacio[] licitacions)
        {
            Usuari usuari = new Usuari { Correu = correu };
            foreach (Licitacio l in licitacions)
                l.Usuari = usuari;
            return new Participant { Usuari = usuari, Licitacions = licitacions.ToList() };
        }

        [Fact]
        public void Licitacions_de_tots_els_participants_la_darrera_primer_amb_el_preu_acumulat()
        {
            SubhastaController subhasta = new SubhastaController();
            // No list exists until a CurrentSubhasta is set.
            Assert.Null(subhasta.Licitacions);

            subhasta.CurrentSubhasta = new Subhasta
            {
                PreuSortida = 10,
                Participants = new List<Participant>
                {
                    Participant("pere@correu.cat", new Licitacio { IdLicitacio = 2, PreuLicitat = 3 }),
                    Participant("anna@correu.cat", new Licitacio { IdLicitacio = 1, PreuLicitat = 2 }),
                }
            };

            List<Licitacio> licitacions = subhasta.Licitacions;

            Assert.Equal(new[] { "pere@correu.cat", "anna@correu.cat" }, licitacions.Select(l => l.Usuari.Correu));
            // The latest bid (IdLicitacio 2) comes first; accumulated prices start from
            // PreuSortida 10, so the older bid gives 10 + 2 = 12 and the later one 12 + 3 = 15.
            Assert.Equal(new[] { 15m, 12m }, licitacions.Select(l => l.PreuAcumulat));
        }

        [Fact]
        public void DecrementaPreuLicitacio_no_baixa_de_zero()
        {
            SubhastaController subhasta = new SubhastaController();
            subhasta.IncrementaPreuLicitacio(3);

            // 3 minus 5 would be -2, so the expected PreuLicitat of 0 shows that the decrement
            // stops at zero.
            subhasta.DecrementaPreuLicitacio(5);

            Assert.Equal(0m, subhasta.PreuLicitat);
        }
    }
}
