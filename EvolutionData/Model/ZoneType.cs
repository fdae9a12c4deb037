/*
 * Entity for a category of zones, with a byte number and description, and the zones in it.
 */
using System;
using System.Collections.Generic;

namespace EvolutionData.Model
{
    
    public partial class ZoneType
    {
        /// <summary>
        /// Empty set so zones can be added to a new type.
        /// </summary>
        public ZoneType()
        {
            this.Zone = new HashSet<Zone>();
        }

        public long idZoneType { get; set; }
        public byte zoneTypeId { get; set; }
        public string description { get; set; }
        public Nullable<System.DateTime> creationDate { get; set; }
        public Nullable<System.DateTime> modificationDate { get; set; }

        public virtual ICollection<Zone> Zone { get; set; }
    }

}
