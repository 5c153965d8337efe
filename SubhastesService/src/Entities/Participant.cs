/*
 * Data contract linking a user to an auction, holding that user's maximum bid and the bids placed.
 * DlSubhasta fills the ids, PreuMaxLicitacio, a partial Usuari and Licitacions. The Subhasta
 * navigation property is left unset there.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SubhastesService.Entities
{
    [DataContract]
    public class Participant
    {
        private int _IdParticipant;
        private int _IdSubhasta;
        private int _IdUsuari;
        /// <summary>
        /// Participar stores 0 here for each new participant.
        /// </summary>
        private decimal _PreuMaxLicitacio;
        private ICollection<Licitacio> _Licitacions;
        private Subhasta _Subhasta;
        private Usuari _Usuari;

        public Participant()
        {
            // Licitacions starts as an empty HashSet, so GetLicitacions and Licitar can add bids
            // without checking for null. Licitacio does not override Equals, so each bid object
            // counts as distinct.
            this.Licitacions = new HashSet<Licitacio>();
        }

        [DataMember]
        public int IdParticipant
        {
            get { return _IdParticipant; }
            set { _IdParticipant = value; }
        }

        [DataMember]
        public int IdSubhasta
        {
            get { return _IdSubhasta; }
            set { _IdSubhasta = value; }
        }

        [DataMember]
        public int IdUsuari
        {
            get { return _IdUsuari; }
            set { _IdUsuari = value; }
        }

        [DataMember]
        public decimal PreuMaxLicitacio
        {
            get { return _PreuMaxLicitacio; }
            set { _PreuMaxLicitacio = value; }
        }

        [DataMember]
        public virtual ICollection<Licitacio> Licitacions
        {
            get { return _Licitacions; }
            set { _Licitacions = value; }
        }

        [DataMember]
        public virtual Subhasta Subhasta
        {
            get { return _Subhasta; }
            set { _Subhasta = value; }
        }

        [DataMember]
        public virtual Usuari Usuari
        {
            get { return _Usuari; }
            set { _Usuari = value; }
        }
    }
}
