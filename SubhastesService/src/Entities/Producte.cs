/*
 * Data contract for a product: its name, its description, an optional image with its MIME type,
 * the airport it belongs to and the auctions that offer it. DlSubhasta builds it from joined
 * auction rows.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SubhastesService.Entities
{
    [DataContract]
    public partial class Producte
    {
        private int _IdProducte;
        private int _IdAeroport;
        private string _Nom;
        private string _Descripcio;
        /// <summary>
        /// Imatge stays null when the database column is null, and ImatgeMimeType is then left
        /// unset too.
        /// </summary>
        private byte[] _Imatge;
        private string _ImatgeMimeType;
        private Aeroport _Aeroport;
        private ICollection<Subhasta> _Subhastas;

        public Producte()
        {
            // Subhastas starts as an empty HashSet, and the queries shown never fill it.
            this.Subhastas = new HashSet<Subhasta>();
        }

        [DataMember]
        public int IdProducte
        {
            get { return _IdProducte; }
            set { _IdProducte = value; }
        }

        /// <summary>
        /// The queries shown do not fill IdAeroport; the airport comes through the Aeroport
        /// property instead.
        /// </summary>
        [DataMember]
        public int IdAeroport
        {
            get { return _IdAeroport; }
            set { _IdAeroport = value; }
        }

        [DataMember]
        public string Nom
        {
            get { return _Nom; }
            set { _Nom = value; }
        }

        [DataMember]
        public string Descripcio
        {
            get { return _Descripcio; }
            set { _Descripcio = value; }
        }

        [DataMember]
        public byte[] Imatge
        {
            get { return _Imatge; }
            set { _Imatge = value; }
        }

        [DataMember]
        public string ImatgeMimeType 
        {
            get { return _ImatgeMimeType; } 
            set { _ImatgeMimeType = value; } 
        }

        [DataMember]
        public virtual Aeroport Aeroport
        {
            get { return _Aeroport; }
            set { _Aeroport = value; }
        }

        [DataMember]
        public virtual ICollection<Subhasta> Subhastas
        {
            get { return _Subhastas; }
            set { _Subhastas = value; }
        }
    }
}
