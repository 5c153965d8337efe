/*
 * Registration view: its button asks the controller's RegistreUsuari part to register the form and
 * shows the returned message whenever CodiError is nonzero; Controller's cast requires the
 * DataContext to be a MainWindowController.
 */
using System.Windows;
using System.Windows.Controls;

namespace SubhastesDesktopApp
{
    /// <summary>
    /// Vista de registre d'un nou usuari
    /// </summary>
    public partial class RegionNouUsuari : UserControl
    {
        public RegionNouUsuari()
        {
            InitializeComponent();
        }

        public MainWindowController Controller
        {
            get
            {
                return (MainWindowController)this.DataContext;
            }
        }

        private void btnRegistrar_Click(object sender, RoutedEventArgs e)
        {
            SubhastesService.ResultPeticio r = Controller.RegistreUsuari.RegistrarUsuari();

            if (r.CodiError != 0)
            {
                //Error en el registre.
                MessageBox.Show(r.MissatgeError);
            }
        }
    }
}
