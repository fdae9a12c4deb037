// Stand-in for the Evolution panel, which is a device and not on this machine. It serves the
// panel's USB serial link on a pseudo-terminal and registers that port where PortRecognition looks
// for the panel (VID FFFF, PID 0005) in the registry stand-in (stubs/Registry). Every command comes
// as a 2-byte little-endian length and the frame; the reply goes back the same way: a 10-byte
// header echoing the query, then the records. Writes are kept in memory and reads answered from it.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace PanelSimulator
{
    public class Simulator : IDisposable
    {
        public const string Greeting = "Evolution panel simulator";

        private const string DeviceKey = "SYSTEM/CurrentControlSet/Enum/USB/VID_FFFF&PID_0005/SIMULATOR";

        /// <summary>
        /// A table of fixed-size records that one query reads and writes: where the first record and
        /// the count sit in the request, and how many bytes of request come before the records.
        /// </summary>
        private class Table
        {
            public int RecordSize;
            public byte[][] Records;
            public Func<byte[], int> Start;
            public Func<byte[], int> Count;
            public int Header;
        }

        private readonly Table[] _tables = new Table[0x20];
        private readonly int _master;
        private readonly int _slave;
        private volatile bool _running = true;
        private readonly Thread _worker;

        public string PortName { get; private set; }

        private static Table NewTable(int records, int size, int header, Func<byte[], int> start, Func<byte[], int> count)
        {
            var table = new Table { RecordSize = size, Records = new byte[records][], Header = header, Start = start, Count = count };
            Clear(table);
            return table;
        }

        private static void Clear(Table table)
        {
            for (int i = 0; i < table.Records.Length; i++)
            {
                table.Records[i] = new byte[table.RecordSize];
            }
        }

        public Simulator()
        {
            Func<byte[], int> first = d => d[0], second = d => d[1], third = d => d[2], word = d => BitConverter.ToUInt16(d, 0);
            _tables[0x02] = NewTable(4, 48, 0, d => 0, d => 4);                 // panel strings
            _tables[0x05] = NewTable(4, 48, 2, first, second);                 // local device strings
            _tables[0x06] = NewTable(4, 1, 2, first, second);                  // local device zones (0-based)
            _tables[0x07] = NewTable(4, 1, 2, first, second);                  // local device modes
            _tables[0x0C] = NewTable(254, 48, 2, first, second);               // zone strings
            _tables[0x0D] = NewTable(254, 1, 3, first, second);                // zone modes
            _tables[0x15] = NewTable(254, 8, 4, second, third);                // device table
            _tables[0x18] = NewTable(256, 48, 5, d => BitConverter.ToUInt16(d, 3), third); // device strings (1-based)
            _tables[0x1D] = NewTable(0x3FC, 8, 4, word, third);                // causes
            _tables[0x1E] = NewTable(0x3FC, 16, 4, word, third);               // effects

            byte[] termios = new byte[256];
            if (Native.openpty(out _master, out _slave, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero) != 0)
            {
                throw new IOException("openpty failed");
            }
            Native.tcgetattr(_slave, termios);
            Native.cfmakeraw(termios);
            Native.tcsetattr(_slave, 0, termios);
            PortName = Marshal.PtrToStringAnsi(Native.ptsname(_master));

            string key = Path.Combine(Microsoft.Win32.Registry.Root, "HKEY_LOCAL_MACHINE", DeviceKey, "Device Parameters");
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "PortName"), PortName);

            _worker = new Thread(Serve) { IsBackground = true, Name = "PanelSimulator" };
            _worker.Start();
        }

        /// <summary>
        /// A stored text record (panel, zone, local device or device strings), up to its first NUL.
        /// </summary>
        public string Text(byte query, int index)
        {
            return Encoding.UTF8.GetString(Record(query, index)).Split('\0')[0];
        }

        public byte[] Record(byte query, int index)
        {
            lock (_tables)
            {
                return (byte[])_tables[query].Records[index].Clone();
            }
        }

        public byte[] Reply(byte[] frame)
        {
            byte query = frame[8];
            bool set = frame[9] == 1;
            byte[] data = new byte[frame.Length - 10];
            Array.Copy(frame, 10, data, 0, data.Length);
            byte[] records = new byte[0];

            lock (_tables)
            {
                Table table = query < _tables.Length ? _tables[query] : null;
                if (query == 0x01)
                {
                    records = Encoding.UTF8.GetBytes(Greeting);
                }
                else if (query == 0x19 || query == 0x1B)
                {
                    // Loop poll mode and reset: acknowledged, nothing is kept.
                }
                else if (query == 0x1C)
                {
                    Clear(_tables[0x1D]);
                    Clear(_tables[0x1E]);
                }
                else if (table != null)
                {
                    int start = table.Start(data), count = table.Count(data);
                    records = set ? records : new byte[count * table.RecordSize];
                    for (int i = 0; i < count; i++)
                    {
                        if (!set)
                        {
                            table.Records[start + i].CopyTo(records, i * table.RecordSize);
                        }
                        else if (table.Header + (i + 1) * table.RecordSize <= data.Length)
                        {
                            Array.Copy(data, table.Header + i * table.RecordSize, table.Records[start + i], 0, table.RecordSize);
                        }
                    }
                }
                else
                {
                    query = 0x00; // QRY_ERROR: unknown query
                }
            }

            byte[] reply = new byte[10 + records.Length];
            reply[0] = frame[1];
            reply[1] = frame[0];
            reply[2] = frame[3];
            reply[3] = frame[2];
            BitConverter.GetBytes((ushort)(records.Length + 2)).CopyTo(reply, 4);
            reply[8] = query;
            reply[9] = frame[9];
            records.CopyTo(reply, 10);
            return reply;
        }

        private void Serve()
        {
            while (_running)
            {
                byte[] length = ReadExactly(2);
                byte[] frame = length == null ? null : ReadExactly(BitConverter.ToUInt16(length, 0));
                if (frame == null)
                {
                    continue;
                }
                byte[] reply = Reply(frame);
                byte[] message = new byte[2 + reply.Length];
                BitConverter.GetBytes((ushort)reply.Length).CopyTo(message, 0);
                reply.CopyTo(message, 2);
                Native.write(_master, message, (IntPtr)message.Length);
            }
        }

        /// <summary>
        /// Null when the simulator stops before the bytes arrive.
        /// </summary>
        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            var poll = new Native.PollFd { fd = _master, events = 1 };
            while (read < count)
            {
                if (!_running)
                {
                    return null;
                }
                if (Native.poll(ref poll, 1, 100) <= 0 || (poll.revents & 1) == 0)
                {
                    continue;
                }
                byte[] chunk = new byte[count - read];
                long n = (long)Native.read(_master, chunk, (IntPtr)chunk.Length);
                if (n > 0)
                {
                    Array.Copy(chunk, 0, buffer, read, n);
                    read += (int)n;
                }
            }
            return buffer;
        }

        /// <summary>
        /// Unregisters the port (the panel is unplugged) and closes the pseudo-terminal.
        /// </summary>
        public void Dispose()
        {
            _running = false;
            _worker.Join();
            Directory.Delete(Path.Combine(Microsoft.Win32.Registry.Root, "HKEY_LOCAL_MACHINE", DeviceKey), true);
            Native.close(_slave);
            Native.close(_master);
        }

        private static class Native
        {
            [StructLayout(LayoutKind.Sequential)]
            public struct PollFd
            {
                public int fd;
                public short events;
                public short revents;
            }

            [DllImport("libc.so.6", SetLastError = true)]
            public static extern int openpty(out int master, out int slave, IntPtr name, IntPtr termp, IntPtr winp);

            [DllImport("libc.so.6")]
            public static extern IntPtr ptsname(int fd);

            [DllImport("libc.so.6")]
            public static extern int tcgetattr(int fd, byte[] termios);

            [DllImport("libc.so.6")]
            public static extern void cfmakeraw(byte[] termios);

            [DllImport("libc.so.6")]
            public static extern int tcsetattr(int fd, int action, byte[] termios);

            [DllImport("libc.so.6")]
            public static extern int poll(ref PollFd fds, uint count, int timeout);

            [DllImport("libc.so.6")]
            public static extern IntPtr read(int fd, byte[] buffer, IntPtr count);

            [DllImport("libc.so.6")]
            public static extern IntPtr write(int fd, byte[] buffer, IntPtr count);

            [DllImport("libc.so.6")]
            public static extern int close(int fd);
        }
    }
}
