/*
 * Serializable user record holding contact fields, a password string and the user's Participant
 * entries, with every property exposed through data contract serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace SubhastesService.Entities{
    [DataContract]
    public class Usuari{
        /// <summary>
        /// Starts Participants as an empty set, so a new user can have entries added without a null
        /// check.
        /// </summary>
        public Usuari() {
            this.Participants = new HashSet<Participant>();
        }
        [DataMember]
        public int IdUsuari { get; set; }
        [DataMember]
        public string Nom { get; set; }
        [DataMember]
        public string Correu { get; set; }
        [DataMember]
        public string Direccio { get; set; }
        [DataMember]
        public string Poblacio { get; set; }
        [DataMember]
        public string CP { get; set; }
        [DataMember]
        public string Password { get; set; }
        /// <summary>
        /// A caller can replace this set through the setter, including with null.
        /// </summary>
        [DataMember]
        public virtual ICollection<Participant> Participants { get; set; }
        }
}
