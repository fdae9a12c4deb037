/*
 * Entity for an inventory entry that counts objects of one InventoryType, linked by the byte
 * inventoryTypeId.
 */
using System;

namespace EvolutionData.Model
{
    public partial class Inventory
    {
        public long idInventory { get; set; }
        public string description { get; set; }
        public long numberOfObjects { get; set; }
        public byte inventoryTypeId { get; set; }
        public Nullable<bool> active { get; set; }
        /// <summary>
        /// Not nullable, so an unset creationDate holds DateTime's default value rather than null.
        /// </summary>
        public System.DateTime creationDate { get; set; }
        public Nullable<System.DateTime> modificatoinDate { get; set; }

        public virtual InventoryType InventoryType { get; set; }
    }
}
