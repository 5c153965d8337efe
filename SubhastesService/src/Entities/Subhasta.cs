/*
 * Data contract for one auction, its product and its participants. The stored fields are nullable,
 * and read-only helpers turn them into a price, a state, and display strings for the time elapsed
 * or left.
 */
using SubhastesService;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SubhastesService.Entities
{
    [DataContract]
    public class Subhasta
    {
        /// <summary>
        /// Participants starts as an empty set, so callers can add to it without a null check.
        /// </summary>
        public Subhasta()
        {
            this.Participants = new HashSet<Participant>();
        }

        [DataMember]
        public int IdSubhasta { get; set; }
        [DataMember]
        public int IdProducte { get; set; }
        [DataMember]
        public Nullable<System.DateTime> DataInici { get; set; }
        [DataMember]
        public Nullable<System.DateTime> DataFi { get; set; }
        [DataMember]
        public Nullable<decimal> PreuSortida { get; set; }
        [DataMember]
        public Nullable<decimal> PreuActual { get; set; }
        [DataMember]
        public Nullable<int> MaxParticipants { get; set; }
        [DataMember]
        public Nullable<short> Estat { get; set; }

        [DataMember]
        public virtual ICollection<Participant> Participants { get; set; }
        [DataMember]
        public virtual Producte Producte { get; set; }


        /// <summary>
        /// Obtenir el preu actual
        /// </summary>
        public decimal GetPreuActual
        {
            // A missing current price reads as 0.
            get { return this.PreuActual.HasValue ? this.PreuActual.Value : 0; }
        }


        /// <summary>
        /// Obtenir l'estat de la subhasta desde el camp Int Estat
        /// </summary>
        public enumEstatSubhasta GetEstat
        {
            get
            {
                // The stored short is parsed by its number, so 1 gives Iniciada, and a missing
                // value counts as Esperant. This property and the other computed ones have no
                // DataMember, so they are left out of serialization.
                return this.Estat.HasValue ? (enumEstatSubhasta)Enum.Parse(typeof(enumEstatSubhasta), this.Estat.Value.ToString()) : enumEstatSubhasta.Esperant;
            }
        }


        public string TempsInici
        {
            get
            {
                if (!this.DataInici.HasValue) return "-";

                DateTime now = DateTime.Now;
                TimeSpan interval = now.Subtract(this.DataInici.Value);

                // Shows days since the start, then hours, minutes and seconds: 1 day 2 h 3 min 4 s
                // gives "01 d 02:03:04".
                return interval.ToString(@"dd") + " d " + interval.ToString(@"hh\:mm\:ss");

            }
        }
        public string TempsFi
        {
            get
            {
                // Time left until the end is shown only while the auction is running; otherwise
                // the result is "-".
                if (this.DataFi.HasValue && this.Estat.HasValue && this.Estat == (int)enumEstatSubhasta.Iniciada)
                {
                    TimeSpan interval = this.DataFi.Value.Subtract(DateTime.Now);

                    return interval.ToString(@"dd") + " d " + interval.ToString(@"hh\:mm\:ss");
                }
                return "-";
            }
        }
    }
}
