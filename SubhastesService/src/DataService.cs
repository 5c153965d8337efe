namespace SubhastesService
{
    //Accés a les dades del servei: una capa de dades per cada àmbit.
    public class DataService
    {
        static private DataService instance = null;

        private DlAutenticacio autenticacio = new DlAutenticacio();
        private DlSubhasta subhasta = new DlSubhasta();

        static public DataService Instance
        {
            get
            {
                if (instance == null)
                    instance = new DataService();
                return instance;
            }
        }

        public DlAutenticacio Autenticacio { get => autenticacio; }
        public DlSubhasta Subhasta { get => subhasta; }
    }
}
