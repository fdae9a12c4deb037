/*
 * Entity for an operating mode, with its byte number and description, and the points that use it.
 */
using System;
using System.Collections.Generic;

namespace EvolutionData.Model
{
    
    public partial class OperationMode
    {
        /// <summary>
        /// Empty set so points can be attached to a new mode.
        /// </summary>
        public OperationMode()
        {
            this.Point = new HashSet<Point>();
        }

        public long idOperationMode { get; set; }
        /// <summary>
        /// Byte number kept apart from the long key idOperationMode.
        /// </summary>
        public byte operationModeId { get; set; }
        public string description { get; set; }
        public Nullable<System.DateTime> creationDate { get; set; }
        public Nullable<System.DateTime> modificationDate { get; set; }

        public virtual ICollection<Point> Point { get; set; }
    }

}
