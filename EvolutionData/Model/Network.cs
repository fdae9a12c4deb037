/*
 * Root entity for a panel network, carrying installation and contact details and holding the
 * inputs, loops, outputs and zones attached to it.
 */
using System;
using System.Collections.Generic;

namespace EvolutionData.Model
{
    
    public partial class Network
    {
        /// <summary>
        /// Every child collection starts as an empty HashSet, so a new network can be filled
        /// without null checks.
        /// </summary>
        public Network()
        {
            this.Input = new HashSet<Input>();
            this.Loop = new HashSet<Loop>();
            this.Output = new HashSet<Output>();
            this.Zone = new HashSet<Zone>();
        }

        public long idNetwork { get; set; }
        /// <summary>
        /// Byte, so panel numbers range from 0 to 255.
        /// </summary>
        public byte panelId { get; set; }
        public string panelText { get; set; }
        public string installation { get; set; }
        public string owner { get; set; }
        public string contactPhone { get; set; }
        public Nullable<System.DateTime> creationDate { get; set; }
        public Nullable<System.DateTime> modificationDate { get; set; }

        public virtual ICollection<Input> Input { get; set; }
        public virtual ICollection<Loop> Loop { get; set; }
        public virtual ICollection<Output> Output { get; set; }
        public virtual ICollection<Zone> Zone { get; set; }
    }

}
