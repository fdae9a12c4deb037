/*
 * Builds the payload for the cause query and parses the cause records in its reply. GetData writes
 * a 4-byte header of origin, count and a zero byte. When Set, it then appends one 8-byte record
 * per CauseEntity; otherwise only the header goes out. GetFrame stores that payload in the Frame
 * shared through CommandData, so it must run before the frame is sent. GetResponseData reads
 * Frame.Response once the reply has arrived.
 */
using System;
using System.Collections.Generic;
using System.Text;
using EvolutionProtocolDomain.Entities;

namespace EvolutionProtocolDomain.Commands
{
    public class Cause : CommandData
    {
        public short Origin { get; set; }

        public byte CauseCount { get; set; }

        public List<CauseEntity> CauseEntityCollection { get; set;}

        public Cause() { }

        public Cause(byte _node, bool _set, short origin, byte causeCount)
            : base(_node, _set, QueryType.QRY_CAUSE)
        {
            Origin = origin;
            CauseCount = causeCount;
        }

        public override byte GetQueryType()
        {
            return QueryType.QRY_CAUSE;
        }

        public override bool GetSet()
        {
            return Set;
        }

        public override byte[] GetData()
        {
            byte[] d = new byte[0];

            // A count above MAX_CAUSES_LENGTH (32) skips packing entirely and returns an empty
            // payload.
            if (CauseCount <= CommandConfiguration.MAX_CAUSES_LENGTH) {

                // Each record takes MAX_CAUSES_LENGTH / 4 = 8 bytes, the size GetCauseBytes
                // returns. For example, 3 causes give 8 * 3 + 4 = 28 bytes.
                int length = (CommandConfiguration.MAX_CAUSES_LENGTH / 4) * CauseCount + 4;

                if (!Set) {
                    length = 4;
                }

                // BitConverter uses the machine byte order, so on little-endian hosts origin
                // 0x0102 is sent as 02 01.
                byte[] bOrigin = BitConverter.GetBytes(Origin);

                d = new byte[length];

                d[0] = bOrigin[0];
                d[1] = bOrigin[1];
                d[2] = CauseCount;
                d[3] = 0x00;

                if (Set) {
                    int pos = 4;
                   
                    // The collection must be assigned when Set. More entries than CauseCount make
                    // Array.Copy throw; fewer leave zero-filled records at the end.
                    foreach (var cause in CauseEntityCollection) {
                        Array.Copy(cause.GetCauseBytes(), 0, d, pos, CommandConfiguration.MAX_CAUSES_LENGTH / 4);
                        pos += CommandConfiguration.MAX_CAUSES_LENGTH / 4;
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

        public List<CauseEntity> GetResponseData()
        {
            var causes = new List<CauseEntity>();

            for (int i = 0; i < CauseCount; i++)
            {
                Byte[] data = new Byte[CommandConfiguration.MAX_INFORMATION_DEVICE_LENGTH];
                // Records start at offset 10, just past the frame header, and lie 8 bytes apart.
                // The reply must hold at least 10 + 8 * CauseCount bytes, or Array.Copy throws.
                Array.Copy(Frame.Response, 10 + (i * CommandConfiguration.MAX_INFORMATION_DEVICE_LENGTH), data, 0, CommandConfiguration.MAX_INFORMATION_DEVICE_LENGTH);

                causes.Add(new CauseEntity(data));

            }

            return causes;
        }
    }
}
