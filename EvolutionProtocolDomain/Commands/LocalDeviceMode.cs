/*
 * Builds the local device mode command for a node: a 2-byte head of Id and Count, followed in a
 * set by one mode byte per device. GetFrame stores that data in Frame before returning it.
 * GetResponse hands back the raw answer only for queries, and GetResponseData turns an answer into
 * input/output mode pairs.
 */
using EvolutionProtocolDomain.CommandResults;
using EvolutionProtocolDomain.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvolutionProtocolDomain.Commands
{
    public class LocalDeviceMode : CommandData
    {
        #region Properties

        public byte Id
        {
            get;
            set;
        }

        public byte Count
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

        public LocalDeviceMode()
        {

        }

        public LocalDeviceMode(byte _node, bool _set, byte _Id, byte _Count, List<byte> _modes)
            :base(_node, _set, QueryType.QRY_LOCAL_DEVICE_MODE)
        {
            this.Id = _Id;
            this.Count = _Count;
            this.ModeList = _modes;
        }
        #endregion

        public override byte GetQueryType()
        {
            return QueryType.QRY_LOCAL_DEVICE_MODE;
        }

        public override bool GetSet()
        {
            return this.Set;
        }

        public override byte[] GetData()
        {
            byte[] returnValue = new byte[0];

            // A Count above MAX_LOCALDEVICES_LENGTH gives the empty array. Example: a set with
            // Count 3 and modes {1, 0, 2} gives {Id, 3, 1, 0, 2}, while a query gives just {Id,
            // 3}.
            if (this.Count <= CommandConfiguration.MAX_LOCALDEVICES_LENGTH)
            {
                int header = 2; //2 del cabezal
                int length = this.Count + header;

                if (!this.Set)
                    length = header;

                returnValue = new byte[length];
                returnValue[0] = this.Id;
                returnValue[1] = this.Count;

                if (this.Set)
                {
                    int i = 0;
                    // ModeList must not be null and must hold no more than Count entries, or
                    // indexing runs past the array; fewer entries leave trailing zero bytes.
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
            // A set returns the empty array here, so its answer stays only in Frame.Response.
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

        /// <summary>
        /// Takes the response as byte pairs (input mode, output mode) after the 10-byte response
        /// prefix; a last byte without its pair is left out.
        /// </summary>
        public List<CommandResults.WorkingMode> GetResponseData()
        {
            List<CommandResults.WorkingMode> modes = new List<CommandResults.WorkingMode>();

            int i = 10;
            while (i + 1 < this.Frame.Response.Length)
                modes.Add(new CommandResults.WorkingMode { InputMode = Frame.Response[i++], OutputMode = Frame.Response[i++] }); 

            return modes;
        }
    }
}
