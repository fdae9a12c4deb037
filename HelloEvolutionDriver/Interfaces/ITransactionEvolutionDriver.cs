/*
 * Declares the frame-level driver contract, where a command goes out as an EvolutionTrama rather
 * than raw bytes.
 */
using EvolutionProtocolDomain;

namespace HelloEvolutionDriver.Interfaces
{
    interface ITransactionEvolutionDriver
    {
        bool Open(string _port);

        bool Open(string _vid, string _pid);

        bool Close();

        bool ExecuteCommand(EvolutionTrama _frame, bool needAnswer);
    }
}
