/*
 * Unit tests of the desktop controllers: registration checks that must fail before any service
 * call, and MainWindowController's visibility flags, which also set CurrentVista and keep a
 * history that GoToVistaAnterior walks back.
 */
using SubhastesDesktopApp;
using Xunit;

namespace SubhastesDesktopApp.Tests
{
    public class ControllersTests
    {
        /// <summary>
        /// Each row breaks one rule: an empty field expects -1; an address missing "@", missing a
        /// dot or with a one-letter ending expects -2; a five-letter password expects -3, while
        /// seven letters pass.
        /// </summary>
        [Theory]
        [InlineData("", "anna@correu.cat", "secret1", -1)]
        [InlineData("Anna", "", "secret1", -1)]
        [InlineData("Anna", "anna@correu.cat", "", -1)]
        [InlineData("Anna", "anna.correu.cat", "secret1", -2)]
        [InlineData("Anna", "anna@correu", "secret1", -2)]
        [InlineData("Anna", "anna@correu.c", "secret1", -2)]
        [InlineData("Anna", "anna@correu.cat", "secre", -3)]
        public void RegistrarUsuari_rebutja_el_formulari_abans_de_cridar_el_servei(string nom, string correu, string password, int codiError)
        {
            RegistreUsuariController registre = new RegistreUsuariController { Nom = nom, Correu = correu, Password = password };

            Assert.Equal(codiError, registre.RegistrarUsuari().CodiError);
        }

        [Fact]
        public void GoToVistaAnterior_torna_a_la_vista_anterior()
        {
            MainWindowController main = new MainWindowController();

            main.IsVistaAutenticacioVisible = false;
            main.IsVistaNouUsuariVisible = true;
            main.GoToVistaAnterior();
            Assert.True(main.IsVistaAutenticacioVisible);
            Assert.False(main.IsVistaNouUsuariVisible);

            // Hiding one flag and then showing the next builds the history Autenticacio,
            // LlistaSubhastes, Subhasta, which the two back steps unwind one view at a time.
            main.IsVistaAutenticacioVisible = false;
            main.IsVistaLlistaSubhastesVisible = true;
            main.IsVistaLlistaSubhastesVisible = false;
            main.IsVistaSubhastaVisible = true;
            main.GoToVistaAnterior();
            Assert.Equal(EnumCurrentVista.LlistaSubhastes, main.CurrentVista);
            Assert.True(main.IsVistaLlistaSubhastesVisible);
            Assert.False(main.IsVistaSubhastaVisible);

            main.GoToVistaAnterior();
            Assert.Equal(EnumCurrentVista.Autenticacio, main.CurrentVista);
            Assert.True(main.IsVistaAutenticacioVisible);
            Assert.False(main.IsVistaLlistaSubhastesVisible);
        }

        [Fact]
        public void Amagar_una_vista_no_canvia_CurrentVista()
        {
            MainWindowController main = new MainWindowController();
            Assert.Equal(EnumCurrentVista.Autenticacio, main.CurrentVista);

            // NouUsuari is shown before Autenticacio is hidden, which proves that CurrentVista
            // follows the shown view and not the hidden one.
            main.IsVistaNouUsuariVisible = true;
            main.IsVistaAutenticacioVisible = false;

            Assert.Equal(EnumCurrentVista.NouUsuari, main.CurrentVista);
        }
    }
}
