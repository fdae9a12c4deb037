/*
 * Entity for a loop on a network; its byte loopId and text label the loop, and Point holds the
 * points on it.
 */
using System;
using System.Collections.Generic;

namespace EvolutionData.Model
{

    public partial class Loop
    {
        /// <summary>
        /// An empty set lets points be added before the loop is saved.
        /// </summary>
        public Loop()
        {
            this.Point = new HashSet<Point>();
        }

        public long idLoop { get; set; }
        public byte loopId { get; set; }
        public string loopText { get; set; }
        public Nullable<bool> active { get; set; }
        public Nullable<System.DateTime> creationDate { get; set; }
        public Nullable<System.DateTime> modificationDate { get; set; }
        /// <summary>
        /// Not nullable, so every loop must belong to a network.
        /// </summary>
        public long idNetwork { get; set; }

        public virtual Network Network { get; set; }
        public virtual ICollection<Point> Point { get; set; }
    }

}
