/*
 * Sends and reads the work-mode bytes for a run of devices. GetData writes a 3-byte header whose
 * first two bytes are the first device and the count. When Set, it follows the header with one
 * mode byte per ModeList entry. GetFrame stores the payload in the shared Frame, and
 * GetResponseData returns Frame.Response as a list of bytes.
 */
using System.Collections.Generic;

namespace EvolutionProtocolDomain.Commands
{
    public class DeviceMode : CommandData    
    {
        public byte DeviceId { get; set; }

        public byte DeviceCount { get; set; }
        
        //Work modes
        public List<byte> ModeList { get; set; }

        public DeviceMode() { }

        public DeviceMode(byte _node, bool _set, byte _deviceId, byte _deviceCount, bool _force, List<byte> _work)
            : base(_node, _set, QueryType.QRY_DEVICE_MODE)
        {
            DeviceId = _deviceId;
            DeviceCount = _deviceCount;
            ModeList = _work;
        }

        public override byte GetQueryType()
        {
            return QueryType.QRY_DEVICE_MODE;
        }

        public override bool GetSet()
        {
            return Set;
        }

        public override byte[] GetData()
        {
            byte[] d = new byte[0];

            // Counts above MAX_MODE_LENGTH (254) give an empty payload.
            if (DeviceCount <= CommandConfiguration.MAX_MODE_LENGTH)
            {
                int headerSize = 3;
                // For example, 4 devices give 4 + 3 = 7 bytes when Set, with the modes at offsets
                // 3 to 6; the third header byte stays zero.
                int length = DeviceCount + headerSize;

                if (!Set)
                {
                    length = headerSize;
                }

                d = new byte[length];

                d[0] = DeviceId;
                d[1] = DeviceCount;

                if (Set)
                {
                    int pos = 0;
                    // ModeList must be non-null when Set and hold no more than DeviceCount
                    // entries, or indexing d throws.
                    foreach (var mode in ModeList)
                    {
                        d[headerSize + pos] = mode;
                        pos++;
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

        public List<byte> GetResponseData()
        {
            List<byte> modeList = new List<byte>();

            // Every byte of the reply is copied in order, with no offset or count applied.
            for (int i = 0; i < Frame.Response.Length; i++)
            {
                modeList.Add(Frame.Response[i]);
            }

            return modeList;
        }
    }
}
