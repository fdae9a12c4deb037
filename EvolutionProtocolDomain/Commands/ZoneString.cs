/*
 * Packs zone description texts into fixed-size UTF-8 slots and unpacks them from the answer, in
 * the same layout as the local device texts but keyed by zone. GetData writes ZoneId and
 * ZoneCount, then in a set one MAX_DESCRIPTION_LENGTH slot per text. GetFrame stores that data in
 * Frame before returning it. Once an answer fills Frame.Response, GetResponseData reads ZoneCount
 * slots from offset 10, each cut at its first zero.
 */
using EvolutionProtocolDomain.CommandResults;
using System;
using System.Collections.Generic;
using System.Text;

namespace EvolutionProtocolDomain.Commands
{
    public class ZoneString : CommandData
    {
        #region Properties

        /// <summary>
        /// ZoneCount sets both the number of slots sent and the number of texts read back.
        /// </summary>
        public byte ZoneId;
        public byte ZoneCount;
        public List<string> DescriptionsList;

        #endregion

        #region Constructors

        /// <summary>
        /// The list starts empty, so a set made this way sends zeroed slots instead of failing on a
        /// null list.
        /// </summary>
        public ZoneString()
        {
            this.DescriptionsList = new List<string>();

        }

        public ZoneString(byte _node, bool _set, byte _zoneId, byte _zoneCount)
            :base(_node,_set,QueryType.QRY_ZONE_STRING)
        {
            this.ZoneId = _zoneId;
            this.ZoneCount = _zoneCount;
            this.DescriptionsList = new List<string>();
        }

        public ZoneString(byte _node, bool _set, byte _zoneId, byte _zoneCount, List<string> descriptions)
        {
            this.Node = _node;
            this.Set = _set;
            this.ZoneId = _zoneId;
            this.ZoneCount = _zoneCount;
            this.DescriptionsList = descriptions;
        }
        #endregion

        public override byte GetQueryType()
        {
            return QueryType.QRY_ZONE_STRING;
        }

        public override bool GetSet()
        {
            return this.Set;
        }

        public override byte[] GetData()
        {
            byte[] returnValue = new byte[0];

            // A ZoneCount above MAX_DESCRIPTIONS gives the empty array. Example: a set with
            // ZoneCount 3 gives 2 + 3 * MAX_DESCRIPTION_LENGTH bytes, with text k at 2 + k *
            // MAX_DESCRIPTION_LENGTH.
            if (this.ZoneCount <= CommandConfiguration.MAX_DESCRIPTIONS)
            {
                int payLoadlength = CommandConfiguration.MAX_DESCRIPTION_LENGTH * this.ZoneCount + 2;
                if (!this.Set)
                    payLoadlength = 2;
                
                returnValue = new byte[payLoadlength];
                returnValue[0] = this.ZoneId;
                returnValue[1] = this.ZoneCount;

                if (this.Set)
                {
                    int startIndex = 2;
                    // More texts than ZoneCount run past the array, since startIndex moves on by a
                    // slot for each text, copied or not.
                    foreach (string desc in this.DescriptionsList)
                    {
                        // A text that does not fit its slot with the closing zero, counted in
                        // UTF-8 bytes, leaves the slot empty; the next text takes the next slot.
                        byte[] array = Encoding.UTF8.GetBytes(desc);
                        if (array.Length < CommandConfiguration.MAX_DESCRIPTION_LENGTH)
                        {
                            Array.Copy(array, 0, returnValue, startIndex, array.Length);
                        }
                        startIndex = startIndex + CommandConfiguration.MAX_DESCRIPTION_LENGTH;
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

        public List<string> GetResponseData()
        {
            List<string> returnList = new List<string>();

            // The response must hold 10 + ZoneCount * MAX_DESCRIPTION_LENGTH bytes, or Array.Copy
            // throws.
            for (int i = 0; i < ZoneCount; i++)
            {
                byte[] stringFrame = new byte[CommandConfiguration.MAX_DESCRIPTION_LENGTH];
                Array.Copy(Frame.Response, 10 + i * CommandConfiguration.MAX_DESCRIPTION_LENGTH, stringFrame, 0, CommandConfiguration.MAX_DESCRIPTION_LENGTH);
                string originalString = Encoding.UTF8.GetString(stringFrame); //espacio para el cierre de la cadena del cero de la cadena
                originalString = originalString.Split('\0')[0];
                returnList.Add(originalString);
            }

            return returnList;
        }

        
    }
}
