/*
 * Declares the byte-level driver contract: open a port by name or by vendor and product
 * identifiers, send a buffer, close.
 */
namespace HelloEvolutionDriver.Interfaces
{
    interface IEvolutionDriver
    {

        bool Open(string port);

        bool Open(string _vid, string _pid);

        bool Close();

        bool ExecuteCommand(byte[] buffer, int longBuffer, out byte[] output, bool needAnswer);

    }
}
