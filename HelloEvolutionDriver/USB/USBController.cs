/*
 * Drives a device over a SerialPort. Each command is sent as a two-byte length header followed by
 * the data. A reply comes back in the same shape: a two-byte length, then that many bytes. Open,
 * by name or through a registry lookup of VID and PID, must run first, because every read and
 * write goes through the shared portHandler. Failures are not thrown to callers. Exceptions are
 * caught, turned into a false return, and their text is appended to messages.
 */
using HelloEvolutionDriver.Interfaces;
using HelloEvolutionDriver.Port;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;


namespace HelloEvolutionDriver.USB
{
    public class USBController : IEvolutionDriver
    {

        /// <summary>
        /// Null until Open creates it. Write and Read check it, and the header and data helpers use
        /// it directly.
        /// </summary>
        public SerialPort portHandler;
        /// <summary>
        /// Collects human-readable error text from every method. Nothing in this class ever clears
        /// it, so entries pile up across calls.
        /// </summary>
        public List<string> messages;

        public USBController()
        {
            portHandler = null;
            messages = new List<string>();
        }

        public bool Open(string port)
        {
            bool success = true;
            if (string.IsNullOrEmpty(port))
            {
                success = false;
                messages.Add("Port could not be empty");
            }
            else
            {
                try
                {
                    portHandler = new SerialPort(port);
                    if (portHandler != null)
                    {


                        // With these timeouts, a ReadByte or Write that stalls for five seconds
                        // throws, and the read and write helpers report it as false.
                        portHandler.ReadTimeout = 5000;
                        portHandler.WriteTimeout = 5000;
                        
                        portHandler.Open();
                    }
                }
                catch (Exception _e)
                {
                    success = false;
                    // Closes a port that opened before the failure. portHandler still refers to
                    // the failed SerialPort afterwards.
                    if (portHandler != null && portHandler.IsOpen)
                    {
                        Close();
                    }
                    messages.Add(string.Format("There is an unexpected error try to open por {0}.Error:{1}", port, _e.Message));
                }
            }
            return success;
        }
        
        public bool Open(string _vid, string _pid)
        {
            bool success = false;
            // Resolves the port through the registry. When several devices match, the first one
            // listed is used.
            string serialPortRegistered = new PortRecognition().GetPort(_vid, _pid);
            if (!string.IsNullOrEmpty(serialPortRegistered))
            {
                success = Open(serialPortRegistered);
            }
            else
            {
                messages.Add(string.Format("Could not find device with vid {0} and pid {1}", _vid, _pid));
            }
            return success;
        }

        /// <summary>
        /// Returns false when no port was ever opened or it is already closed.
        /// </summary>
        public bool Close()
        {
            bool success = false;
            if (portHandler != null && portHandler.IsOpen)
            {
                portHandler.Close();
                success = true;
            }
            return success;

        }

        /// <summary>
        /// Size of the length prefix that goes before every outgoing command and every reply.
        /// </summary>
        private static int HEADER_LENGTH = 2;
        private bool Write(byte[] _buffer, int longBuffer)
        {
            bool success = true;
            if (portHandler != null)
            {
                // Only the two lowest bytes of longBuffer are sent, in the machine's byte order.
                // For example, 300 (0x012C) goes out as 0x2C, 0x01 on a little-endian machine, and
                // any value above 65535 loses its upper bytes.
                byte[] longBufferArray = new byte[2];
                longBufferArray[0] = BitConverter.GetBytes(longBuffer)[0];
                longBufferArray[1] = BitConverter.GetBytes(longBuffer)[1];
                success = WriteHeader(longBufferArray);
                if (success)
                {
                    // Data is sent only after the header is written. If the data write then fails,
                    // the header has already gone out.
                    success &= WriteData(_buffer, longBuffer);
                }
            }
            else
            {
                success = false;
                messages.Add("Cannot write. Port is not assigned.");
            }
            return success;
        }

        private bool WriteData(byte[] _data, int longBuffer)
        {
            bool success = true;
            if (_data != null)
            {
                try
                {
                    // Sends exactly longBuffer bytes from the start of _data. A count larger than
                    // the array throws, which is caught here and reported as false.
                    portHandler.Write(_data, 0, longBuffer);
                }
                catch (Exception _e)
                {
                    success = false;
                    messages.Add(string.Format("There were a problem sending data. Error:{0}", _e.Message));
                }
            }
            else
            {
                success = false;
                messages.Add("Data cannot be null");
            }

            return success;
        }

        private bool WriteHeader(byte[] _header)
        {
            bool success = true;
            // Write always builds a two-byte array, so this check only rejects callers that pass
            // something else.
            if (_header != null && _header.Length == HEADER_LENGTH)
            {
                try
                {
                    portHandler.Write(_header, 0, HEADER_LENGTH);
                }
                catch (Exception _e)
                {
                    success = false;
                    messages.Add(string.Format("There were a problem sending header. Error:{0}", _e.Message));
                }
            }
            else
            {
                success = false;
                messages.Add("Header cannot be null or with a size greater than 2 bytes");
            }
            return success;
        }


        private bool Read(out byte[] _buffer)
        {
            bool success = true;
            byte[] _response = new byte[0];
            if (portHandler != null)
            {

                // This 270-byte array is what the caller receives when the header or data read
                // fails. On success the exact-length data array replaces it.
                _response = new byte[270];
                byte[] _longHeader;
                success = ReadHeader(out _longHeader);
                if (success)
                {
                    byte[] _longBuffer;
                    // Decodes the header as a 16-bit length in the machine's byte order. For
                    // example, bytes 0x0A, 0x00 mean 10 data bytes follow.
                    int _longBufferToRead = BitConverter.ToInt16(_longHeader, 0);
                    success = ReadData(out _longBuffer, _longBufferToRead);
                    if (success)
                    {

                        _response = _longBuffer;

                    }
                }

            }
            else
            {
                messages.Add("Cannot write. Port is not assigned.");
            }
            _buffer = _response;
            return success;
        }

        private bool ReadHeader(out byte[] header)
        {
            bool success = true;
            header = new byte[2];
            try
            {
                // Each ReadByte blocks for up to ReadTimeout. A missing byte ends the loop with an
                // exception, which is reported as false.
                for (int i = 0; i < HEADER_LENGTH; i++)
                {
                    header[i] = (byte)portHandler.ReadByte();
                }
            }
            catch (Exception _e)
            {
                success = false;
                messages.Add(string.Format("There were a problem reading header. Error:{0}", _e.Message));
            }



            return success;


        }

        private bool ReadData(out byte[] _data, int longBuffer)
        {
            bool success = true;

            _data = new byte[longBuffer];
            try
            {
                // Reads byte by byte until the exact length announced by the header has arrived.
                for (int i = 0; i < longBuffer; i++)
                {
                    _data[i] = (byte)portHandler.ReadByte();
                }
            }
            catch (Exception _e)
            {
                success = false;
                messages.Add(string.Format("There were a problem reading data. Error:{0}", _e.Message));
            }

            return success;

        }

        /// <summary>
        /// With needAnswer, writes the command and then reads one length-prefixed reply into
        /// output. Without it, writes the command and blocks the calling thread for five seconds,
        /// leaving output as an empty array.
        /// </summary>
        public bool ExecuteCommand(byte[] buffer, int longBuffer, out byte[] output, bool needAnswer)
        {
            bool success = false;
            output = new byte[0];
            if (needAnswer)
            {

                success = Write(buffer, longBuffer);
                if (success)
                {

                    // Runs only after a successful write. If the write failed, output stays the
                    // empty array set above.
                    success &= Read(out output);
                }
            }
            else
            {
                success = Write(buffer, longBuffer);
                System.Threading.Thread.Sleep(5000);
            }
            return success;
        }
    }
}
