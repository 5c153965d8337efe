/*
 * Data contract for an airport, holding its id, its name and the products linked to it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SubhastesService.Entities
{
    [DataContract]
    public class Aeroport
    {
        private int _IdAeroport;
        private string _Nom;
        private ICollection<Producte> _Productes;

        public Aeroport()
        {
            // Productes starts as an empty HashSet, so a new instance never has it null.
            this.Productes = new HashSet<Producte>();
        }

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

        /// <summary>
        /// The queries shown fill only IdAeroport and Nom, so Productes stays empty.
        /// </summary>
        [DataMember]
        public virtual ICollection<Producte> Productes
        {
            get { return _Productes; }
            set { _Productes = value; }
        }
    }
}
