/*
 * Builds the erase command, which sends only the 10-byte frame header with an empty payload and
 * always expects an answer.
 */
namespace EvolutionProtocolDomain.Commands
{
    public class CauseEffectErase : CommandData
    {
        public CauseEffectErase() { }

        /// <summary>
        /// Set is always false here, so GetResponse hands back the raw Frame.Response.
        /// </summary>
        public CauseEffectErase(byte _node)
            : base(_node, false, QueryType.QRY_CAUSE_EFFECT_ERASE)
        {
        }

        public override byte GetQueryType()
        {
            return QueryType.QRY_CAUSE_EFFECT_ERASE;
        }

        public override bool GetSet()
        {
            return Set;
        }

        public override byte[] GetData()
        {
            // This is an empty array rather than null, so EvolutionTrama copies nothing after the
            // header.
            return new byte[0];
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

        /// <summary>
        /// No reply content is parsed; the result is always null.
        /// </summary>
        public object GetResponseData()
        {
            return null;
        }

        
    }
}
