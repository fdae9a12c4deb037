/*
 * Sends the zone numbers of local devices for a node and reads them back, shifting by one between
 * the caller's numbering and the bytes on the wire. GetData writes Id and Count, then in a set one
 * byte per zone. GetFrame stores that data in Frame before returning it, and GetResponseData reads
 * every byte after offset 10.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvolutionProtocolDomain.Commands
{
    public class LocalDeviceZones : CommandData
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

        public List<byte> LocalZones
        {
            get;
            set;
        }
        #endregion

        #region Constructors

        public LocalDeviceZones()
        {

        }

        /// <summary>
        /// LocalZones starts empty here, so a set leaves the Count zone bytes zero until the list
        /// is filled.
        /// </summary>
        public LocalDeviceZones(byte _node, bool _set, byte _Id, byte _Count)
            :base(_node, _set, QueryType.QRY_LOCAL_DEVICE_ZONE)
        {
            this.Id = _Id;
            this.Count = _Count;
            this.LocalZones = new List<byte>();

        }
        #endregion

        public override byte GetQueryType()
        {
            return QueryType.QRY_LOCAL_DEVICE_ZONE;
        }

        public override bool GetSet()
        {
            return this.Set;
        }

        public override byte[] GetData()
        {
            byte[] returnValue = new byte[0];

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
                    foreach (Byte zone in this.LocalZones)
                    {
                        // Each zone is sent minus one, so zone 5 goes out as 4. LocalZones must
                        // hold no more than Count entries.
                        returnValue[header + i] = (byte)(zone -1);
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

        public List<byte> GetResponseData()
        {
            List<byte> returnValue = new List<byte>();

            for (int i = 10; i < this.Frame.Response.Length; i++)
            {
                // This is the inverse shift: a byte 4 comes back as zone 5. All bytes from offset
                // 10 to the end are read, whatever Count is.
                returnValue.Add((byte)(Frame.Response[i] + 1)); //res-1
            }

            return returnValue;
        }
    }
}
