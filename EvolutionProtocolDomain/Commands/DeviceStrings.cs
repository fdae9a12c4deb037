/*
 * Sends and reads fixed-width text descriptions for a run of devices on a loop. GetData writes a
 * 5-byte header: a constant 0x01, the loop, the count and the two bytes of the first device id.
 * When Set, it adds one 48-byte UTF-8 slot per description. GetFrame stores the payload in the
 * shared Frame. GetResponseData cuts the reply after its 10-byte header into DeviceCount slots and
 * trims each at its first zero byte.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace EvolutionProtocolDomain.Commands
{
    public class DeviceStrings : CommandData
    {
        public byte LoopId { get; set; }

        public short DeviceId { get; set; }

        public byte DeviceCount { get; set; }

        public List<String> DescriptionsList { get; set; }

        public DeviceStrings() { }

        public DeviceStrings(byte _node, bool _set, byte _loopId, short _deviceId, byte _deviceCount)
            : base(_node, _set, QueryType.QRY_DEVICE_STRING)
        {
            LoopId = _loopId;
            DeviceId = _deviceId;
            DeviceCount = _deviceCount;
            DescriptionsList = new List<string>();
        }

        /// <summary>
        /// Keeps the given list as it is; the list order decides which slot each text lands in.
        /// </summary>
        public DeviceStrings(byte _node, bool _set, byte _loopId, short _deviceId, byte _deviceCount, List<string> descriptions)
            : base(_node, _set, QueryType.QRY_DEVICE_STRING)
        {
            LoopId = _loopId;
            DeviceId = _deviceId;
            DeviceCount = _deviceCount;
            DescriptionsList = descriptions;
        }

        public override byte GetQueryType()
        {
            return QueryType.QRY_DEVICE_STRING;
        }

        public override bool GetSet()
        {
            return Set;
        }

        public override byte[] GetData()
        {
            byte[] d = new byte[0];

            // At most MAX_DESCRIPTIONS (5) texts fit; a larger count gives an empty payload.
            if (DeviceCount <= CommandConfiguration.MAX_DESCRIPTIONS)
            {
                int headerSize = 5;
                // For example, 2 texts give 48 * 2 + 5 = 101 bytes when Set; a query sends only
                // the header.
                int length = CommandConfiguration.MAX_DESCRIPTION_LENGTH * DeviceCount + headerSize;

                if (!Set)
                {
                    length = headerSize;
                }

                d = new byte[length];

                d[0] = 0x01;
                d[1] = LoopId;
                d[2] = DeviceCount;

                // Uses the machine byte order, so on little-endian hosts device 0x0102 goes out as
                // 02 01 in bytes 3 and 4.
                byte[] bDeviceId = BitConverter.GetBytes(DeviceId);

                d[3] = bDeviceId[0];
                d[4] = bDeviceId[1];

                if (Set)
                {
                    int pos = headerSize;//cabecera
                    // More texts than DeviceCount would index past the end of d, and Array.Copy
                    // throws.
                    foreach (var description in DescriptionsList)
                    {
                        // A text that does not fit its slot with the closing zero, counted in
                        // UTF-8 bytes, leaves the slot empty; the next text takes the next slot.
                        var _description = Encoding.UTF8.GetBytes(description);
                        // For example, a 47-byte text is copied and a 48-byte one is skipped.
                        if (_description.Length < CommandConfiguration.MAX_DESCRIPTION_LENGTH)
                        {
                            Array.Copy(_description, 0, d, pos, _description.Length);
                        }
                        pos += CommandConfiguration.MAX_DESCRIPTION_LENGTH;
                    }
                }
            }

            return d;
        }

        public override byte[] GetResponse()
        {
            byte[] response = new byte[0];

            if (!Set)
            {
                response = Frame.Response;
            }

            return response;
        }

        public override EvolutionTrama GetFrame()
        {
            Frame.Data = GetData();

            return Frame;
        }

        public override bool GetNeedAnswer()
        {
            return true;
        }

        public List<string> GetResponseData()
        {
            List<string> tempDescriptions = new List<string>();
            
            for (int i = 0; i < DeviceCount; i++)
            {
                Byte[] data = new Byte[CommandConfiguration.MAX_DESCRIPTION_LENGTH];
                // Slot i starts at 10 + 48 * i, so the reply must hold 10 + 48 * DeviceCount
                // bytes.
                Array.Copy(Frame.Response, 10 + (i * CommandConfiguration.MAX_DESCRIPTION_LENGTH), data, 0, CommandConfiguration.MAX_DESCRIPTION_LENGTH);

                var description = Encoding.UTF8.GetString(data);
                // Keeps the text before the first zero, so "Hall" followed by 44 zero bytes
                // becomes "Hall". A slot with no zero keeps all 48 decoded bytes.
                description = description.Split('\0')[0];
                tempDescriptions.Add(description);
            }

            return tempDescriptions;
        }
    }
}
