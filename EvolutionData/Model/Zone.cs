/*
 * Entity for a numbered zone, optionally typed and tied to a network, holding its inputs, outputs
 * and points.
 */
using System;
using System.Collections.Generic;

namespace EvolutionData.Model
{
    
    public partial class Zone
    {
        /// <summary>
        /// All three child sets start empty so a new zone can be filled directly.
        /// </summary>
        public Zone()
        {
            this.Input = new HashSet<Input>();
            this.Output = new HashSet<Output>();
            this.Point = new HashSet<Point>();
        }

        public long idZone { get; set; }
        public byte zoneId { get; set; }
        public string zoneText { get; set; }
        public Nullable<System.DateTime> creationDate { get; set; }
        public Nullable<System.DateTime> modificationDate { get; set; }
        /// <summary>
        /// Nullable, so a zone may have no ZoneType.
        /// </summary>
        public Nullable<long> idZoneType { get; set; }
        /// <summary>
        /// Nullable, so a zone may have no network.
        /// </summary>
        public Nullable<long> idNetwork { get; set; }

        public virtual ICollection<Input> Input { get; set; }
        public virtual Network Network { get; set; }
        public virtual ICollection<Output> Output { get; set; }
        public virtual ICollection<Point> Point { get; set; }
        public virtual ZoneType ZoneType { get; set; }
    }

}
