/*
 * Builds the 10-byte frame header and appends a command's payload to it. The constructor sets
 * nodes, ports, query and flag. Commands then assign Data and later read Response, parsing its
 * records from offset 10, past this header.
 */
using System;
using System.Text;

namespace EvolutionProtocolDomain
{
    public class EvolutionTrama
    {
        public static int MAX_DATAFRAME_LENGTH = 262;
        public byte node_src { get; set; }
        public byte node_dst { get; set; }
        public byte port_src { get; set; }
        public byte port_dst { get; set; }
        public int size { get; set; }
        public int checksum { get; set; }
        public byte Query { get; set; }
        public bool Set { get; set; }
        public byte[] Data { get; set; }
        public Byte[] Response;


        public EvolutionTrama() { }

        public EvolutionTrama(byte node, bool _set, byte _queryType)
        {
            InitHeader(node);
            Query = _queryType;
            Set = _set;
            size = 10;
        }


        /// <summary>
        /// Layout: byte 0 source node, 1 destination node, 2 source port, 3 destination port, 4-5
        /// length, 6-7 checksum, 8 query code, 9 set flag (1 or 0), then Data.
        /// </summary>
        public byte[] GetFrame()
        {
            int dataLength = 0;

            if (Data != null)
            {
                dataLength = Data.Length;
            }

            size = size + dataLength;
            byte[] DataFrame = new byte[GetLength()];

            DataFrame[0] = this.node_src;
            DataFrame[1] = this.node_dst;
            DataFrame[2] = this.port_src;
            DataFrame[3] = this.port_dst;

            // The length field counts the data plus 2, so a 4-byte payload stores 6 here while the
            // whole frame is 14 bytes.
            byte[] bLength = BitConverter.GetBytes(dataLength + 2);

            DataFrame[4] = bLength[0];
            DataFrame[5] = bLength[1];

            // Only the low two bytes of the int checksum are written.
            byte[] bCheck = BitConverter.GetBytes(this.checksum);

            DataFrame[6] = bCheck[0];
            DataFrame[7] = bCheck[1];
            DataFrame[8] = this.Query;
            DataFrame[9] = this.Set ? (byte)0x01 : (byte)0x00;

            if (Data != null)
            {
                Array.Copy(Data, 0, DataFrame, 10, dataLength);
            }


            return DataFrame;
        }

        public int GetLength()
        {
            int dataLength = 0;

            if (Data != null)
            {
                dataLength = Data.Length;
            }

            return 10 + dataLength;
        }

        private void InitHeader(byte node)
        {
            // The source node is 255, and the frame goes from the USB port code to the SRV port
            // code of HeaderDestination.
            this.node_src = 255;
            this.node_dst = node;
            this.port_src = HeaderDestination.USB_PORT;
            this.port_dst = HeaderDestination.SRV_PORT;
        }
    }
}
