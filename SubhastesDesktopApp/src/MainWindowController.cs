/*
 * Keeps one boolean per view to record which view is shown, each raising a change notification for
 * binding. It also owns one controller per view, all created once in the constructor. Setting a
 * flag to true records that view in CurrentVista, while setting it to false leaves CurrentVista
 * alone. Controllers switch views by clearing one flag and setting another. GoToVistaAnterior
 * reads CurrentVista to choose where to go back: from the new user view or the auction list to
 * login, and from an auction to the list.
 */
namespace SubhastesDesktopApp
{
    /// <summary>
    /// One value per view, matching the four visibility flags.
    /// </summary>
    public enum EnumCurrentVista { Autenticacio, LlistaSubhastes, NouUsuari, Subhasta };

    /// <summary>
    /// Cotnroller del Window
    /// </summary>
    public class MainWindowController:NotifyPropertyClass
    {
        private bool isVistaNouUsuariVisible;
        private bool isVistaAutenticacioVisible;
        private bool isVistaLlistaSubhastesVisible;
        private bool isVistaSubhastaVisible;

        private EnumCurrentVista currentVista;                //Vista activa
        private AutenticacioController autenticacio;        //Controller de la vista autenticació
        private LlistaSubhastesController llistaSubhastes;  //Controller de la vista llista de subhastes
        private RegistreUsuariController registreUsuari;    //Controller de la vista nou usuari
        private SubhastaController subhasta;                //Controller de la vista subhasta

        /// <summary>
        /// The app starts on the login view; the other flags keep their default false.
        /// </summary>
        public MainWindowController()
        {
            Autenticacio = new AutenticacioController();
            LlistaSubhastes = new LlistaSubhastesController();
            RegistreUsuari = new RegistreUsuariController();
            Subhasta = new SubhastaController();

            IsVistaAutenticacioVisible = true;
        }

        /// <summary>
        /// The setter raises no notification; CurrentVista is changed only by the visibility
        /// setters and is read by GoToVistaAnterior.
        /// </summary>
        public EnumCurrentVista CurrentVista { get => currentVista; set => currentVista = value; }
        public AutenticacioController Autenticacio { get => autenticacio; set => autenticacio = value; }
        public LlistaSubhastesController LlistaSubhastes { get => llistaSubhastes; set => llistaSubhastes = value; }
        public RegistreUsuariController RegistreUsuari { get => registreUsuari; set => registreUsuari = value; }
        public SubhastaController Subhasta { get => subhasta; set => subhasta = value; }

        public bool IsVistaAutenticacioVisible
        {
            get
            {
                return isVistaAutenticacioVisible;
            }
            set
            {
                isVistaAutenticacioVisible = value;
                // Only true updates CurrentVista, so clearing this flag alone leaves CurrentVista
                // naming a hidden view.
                if (value) CurrentVista = EnumCurrentVista.Autenticacio;
                SendPropertyChanged("IsVistaAutenticacioVisible");
            }
        }
        public bool IsVistaLlistaSubhastesVisible
        {
            get
            {
                return isVistaLlistaSubhastesVisible;
            }
            set
            {
                isVistaLlistaSubhastesVisible = value;
                if (value) CurrentVista = EnumCurrentVista.LlistaSubhastes;
                SendPropertyChanged("IsVistaLlistaSubhastesVisible");
            }
        }
        public bool IsVistaNouUsuariVisible
        {
            get
            {
                return isVistaNouUsuariVisible;
            }
            set
            {
                isVistaNouUsuariVisible = value;
                if (value) CurrentVista = EnumCurrentVista.NouUsuari;
                SendPropertyChanged("IsVistaNouUsuariVisible");
            }
        }

        public bool IsVistaSubhastaVisible
        {
            get
            {
                return isVistaSubhastaVisible;
            }
            set
            {
                isVistaSubhastaVisible = value;
                if (value) CurrentVista = EnumCurrentVista.Subhasta;
                SendPropertyChanged("IsVistaSubhastaVisible");
            }
        }

        //El botó Enrere del desktop ha estat pitjat. Segons la vista que estigui visible(currentVista), tornem a l'anterior.
        public void GoToVistaAnterior()
        {
            // Autenticacio has no case, so Back on the login view does nothing. Example: on
            // Subhasta, Back shows the list and CurrentVista becomes LlistaSubhastes; a second
            // Back returns to Autenticacio.
            switch(CurrentVista)
            {
                case EnumCurrentVista.NouUsuari:
                    IsVistaNouUsuariVisible = false;
                    IsVistaAutenticacioVisible = true;
                    break;
                case EnumCurrentVista.LlistaSubhastes:
                    IsVistaLlistaSubhastesVisible = false;
                    // Only the view changes; the user stored in ApplicationData stays as it was.
                    IsVistaAutenticacioVisible = true;
                    break;
                case EnumCurrentVista.Subhasta:
                    IsVistaSubhastaVisible = false;
                    IsVistaLlistaSubhastesVisible = true;
                    break;
            }

        }

    }
}
