/*
 * Packs device description texts for a node into fixed-size slots and unpacks them from the
 * answer. GetData writes Id and Count, then in a set one MAX_DESCRIPTION_LENGTH slot per text in
 * UTF-8. GetFrame puts that data into Frame before returning it. Once an answer fills
 * Frame.Response, GetResponseData reads Count slots back, each cut at its first zero byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EvolutionProtocolDomain.Commands
{
    public class LocalDeviceStrings : CommandData
    {
        #region Properties

        public byte Id { get; set; }
        public byte Count { get; set; }
        public List<string> DescriptionsList { get; set; }

        #endregion

        #region Constructors

        public LocalDeviceStrings()
        {

        }

        public LocalDeviceStrings(byte _node, bool _set, byte _localId, byte _localCount,List<string> _descriptions)
            : base(_node, _set, QueryType.QRY_LOCAL_DEVICE_STRING)
        {
            this.Id = _localId;
            this.Count = _localCount;
            this.DescriptionsList = _descriptions;
        }

        /// <summary>
        /// A set built with this constructor sends Count slots of zeros, since its list starts
        /// empty.
        /// </summary>
        public LocalDeviceStrings(byte _node, bool _set, byte _id, byte _count)
            : base(_node, _set, QueryType.QRY_LOCAL_DEVICE_STRING)
        {
            this.Id = _id;
            this.Count = _count;
            this.DescriptionsList = new List<string>();
        }
        #endregion


        public override byte GetQueryType()
        {
            return QueryType.QRY_LOCAL_DEVICE_STRING;
        }

        public override bool GetSet()
        {
            return this.Set;
        }

        public override byte[] GetData()
        {
            byte[] returnValue = new byte[0];

            // A Count above MAX_DESCRIPTIONS gives the empty array. Example: a set with Count 2
            // gives 2 + 2 * MAX_DESCRIPTION_LENGTH bytes, with the texts at 2 and 2 +
            // MAX_DESCRIPTION_LENGTH; a query gives only the two head bytes.
            if (this.Count <= CommandConfiguration.MAX_DESCRIPTIONS)
            {
                int headerLength = 2;
                int payLoadlength = CommandConfiguration.MAX_DESCRIPTION_LENGTH * this.Count + headerLength;
                if (!this.Set)
                    payLoadlength = headerLength;

                returnValue = new byte[payLoadlength];
                returnValue[0] = this.Id;
                returnValue[1] = this.Count;

                if (this.Set)
                {
                    int startIndex = headerLength;
                    // In a set, DescriptionsList must not be null. It must hold no more than Count
                    // texts, since each text moves startIndex on by one slot whether or not it was
                    // copied, and extra texts run past the array.
                    foreach (string desc in this.DescriptionsList)
                    {
                        // A text that does not fit its slot with the closing zero, counted in
                        // UTF-8 bytes, leaves the slot empty; the next text takes the next slot.
                        byte[] array = Encoding.UTF8.GetBytes(desc);
                        // A text of exactly MAX_DESCRIPTION_LENGTH - 1 bytes still fits, with the
                        // last byte of the slot staying zero.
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

            // Text i starts at 10 + i * MAX_DESCRIPTION_LENGTH; a response too short for Count
            // slots makes Array.Copy throw.
            for (int i = 0; i < Count; i++)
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
