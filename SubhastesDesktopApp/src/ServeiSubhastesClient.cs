/*
 * WCF proxy for IServeiSubhastes: each method passes its arguments unchanged to Channel, which
 * ClientBase builds from configuration, and returns the service's reply as is, so results and
 * failures come straight from the remote call.
 */
using SubhastesService;
using SubhastesService.Entities;
using System.Collections.Generic;
using System.ServiceModel;

namespace SubhastesDesktopApp.ServeiSubhastes
{
    //Client WCF del servei de subhastes; l'endpoint és a App.config
    public class ServeiSubhastesClient : ClientBase<IServeiSubhastes>, IServeiSubhastes
    {
        public ResultPeticioAutenticar Autenticar(string correu, string password)
        {
            return Channel.Autenticar(correu, password);
        }

        public List<Subhasta> GetSubhastes()
        {
            return Channel.GetSubhastes();
        }

        public Subhasta GetSubhasta(int idSubhasta)
        {
            return Channel.GetSubhasta(idSubhasta);
        }

        /// <summary>
        /// Registration answers with the same result type as authentication, which carries the
        /// created Usuari.
        /// </summary>
        public ResultPeticioAutenticar RegistrarUsuari(Usuari usuari)
        {
            return Channel.RegistrarUsuari(usuari);
        }

        public ResultPeticioParticipar Participar(Usuari usuari, int idSubhasta)
        {
            return Channel.Participar(usuari, idSubhasta);
        }

        /// <summary>
        /// Returns the participants with their bids, including the one just placed.
        /// </summary>
        public List<Participant> Licitar(Participant participant, decimal preuLicitat)
        {
            return Channel.Licitar(participant, preuLicitat);
        }

        public List<Participant> GetLicitacions(int idSubhasta)
        {
            return Channel.GetLicitacions(idSubhasta);
        }
    }
}
