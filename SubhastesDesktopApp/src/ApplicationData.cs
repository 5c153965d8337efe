/*
 * Holds the state that all the controllers share: one lazily created instance, a lazily created
 * service client, the logged-in user and the main window controller. Controllers reach the service
 * and switch views through this object, so MainController must be assigned before any controller
 * method that changes views is called.
 */
using SubhastesService.Entities;

namespace SubhastesDesktopApp
{
    //Dades transversals de l'aplicació. 
    public class ApplicationData : NotifyPropertyClass
    {

        static private ApplicationData instance = null;

        private Usuari usuari;
        private ServeiSubhastes.ServeiSubhastesClient servei;

        //Main window controller
        private MainWindowController mainController;
        
        static public ApplicationData Instance
        {
            get
            {
                // Created on first access; every later call returns the same object.
                if (instance == null)
                    instance = new ApplicationData();
                return instance;
            }
        }

        public ServeiSubhastes.ServeiSubhastesClient Servei
        {
            get
            {
                // One client is created on first use and reused for every service call.
                if (servei == null)
                    servei = new ServeiSubhastes.ServeiSubhastesClient();
                return servei;
            }
        }
        
        public Usuari Usuari 
        {
            get
            {
                return usuari;
            }
            set
            {
                usuari = value;
                // Notifies bindings so views showing the user refresh.
                SendPropertyChanged("Usuari");
            }
        }

        public MainWindowController MainController { get => mainController; set => mainController = value; }
    }
}
