/*
 * Backs the login view by holding the bound email and password and sending them to the service. A
 * result with CodiError 0 stores the returned user in ApplicationData, hides the login view and
 * shows the auction list. Any other code changes nothing and is only returned, for the caller to
 * report.
 */
using SubhastesService;

namespace SubhastesDesktopApp
{
    public class AutenticacioController : NotifyPropertyClass
    {
        private string correu;
        private string password;

        /// <summary>
        /// Pre-fills both fields through the setters, so the bound view shows them at startup.
        /// </summary>
        public AutenticacioController()
        {
            Correu = "usuari@correu.example";
            Password = "<password>";

        }

        public string Correu
        {
            get
            {
                return correu;
            }
            set
            {
                correu = value;
                SendPropertyChanged("Correu");
            }
        }
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
                SendPropertyChanged("Password");
            }
        }

        public ResultPeticioAutenticar Autenticar()
        {
            //Invocar a la funció autentícar del servei
            ResultPeticioAutenticar r = ApplicationData.Instance.Servei.Autenticar(correu, password);

            // A nonzero code leaves the current user and the visible view unchanged.
            if (r.CodiError == 0)  //Error de servei?
            {
                ApplicationData.Instance.Usuari = r.Usuari;

                //Comunicar al mainwindow/MainWindowController el canvi de vista.
                //Taparà la vista d'autenticació i mostrarà la llista de subhastes.
                ApplicationData.Instance.MainController.IsVistaAutenticacioVisible = false;
                // Setting this flag to true also records LlistaSubhastes as the current view,
                // which is what the Back button uses.
                ApplicationData.Instance.MainController.IsVistaLlistaSubhastesVisible = true;
            }

            return r;
        }

        
    }
}
