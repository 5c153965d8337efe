using SubhastesService;
using SubhastesService.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace SubhastesDesktopApp
{
    /// <summary>
    /// Drives a single auction view: it reloads the auction and its bids every INTERVAL_TIMER
    /// milliseconds and runs the automatic bidding mode.
    /// </summary>
    public class SubhastaController : NotifyPropertyClass
    {
        /// <summary>
        /// Refresh period in milliseconds, so 300 means about 3 reloads per second, each making two
        /// service calls.
        /// </summary>
        public const int INTERVAL_TIMER = 300;

        private DispatcherTimer timer;

        private Subhasta currentSubhasta;
        private decimal preuLicitat;
        private bool isBotoLicitarEnabled;
        private bool isModeDesatesEnabled;
        private decimal preuMaxLicitacioDesates;

        public SubhastaController()
        {
            timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 0, 0, INTERVAL_TIMER);
            timer.Tick += new EventHandler(timer_Tick);
        }

        //Subrutina associada al rellotge
        private void timer_Tick(object sender, EventArgs e)
        {
            //Recargar subhasta actual
            CurrentSubhasta =ApplicationData.Instance.Servei.GetSubhasta(currentSubhasta.IdSubhasta);

            //Actualitzar la llista de licitacions
            List<Participant> participants;
            // Bids are fetched separately and attached to the auction just reloaded, because
            // Licitacions is built from Participants.
            participants = new List<Participant>(ApplicationData.Instance.Servei.GetLicitacions(CurrentSubhasta.IdSubhasta));
            CurrentSubhasta.Participants = participants;
            // Licitacions is computed, so its change has to be raised by hand.
            SendPropertyChanged("Licitacions");

            //Deshabilitar el botò si la subhasta ha finalitzat
            if (CurrentSubhasta.GetEstat == enumEstatSubhasta.Finalitzada && IsBotoLicitarEnabled)
            {
                // The IsBotoLicitarEnabled check makes this message appear only once, since the
                // flag is cleared before the box is shown; the timer keeps ticking while it is open.
                IsBotoLicitarEnabled = false;
                MessageBox.Show("La subhasta ha finalitzat");
            }


            //Si estem en mode desades, comprovar que la subhasta no hagi finalitzat i que no som nosltres els licitadors,
            //o que el preu actual superi el preu màxim designat. En qualsevol daquestes situacions, 
            //desactivar el mode desat i informar del motiu.
            if(IsModeDesatesEnabled)
            {
                //Finalitzada?
                if (CurrentSubhasta.GetEstat != enumEstatSubhasta.Iniciada)
                {
                    // Turning the mode off here stops any further automatic bids on later ticks.
                    IsModeDesatesEnabled = false;
                    MessageBox.Show("La subhasta ha finalitzat");
                }
                else
                {
                    //Som nosaltres els licitadors?
                    Licitacio l = Licitacions.FirstOrDefault();

                    // Bids only when there are no bids yet or the latest bid belongs to another
                    // user, so the user never outbids themselves.
                    if (l == null || l.Usuari.Correu != ApplicationData.Instance.Usuari.Correu)
                    {

                        //Preu maxim excedit?
                        if (CurrentSubhasta.PreuActual + 1 <= PreuMaxLicitacioDesates)
                        {
                            //Licitem
                            PreuLicitat = 1;
                            // Each automatic bid raises the price by 1, because PreuLicitat is an
                            // increment over the current price.
                            Licitar();
                        }
                        else
                        {
                            //Preu màxim de licitació superat.Finalitzem mode desat.
                            // Stops when one more unit would go past the limit, e.g. current price
                            // 100 with limit 100.
                            IsModeDesatesEnabled = false;
                            MessageBox.Show("S'ha excedit el màxim de licitació establert");
                        }


                    }
                }

            }
        }

        public void IniciarRefrescLicitacions()
        {
            timer.Start();
        }

        public void AturarRefrescLicitacions()
        {
            timer.Stop();
        }
        public Subhasta CurrentSubhasta
        {
            get
            {
                return currentSubhasta;
            }
            set
            {
                currentSubhasta = value;
                SendPropertyChanged("CurrentSubhasta");
            }
        }
        public decimal PreuLicitat
        {
            get
            {
                return preuLicitat;
            }
            set
            {
                preuLicitat = value;
                SendPropertyChanged("PreuLicitat");
            }
        }
        public bool IsBotoLicitarEnabled
        {
            get
            {
                return isBotoLicitarEnabled;
            }
            set
            {
                isBotoLicitarEnabled = value;
                SendPropertyChanged("IsBotoLicitarEnabled");
            }
        }
        public bool IsModeDesatesEnabled
        {
            get
            {
                return isModeDesatesEnabled;
            }
            set
            {
                isModeDesatesEnabled = value;
                SendPropertyChanged("IsModeDesatesEnabled");
            }
        }
        public decimal PreuMaxLicitacioDesates
        {
            get
            {
                return preuMaxLicitacioDesates;
            }
            set
            {
                preuMaxLicitacioDesates = value;
                SendPropertyChanged("PreuMaxLicitacioDesates");
            }
        }

        /// <summary>
        /// Llista de Licitacions de la subhasta actual i generada a partir de la llista de participants
        /// </summary>
        public List<Licitacio> Licitacions {
            // Recomputed on every read, including setting each bid's PreuAcumulat; returns null
            // until an auction is set.
            get {
                if (currentSubhasta == null) return null;
                
                List<Licitacio> l = new List<Licitacio>();

                //Obtenim  una llista amb totes les licitacions sense merge de preu al que es va licitar
                foreach (Participant p in CurrentSubhasta.Participants)
                {
                    l.AddRange(p.Licitacions);
                }


                //ordenem la llista per identificador de la llicitacio
                l.Sort((l1, l2) => {
                    // Sorted by id ascending so the running total follows the order in which bids
                    // were placed.
                    if (l1.IdLicitacio > l2.IdLicitacio)
                        return 1;
                    else if (l1.IdLicitacio == l2.IdLicitacio)
                        return 0;
                    else
                        return -1;
                });


                //Acumulem el preu a la llista
                decimal acumulat = CurrentSubhasta.PreuSortida.Value;

                // Each bid adds its amount to the start price, e.g. a start of 10 and bids of 2
                // and 3 give totals of 12 and 15.
                foreach(Licitacio lic in l)
                {
                    acumulat += lic.PreuLicitat.Value;
                    lic.PreuAcumulat = acumulat;
                }

                // The final order comes from Licitacio's own comparison; the automatic mode takes
                // the first element as the latest bid.
                l.Sort();

                return l;

            }
        }


        /// <summary>
        /// PreuLicitat is the amount added to the current price, limited here to between 1 and
        /// 99999999.
        /// </summary>
        public void Licitar()
        {
            if (PreuLicitat < 1)
            {
                MessageBox.Show("La licitació mínima es de 1 €");
                return;
            }
            if (PreuLicitat > 99999999)
            {
                MessageBox.Show("El preu de licitació es incorrecte");
                return;
            }

            // Finds the current user's participant record; it is null if the user is not among the
            // loaded participants.
            Participant participant = CurrentSubhasta.Participants.FirstOrDefault(p => p.IdUsuari == ApplicationData.Instance.Usuari.IdUsuari);

            ApplicationData.Instance.Servei.Licitar(participant, PreuLicitat);

        }
        public void IncrementaPreuLicitacio(decimal valor)
        {
            PreuLicitat += valor;
        }

        /// <summary>
        /// Keeps the amount at 0 or above, e.g. 3 minus 5 gives 0.
        /// </summary>
        public void DecrementaPreuLicitacio(decimal valor)
        {
            if (PreuLicitat - valor < 0)
                PreuLicitat = 0;
            else
                PreuLicitat -= valor;
        }


    }
}
