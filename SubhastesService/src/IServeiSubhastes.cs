/*
 * WCF contract for the auction service: login and sign-up, reading auctions, joining one, bidding
 * and listing bids.
 */
using SubhastesService;
using SubhastesService.Entities;
using System.Collections.Generic;
using System.ServiceModel;

namespace SubhastesService
{
    [ServiceContract]
    public interface IServeiSubhastes
    {
        // Autenticacio --------------------------------------------------------------

        [OperationContract]
        ResultPeticioAutenticar Autenticar(string correu, string password);


        // Subhastes ------------------------------------------------------
        [OperationContract]
        List<Subhasta> GetSubhastes();

        [OperationContract]
        Subhasta GetSubhasta(int idSubhasta);

        /// <summary>
        /// Sign-up returns the same result type as login.
        /// </summary>
        [OperationContract]
        ResultPeticioAutenticar RegistrarUsuari(Usuari usuari);

        [OperationContract]
        ResultPeticioParticipar Participar(Usuari usuari, int idSubhasta);

        /// <summary>
        /// Bidding returns a participant list, like GetLicitacions does.
        /// </summary>
        [OperationContract]
        List<Participant> Licitar(Participant participant, decimal preuLicitat);

        [OperationContract]
        List<Participant> GetLicitacions(int idSubhasta);
   
    }
}
