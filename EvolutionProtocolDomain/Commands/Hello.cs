/*
 * Sends a query with empty data to a node and reads a text from its answer; the node constructor
 * always passes Set false. GetFrame returns Frame without refreshing its data, while GetResponse
 * first sets the data to an empty array and then returns Frame.Response.
 */
using EvolutionProtocolDomain.CommandResults;
using System;
using System.Text;
using EvolutionProtocolDomain.Entities;

namespace EvolutionProtocolDomain.Commands
{
    public class Hello : CommandData
    {
        
        #region Constructors

        public Hello()
        {

        }

        public Hello(byte _node)
            :base(_node, false, QueryType.QRY_HELLO)
        {

        }
        #endregion

        
        public override byte GetQueryType()
        {
            return QueryType.QRY_HELLO;
        }

        public override bool GetSet()
        {
            return this.Set;
        }

        public override byte[] GetData()
        {
            return new byte[] { };
        }

        public override byte[] GetResponse()
        {
            Frame.Data = GetData();

            return this.Frame.Response;
        }

        public override EvolutionTrama GetFrame()
        {
            return Frame;


        }

        public override bool GetNeedAnswer()
        {
            return true;
        }

        public string GetResponseData()
        {
            string originalString = string.Empty;
            // A null or empty response yields an empty string. Otherwise the bytes from offset 10
            // on are decoded as UTF-8 and cut at the first zero.
            if ((this.Frame.Response != null) && (this.Frame.Response.Length > 0))
            {
                byte[] stringFrame = new byte[CommandConfiguration.MAX_DESCRIPTION_LENGTH];
                Array.Copy(Frame.Response, 10, stringFrame, 0, Frame.Response.Length-10);              
                originalString = Encoding.UTF8.GetString(stringFrame);
                originalString = originalString.Split('\0')[0];
            }
            return originalString;
        }
    }
} 
