/*
 * Adapts USBController to frame objects. Each call hands the frame's bytes and length to the
 * controller, stores the raw reply back on the frame, and judges success from the reply's
 * contents.
 */
using EvolutionProtocolDomain;
using HelloEvolutionDriver.Interfaces;
using HelloEvolutionDriver.USB;

namespace HelloEvolutionDriver.Transaction
{
    public class TransactionEvolutionDriver : ITransactionEvolutionDriver
    {

        /// <summary>
        /// Created in the constructor and used for every call, so Open must succeed on it before
        /// ExecuteCommand.
        /// </summary>
        public USBController controller { get; set; }

        public TransactionEvolutionDriver()
        {
            controller = new USBController();
        }
        public bool Open(string _port)
        {
            return controller.Open(_port);
        }

        public bool Open(string _vid, string _pid)
        {
          return controller.Open(_vid, _pid);
        }

        public bool Close()
        {
            return controller.Close();
        }


        /// <summary>
        /// The controller's own return value is ignored. Success rests only on the reply. For
        /// example, a 10-byte reply whose byte at index 8 equals _frame.Query returns true.
        /// </summary>
        public bool ExecuteCommand(EvolutionTrama _frame, bool needAnswer)
        {
            bool success = false;
            controller.ExecuteCommand(_frame.GetFrame(), _frame.GetLength(), out _frame.Response, needAnswer);
            // Replies of eight bytes or fewer are always treated as failures.
            if (_frame.Response != null && _frame.Response.Length > 8)
            {
                success = _frame.Query == _frame.Response[8];
            }

            return success;
        }
    }
}
