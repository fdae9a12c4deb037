/*
 * Builds the zone mode command for a node: a 3-byte head of ZoneId, ZoneCount and a force flag,
 * followed in a set by one mode byte per zone. GetFrame stores that data in Frame before returning
 * it, and GetResponseData hands back every answer byte after offset 10.
 */
using EvolutionProtocolDomain.CommandResults;
using System;
using System.Collections.Generic;

namespace EvolutionProtocolDomain.Commands
{
    public class ZoneMode : CommandData
    {
        #region Properties

        public byte ZoneId
        {
            get;
            set;
        }

        public byte ZoneCount
        {
            get;
            set;
        }

        public Boolean Force
        {
            get;
            set;
        }

        public List<byte> ModeList
        {
            get;
            set;
        }
        #endregion

        #region Constructors

        public ZoneMode()
        {

        }

        public ZoneMode(byte _node, bool _set, byte _zoneId, byte _zoneCount, Boolean _force, List<byte> _work)
            :base(_node, _set, QueryType.QRY_ZONE_MODE)
        {
            this.ZoneId = _zoneId;
            this.ZoneCount = _zoneCount;
            this.Force = _force;
            this.ModeList = _work;
        }
        #endregion

        public override byte GetQueryType()
        {
            return QueryType.QRY_ZONE_MODE;
        }

        public override bool GetSet()
        {
            return this.Set;
        }

        public override byte[] GetData()
        {
            byte[] returnValue = new byte[0];

            // A ZoneCount above MAX_MODE_LENGTH gives the empty array. Example: a forced set with
            // ZoneCount 2 and modes {3, 1} gives {ZoneId, 2, 1, 3, 1}, while the same query gives
            // {ZoneId, 2, 1}.
            if (this.ZoneCount <= CommandConfiguration.MAX_MODE_LENGTH)
            {
                int header = 3; //3 del cabezal
                int length = this.ZoneCount + header;

                if (!this.Set)
                    length = header;
                
                returnValue = new byte[length];
                returnValue[0] = this.ZoneId;
                returnValue[1] = this.ZoneCount;
                returnValue[2] = this.Force ? (byte)0x01 : (byte)0x00;

                if (this.Set)
                {
                    int i = 0;
                    // In a set, ModeList must not be null and may hold at most ZoneCount entries;
                    // fewer entries leave trailing zero bytes.
                    foreach (Byte mode in this.ModeList)
                    {
                        returnValue[header + i] = mode;
                        i++;
                    }
                }
            }

            return returnValue;
        }

        public override byte[] GetResponse()
        {
            byte[] returnValue = new byte[0];

            if (!this.Set)
                returnValue = this.Frame.Response;

            return returnValue;
        }

        public override EvolutionTrama GetFrame()
        {
            this.Frame.Data = GetData();
            return this.Frame;
        }

        public override bool GetNeedAnswer()
        {
            return true;
        }

        public List<Byte> GetResponseData()
        {
            List<byte> result = new List<byte>();

            // The number of bytes returned comes from the response length, not from ZoneCount, and
            // a response of 10 bytes or fewer yields an empty list.
            for (int i = 10; i <this.Frame.Response.Length; i++)
            {
                result.Add(Frame.Response[i]);
            }

            return result;
        }
    }
}
