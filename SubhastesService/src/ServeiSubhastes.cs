/*
 * WCF service that hands each operation to the shared DataService.Instance, after first bringing
 * every auction's state and price up to date. Because instances are per call, the constructor runs
 * that pass on each request. Control loads all auctions, moves them between waiting, started and
 * finished by the current clock, and recomputes their price from the stored bids. It then saves
 * only those that changed, in one GuardarEstatSubhastes call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using SubhastesService.Entities;


namespace SubhastesService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public class ServeiSubhastes : IServeiSubhastes
    {

        #region Constructor

            public ServeiSubhastes()
            {
                // Runs before any operation body, so each request sees states and prices as of
                // that moment.
                Control();
                Console.Out.WriteLine("Servei iniciat");
            }

        #endregion

        #region Autenticacio

            public ResultPeticioAutenticar Autenticar(string correu, string password)
            {
                return DataService.Instance.Autenticacio.Autenticar(correu, password);
            }
            public ResultPeticioAutenticar RegistrarUsuari(Usuari usuari)
            {
                return DataService.Instance.Autenticacio.RegistrarUsuari(usuari);
            }

        #endregion

        #region Subhastes

        /// <summary>
        /// Each operation forwards straight to the data layer and adds no checks of its own.
        /// </summary>
        public List<Subhasta> GetSubhastes()
            {
               return DataService.Instance.Subhasta.GetSubhastes();
            }

            public Subhasta GetSubhasta(int idSubhasta)
            {
                return DataService.Instance.Subhasta.GetSubhasta(idSubhasta);
            }

            public ResultPeticioParticipar Participar(Usuari usuari, int idSubhasta)
            {
                return DataService.Instance.Subhasta.Participar(usuari, idSubhasta);
            }

            public List<Participant> Licitar(Participant participant, decimal preuLicitat)
            {
                return DataService.Instance.Subhasta.Licitar(participant, preuLicitat);
            }
            public List<Participant> GetLicitacions(int idSubhasta)
            {
                return DataService.Instance.Subhasta.GetLicitacions(idSubhasta);
            }

        #endregion

        #region Control subhastes

        private void Control()
            {
                var resultat = GetSubhastes();

                List<Subhasta> subhastesModificades = new List<Subhasta>();

                foreach (var subhasta in resultat)
                {
                    // Auctions missing either date are skipped entirely, price included.
                    if (!subhasta.DataInici.HasValue || !subhasta.DataFi.HasValue) continue;

                    DateTime data = DateTime.Now;

                    // Actualitzar estat 
                    switch (subhasta.GetEstat)
                    {
                        // A waiting auction starts when now is past DataInici and not past DataFi.
                        // If DataFi has already passed, it goes straight to Finalitzada and skips
                        // Iniciada.
                        case enumEstatSubhasta.Esperant:
                            // Comprovar si ha de començar la subhasta
                            if (data.Subtract(subhasta.DataInici.Value).TotalSeconds > 0 && data.Subtract(subhasta.DataFi.Value).TotalSeconds <= 0)
                            {
                                subhasta.Estat = (short)enumEstatSubhasta.Iniciada;
                                subhastesModificades.Add(subhasta);
                            }
                            else if (data.Subtract(subhasta.DataFi.Value).TotalSeconds > 0)
                            {
                                subhasta.Estat = (short)enumEstatSubhasta.Finalitzada;
                                subhastesModificades.Add(subhasta);
                            }
                            break;
                        // A running auction ends once now reaches DataFi, the exact end second
                        // included.
                        case enumEstatSubhasta.Iniciada:
                            // Comprovar si ha de finalitzar la subhasta
                            if (data.Subtract(subhasta.DataFi.Value).TotalSeconds >= 0)
                            {
                                subhasta.Estat = (short)enumEstatSubhasta.Finalitzada;
                                subhastesModificades.Add(subhasta);
                            }
                            break;
                        case enumEstatSubhasta.Finalitzada:
                            break;
                        default:
                            break;
                    }
                    // Recuperar totes les licitacions
                    List<Participant> participants = DataService.Instance.Subhasta.GetLicitacions(subhasta.IdSubhasta);
                    // PreuSortida must have a value here, since .Value on an empty nullable
                    // throws. Each bid is added on top of the opening price: an opening price of
                    // 100 with bids of 10 and 5 gives 115.
                    decimal preuActual = subhasta.PreuSortida.Value;

                    foreach (var p in participants)
                        preuActual += p.Licitacions.Sum(l => l.PreuLicitat.Value);

                    // A missing PreuActual never equals the sum, so it is filled on the first
                    // pass. The Contains check keeps an auction already changed by state from
                    // being listed twice.
                    if (preuActual != subhasta.PreuActual)
                    {
                        subhasta.PreuActual = preuActual;
                        if (!subhastesModificades.Contains(subhasta))
                            subhastesModificades.Add(subhasta);
                    }
                }
                // Nothing is written when no state or price changed.
                if(subhastesModificades.Count > 0)
                    DataService.Instance.Subhasta.GuardarEstatSubhastes(subhastesModificades);
            }

        #endregion
    }
}
