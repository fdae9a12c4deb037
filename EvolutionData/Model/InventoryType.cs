/*
 * Entity for a kind of inventory item, holding object name and parent text plus the Inventory rows
 * that point to it.
 */
using System;
using System.Collections.Generic;

namespace EvolutionData.Model
{
    public partial class InventoryType
    {
        /// <summary>
        /// Starts the collection empty so children can be added to a new instance without a null
        /// check.
        /// </summary>
        public InventoryType()
        {
            this.Inventory = new HashSet<Inventory>();
        }

        /// <summary>
        /// Byte key, so at most 256 distinct types.
        /// </summary>
        public byte idInventoryType { get; set; }
        public string description { get; set; }
        public string objectName { get; set; }
        public string parent { get; set; }
        public Nullable<System.DateTime> modificationDate { get; set; }
        public Nullable<bool> Active { get; set; }
        public System.DateTime creationDate { get; set; }

        public virtual ICollection<Inventory> Inventory { get; set; }
    }
}
