/*
 * Entity for a cause-and-effect operation with day and night timers; its causes and effects are
 * child rows keyed by idOperation.
 */
using System.Collections.Generic;

namespace EvolutionData.Model
{
    public partial class Operation
    {
        /// <summary>
        /// Starts both child collections empty so a new operation can take causes and effects
        /// directly.
        /// </summary>
        public Operation()
        {
            this.OperationCausesCollection = new HashSet<OperationCausesCollection>();
            this.OperationEffects = new HashSet<OperationEffects>();
        }

        public long id { get; set; }
        /// <summary>
        /// Sequence number distinct from id: DeleteOperation renumbers the remaining operations 1,
        /// 2, 3… in ascending id order.
        /// </summary>
        public int operationId { get; set; }
        public byte operatorItem { get; set; }
        public int dayTimer { get; set; }
        public int nightTimer { get; set; }
        public byte flagEffects { get; set; }

        public virtual ICollection<OperationCausesCollection> OperationCausesCollection { get; set; }
        public virtual ICollection<OperationEffects> OperationEffects { get; set; }
    }
}
