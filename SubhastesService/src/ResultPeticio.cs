/*
 * Base result for service requests. CodiError stays 0 on success, while the data layer sets
 * negative codes from -1 to -4, with a message, on failure.
 */
namespace SubhastesService
{
    public class ResultPeticio
    {
        private int _CodiError;
        private string _MissatgeError;

        public int CodiError
        {
            get { return _CodiError; }
            set { _CodiError = value; }
        }

        public string MissatgeError
        {
            get { return _MissatgeError; }
            set { _MissatgeError = value; }
        }
    }
}
