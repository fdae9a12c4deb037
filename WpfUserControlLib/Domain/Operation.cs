using System.Collections.Generic;

namespace WpfUserControlLib.Domain
{
    /// <summary>
    /// A cause-and-effect operation: Id is the database key (0 until stored), OperationId its number
    /// in the list.
    /// </summary>
    public class Operation
    {
        public int Id { get; set; }

        public int OperationId { get; set; }

        public List<Cause> Causes { get; set; }

        public Effect EffectItem { get; set; }

        public Operator OperatorItem { get; set; }

        public Operation()
        {
            Causes = new List<Cause>();
            OperatorItem = new Operator();
        }
    }
}
