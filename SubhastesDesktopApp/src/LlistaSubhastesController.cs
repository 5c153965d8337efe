/*
 * Backs the auction list view. GetSubhastes fetches every auction from the service into Subhastes,
 * and a DispatcherTimer repeats the fetch each INTERVAL_TIMER milliseconds between Start and Stop.
 * Participar asks the service to enrol the logged-in user in an auction. On success it passes the
 * returned auction to the SubhastaController and switches to the auction view.
 */
using SubhastesService;
using SubhastesService.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

namespace SubhastesDesktopApp
{
    public class LlistaSubhastesController : NotifyPropertyClass
    {
        /// <summary>
        /// Milliseconds, so the list is re-fetched every 5 seconds.
        /// </summary>
        public const int INTERVAL_TIMER = 5000;

        private DispatcherTimer timer;

        private List<Subhasta> subhastes;

        public LlistaSubhastesController()
        {
            timer = new DispatcherTimer();
            // The TimeSpan arguments are days, hours, minutes, seconds and milliseconds, which
            // gives 5000 ms.
            timer.Interval = new TimeSpan(0, 0, 0, 0, INTERVAL_TIMER);
            timer.Tick += new EventHandler(timer_Tick);
        }

        public List<Subhasta> Subhastes
        {
            get
            {
                return subhastes;
            }
            set
            {
                subhastes = value;
                SendPropertyChanged("Subhastes");
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            GetSubhastes();
        }

        public void IniciarRefrescSubhastes()
        {
            // The first tick comes one interval after Start, so loading the list at once needs a
            // separate GetSubhastes call.
            timer.Start();
        }

        public void AturarRefrescSubhastes()
        {
            timer.Stop();
        }

        public void GetSubhastes()
        {
            ICollection<Subhasta> llista;
            llista = ApplicationData.Instance.Servei.GetSubhastes();
            // ToList builds a new list, and assigning it through the setter raises the
            // notification so the bound list is replaced as a whole.
            Subhastes = llista.ToList();
        }

        public ResultPeticioParticipar Participar(Subhasta subhasta)
        {
            // Sends the logged-in Usuari, so a user must already be authenticated or registered.
            ResultPeticioParticipar r = ApplicationData.Instance.Servei.Participar(ApplicationData.Instance.Usuari, subhasta.IdSubhasta);

            if (r.CodiError == 0)  //Error de servei?
            {
                // The auction is set before the views switch, so the auction view already has its
                // data when it appears.
                ApplicationData.Instance.MainController.Subhasta.CurrentSubhasta = r.Subhasta;
                //Comunicar al mainwindow/MainWindowController el canvi de vista.
                //Taparà la vista de llista de subhastes i mostrarà la subhasta en si.
                ApplicationData.Instance.MainController.IsVistaLlistaSubhastesVisible = false;
                ApplicationData.Instance.MainController.IsVistaSubhastaVisible = true;
            }

            return r;
        }
    }
}
