/*
 * Packs the panel's four texts (panel name, installation name, owner, contact phone) into four
 * fixed-size UTF-8 slots and reads them back in the same order. GetData always returns 4 *
 * MAX_DESCRIPTION_LENGTH bytes, all zero for a query. GetFrame stores that data in Frame before
 * returning it. Once an answer fills Frame.Response, GetResponseData reads the four slots from
 * offset 10.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace EvolutionProtocolDomain.Commands
{
    public class PanelStrings : CommandData
    {

        #region  Properties 

        public string PanelName { get; set; }

        public string InstallationName { get; set; }

        public string Owner { get; set; }

        public string ContactPhone { get; set; }

        #endregion

        #region Constructors

        public PanelStrings()
        {

        }
         
        public PanelStrings(byte _node, bool _set, string _panelName, string _installationName, string _owner, string _contactPhone)
            :base(_node, _set, QueryType.QRY_PANEL_STRINGS)
        {
            this.PanelName = _panelName;
            this.InstallationName = _installationName;
            this.Owner = _owner;
            this.ContactPhone = _contactPhone;

        }
        #endregion
        
        public override byte GetQueryType()
        {
            return QueryType.QRY_PANEL_STRINGS;
        }

        public override bool GetSet()
        {
            return this.Set;
        }

        public override byte[] GetData()
        {
            // The size does not depend on Set, so a query also sends four zeroed slots.
            byte[] returnValue = new byte[CommandConfiguration.MAX_DESCRIPTION_LENGTH * 4];

            if (this.Set)
            {

                // None of the four strings may be null. As for the other texts, one that does not
                // fit its slot with the closing zero, counted in UTF-8 bytes, leaves the slot empty.
                byte[] array = Encoding.UTF8.GetBytes(this.PanelName);
                // The ternary picks a copy length of zero for a text that is too long, and
                // Array.Copy with length zero copies nothing without throwing. Example: a name of
                // MAX_DESCRIPTION_LENGTH - 1 bytes is copied whole, and its slot ends in a zero.
                Array.Copy(array, 0, returnValue, 0, array.Length < CommandConfiguration.MAX_DESCRIPTION_LENGTH ? array.Length : 0);

                array = Encoding.UTF8.GetBytes(this.InstallationName);
                // The slot offsets are 0, MAX_DESCRIPTION_LENGTH, twice it and three times it, for
                // the four texts in constructor order.
                Array.Copy(array, 0, returnValue, CommandConfiguration.MAX_DESCRIPTION_LENGTH, array.Length < CommandConfiguration.MAX_DESCRIPTION_LENGTH ? array.Length : 0);

                array = Encoding.UTF8.GetBytes(this.Owner);
                Array.Copy(array, 0, returnValue, CommandConfiguration.MAX_DESCRIPTION_LENGTH * 2, array.Length < CommandConfiguration.MAX_DESCRIPTION_LENGTH ? array.Length : 0);

                array = Encoding.UTF8.GetBytes(this.ContactPhone);
                Array.Copy(array, 0, returnValue, CommandConfiguration.MAX_DESCRIPTION_LENGTH * 3, array.Length < CommandConfiguration.MAX_DESCRIPTION_LENGTH ? array.Length : 0);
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
            
            List<string> stringList = new List<string>();

            // Text i is read from 10 + i * MAX_DESCRIPTION_LENGTH and cut at its first zero. The
            // response must hold 10 + 4 * MAX_DESCRIPTION_LENGTH bytes, or Array.Copy throws.
            for (int i = 0; i < 4; i++)
            {
                byte[] stringFrame = new byte[CommandConfiguration.MAX_DESCRIPTION_LENGTH];
                Array.Copy(Frame.Response, 10 + i * CommandConfiguration.MAX_DESCRIPTION_LENGTH, stringFrame, 0, CommandConfiguration.MAX_DESCRIPTION_LENGTH);
                string originalString = Encoding.UTF8.GetString(stringFrame);//espacio para el cierre de la cadena del cero de la cadena
                originalString = originalString.Split('\0')[0];
                stringList.Add(originalString);
            }

            return stringList;
        }

    }
}
