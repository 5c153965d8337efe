/*
 * Data contract for one bid: its amount, its time, the participant that made it and that
 * participant's user. It implements IComparable so a list of bids sorts by id, highest first.
 * DlSubhasta sets IdParticipant and Usuari but not the Participant reference.
 */
using System;
using System.Runtime.Serialization;

namespace SubhastesService.Entities
{
    [DataContract]
    public class Licitacio: IComparable<Licitacio>
    {
        private int _IdLicitacio;
        private int _IdParticipant;
        /// <summary>
        /// PreuLicitat is nullable, but GetLicitacions and Licitar always give it a value.
        /// </summary>
        private decimal? _PreuLicitat;
        private DateTime? _Data;
        private Participant _Participant;
        private Usuari _Usuari;
        /// <summary>
        /// PreuAcumulat has no DataMember attribute, so the data contract serializer leaves it out;
        /// nothing shown sets it.
        /// </summary>
        private decimal _PreuAcumulat;

        [DataMember]
        public int IdLicitacio
        {
            get { return _IdLicitacio; }
            set { _IdLicitacio = value; }
        }

        [DataMember]
        public int IdParticipant
        {
            get { return _IdParticipant; }
            set { _IdParticipant = value; }
        }

        [DataMember]
        public decimal? PreuLicitat
        {
            get { return _PreuLicitat; }
            set { _PreuLicitat = value; }
        }

        [DataMember]
        public DateTime? Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        [DataMember]
        public virtual Participant Participant
        {
            get { return _Participant; }
            set { _Participant = value; }
        }

        [DataMember]
        public Usuari Usuari
        {
            get { return _Usuari; }
            set { _Usuari = value; }
        }

        public decimal PreuAcumulat
        {
            get { return _PreuAcumulat; }
            set { _PreuAcumulat = value; }
        }

        /// <summary>
        /// Orders by IdLicitacio descending. For ids 3 and 7, bid 7 compares as smaller, so a sort
        /// puts it first.
        /// </summary>
        public int CompareTo(Licitacio other)
        {
            if (this.IdLicitacio < other.IdLicitacio) return 1;
            else if (this.IdLicitacio == other.IdLicitacio) return 0;
            else return -1;
        }
    }
}
