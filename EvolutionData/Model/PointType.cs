/*
 * Entity for a kind of point, with its byte number, description and input/output type, plus its
 * points and option links.
 */
using System;
using System.Collections.Generic;

namespace EvolutionData.Model
{
    public partial class PointType
    {
        /// <summary>
        /// Starts points and options as empty sets for a new type.
        /// </summary>
        public PointType()
        {
            this.Point = new HashSet<Point>();
            this.PointTypeOption = new HashSet<PointTypeOption>();
        }

        public long idPointType { get; set; }
        public byte pointTypeId { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Byte, matching InventoryType's key type, though no navigation property is declared here.
        /// </summary>
        public byte idInventoryType { get; set; }
        public byte inputoutputType { get; set; }
        public Nullable<System.DateTime> creationDate { get; set; }
        public Nullable<System.DateTime> modificationDate { get; set; }

        public virtual ICollection<Point> Point { get; set; }
        public virtual ICollection<PointTypeOption> PointTypeOption { get; set; }
    }
}
