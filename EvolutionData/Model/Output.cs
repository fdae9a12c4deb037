/*
 * Entity for a numbered output with a description, tied to a zone and optionally to a network.
 */
using System;

namespace EvolutionData.Model
{
    public partial class Output
    {
        public long idOutput { get; set; }
        public byte outputId { get; set; }
        public string description { get; set; }
        public Nullable<bool> active { get; set; }
        public Nullable<System.DateTime> creationDate { get; set; }
        /// <summary>
        /// UpdateOutput and UpdateAll set this to DateTime.Now before SaveChanges.
        /// </summary>
        public Nullable<System.DateTime> modificationDate { get; set; }
        public Nullable<long> idNetwork { get; set; }
        /// <summary>
        /// GetOutputZone joins on this key to return the zone's zoneId, or 0 when no output
        /// matches.
        /// </summary>
        public long idZone { get; set; }

        public virtual Network Network { get; set; }
        public virtual Zone Zone { get; set; }
    }

}
