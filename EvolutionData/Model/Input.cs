/*
 * Entity for a numbered input with a description, tied to a zone through idZone and, optionally,
 * to a network through idNetwork.
 */
using System;

namespace EvolutionData.Model
{
    public partial class Input
    {
        public long idInput { get; set; }
        public byte inputId { get; set; }
        public string description { get; set; }
        public Nullable<bool> active { get; set; }
        public Nullable<System.DateTime> creationDate { get; set; }
        public Nullable<System.DateTime> modificationDate { get; set; }
        /// <summary>
        /// Nullable, so an input can exist without a network, unlike idZone.
        /// </summary>
        public Nullable<long> idNetwork { get; set; }
        public long idZone { get; set; }

        public virtual Zone Zone { get; set; }
        public virtual Network Network { get; set; }
    }

}
