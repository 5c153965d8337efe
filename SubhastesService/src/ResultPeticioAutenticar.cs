namespace SubhastesService
{
    /// <summary>
    /// Adds the user found at login or created at registration; it stays null when the request
    /// fails.
    /// </summary>
    public class ResultPeticioAutenticar : ResultPeticio
    {
        private Entities.Usuari _Usuari;

        public Entities.Usuari Usuari
        {
            get { return _Usuari; }
            set { _Usuari = value; }
        }
    }
}
