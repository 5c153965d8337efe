/*
 * Backs the new user view with six bound text fields. Clear resets them, and RegistrarUsuari
 * checks them locally before calling the service. Checks stop at the first failure and return a
 * negative code without contacting the service: -1 for missing required fields, -2 for a malformed
 * email, -3 for a short password. On service success the user is stored and the auction list is
 * shown.
 */
using SubhastesService;
using SubhastesService.Entities;
using System;

namespace SubhastesDesktopApp
{
    public class RegistreUsuariController : NotifyPropertyClass
    {
        private string nom;
        private string correu;
        private string direccio;
        private string poblacio;
        private string codiPostal;
        private string password;

        public string Nom
        {
            get
            {
                return nom;
            }
            set
            {
                nom = value;
                SendPropertyChanged("Nom");
            }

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
        public string Direccio
        {
            get
            {
                return direccio;
            }
            set
            {
                direccio = value;
                SendPropertyChanged("Direccio");
            }

        }
        public string Poblacio
        {
            get
            {
                return poblacio;
            }
            set
            {
                poblacio = value;
                SendPropertyChanged("Poblacio");
            }

        }
        public string CodiPostal
        {
            get
            {
                return codiPostal;
            }
            set
            {
                codiPostal = value;
                SendPropertyChanged("CodiPostal");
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



        /// <summary>
        /// Sets empty strings rather than null, raising a notification for each field so the form
        /// clears.
        /// </summary>
        public void Clear()
        {
            Nom = "";
            Correu = "";
            Direccio = "";
            Poblacio = "";
            CodiPostal = "";
            Password = "";
        }

        public ResultPeticio RegistrarUsuari()
        {
            // This result type is used so the same variable can later hold the service's reply,
            // which carries the registered Usuari.
            ResultPeticioAutenticar r = new ResultPeticioAutenticar();

            // Direccio, Poblacio and CodiPostal are optional, and a value of spaces passes this
            // check.
            if (String.IsNullOrEmpty(Nom) || String.IsNullOrEmpty(Correu) || String.IsNullOrEmpty(Password))
            {
                r.CodiError =-1;
                r.MissatgeError = "El parámetres Nom, Correu i Password son obligatoris";
                return r;
            }
            // Only requires both characters somewhere in the text; their order is not checked.
            if (Correu.IndexOf("@") < 0 || Correu.IndexOf(".")<0)
            {
                r.CodiError = -2;
                r.MissatgeError = "El camp correu es incorrecte";
                return r;
            }
            int i = Correu.IndexOf(".");
            if (Correu.Substring(i + 1).Length<2)
            {
                r.CodiError = -2;
                r.MissatgeError = "El camp correu es incorrecte";
                return r;
            }
            // At least 6 characters, so "12345" returns -3.
            if (Password.Length < 6)
            {
                r.CodiError = -3;
                r.MissatgeError = "El password ha de tenir una longitud mínima de 6 caracters.";
                return r;
            }

            // Built from the fields; CodiPostal goes into CP.
            Usuari u = new Usuari() { 
                Nom = nom, 
                Correu = correu,
                Direccio = direccio,
                Poblacio = poblacio,
                CP = codiPostal,
                Password = password 
            };

            //Invocar a la funció registrar usuari del servei
            r = ApplicationData.Instance.Servei.RegistrarUsuari(u);

            // A nonzero service code is returned as-is, and the view stays on the form.
            if (r.CodiError == 0)  //Error de servei?
            {
                ApplicationData.Instance.Usuari = r.Usuari;

                //Comunicar al mainwindow/MainWindowController el canvi de vista.
                //Taparà la vista de nou usuari i mostrarà la llista de subhastes.
                ApplicationData.Instance.MainController.IsVistaNouUsuariVisible = false;
                // Registration also logs the user in and goes straight to the auction list.
                ApplicationData.Instance.MainController.IsVistaLlistaSubhastesVisible = true;
            }
            return r;
        }

    }
}
