/*
 * Base for the controllers: SendPropertyChanged raises PropertyChanged with the given name so
 * bound views re-read it, and the name must match the property exactly.
 */
using System.ComponentModel;

namespace SubhastesDesktopApp
{
    //Classe que permet un binding amb propietats
    public class NotifyPropertyClass : INotifyPropertyChanged
    {
        protected void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
