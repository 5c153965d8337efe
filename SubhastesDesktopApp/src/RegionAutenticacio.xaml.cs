/*
 * Login view whose buttons act on the MainWindowController held in DataContext: one authenticates
 * through its Autenticacio part and reports a nonzero CodiError in a message box, the other hides
 * this view and shows an emptied new-user form.
 */
using System.Windows;
using System.Windows.Controls;

namespace SubhastesDesktopApp
{
    /// <summary>
    /// Vista d'autenticació
    /// </summary>
    public partial class RegionAutenticacio : UserControl
    {
        public RegionAutenticacio()
        {
            InitializeComponent();
        }

        public MainWindowController Controller
        {
            get
            {
                // A DataContext of any other type makes this cast throw.
                return (MainWindowController)this.DataContext;
            }
        }

        private void btnAutenticar_Click(object sender, RoutedEventArgs e)
        {
            SubhastesService.ResultPeticioAutenticar r = Controller.Autenticacio.Autenticar();

            // Zero means success and nothing more happens here; any other code is shown with the
            // message the service returned.
            if (r.CodiError != 0)
            {
                //Error d'autenticació.
                MessageBox.Show(r.MissatgeError);
            }
        }

        private void btnNouUsuari_Click(object sender, RoutedEventArgs e)
        {
            //Taparem la vista d'autenticació i mostrarem el formulari de nou usuari buit.
            Controller.IsVistaAutenticacioVisible = false;
            // Clearing before the form is shown keeps earlier input from reappearing.
            Controller.RegistreUsuari.Clear();
            Controller.IsVistaNouUsuariVisible = true;
        }
    }
}
