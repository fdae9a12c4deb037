/*
 * Sends a fixed two-byte action to a node's panel. The node constructor always passes Set true,
 * and GetFrame stores the unchanging bytes in Frame before returning it.
 */
namespace EvolutionProtocolDomain.Commands
{
    public class Reset : CommandData
    {

        public Reset()
        {

        }

        public Reset(byte _node)
            :base(_node, true, QueryType.QRY_PANEL_MAIN_ACTION)
        {

        }
        
        public override byte GetQueryType()
        {
            return QueryType.QRY_PANEL_MAIN_ACTION;
        }

        public override bool GetSet()
        {
            return this.Set;
        }

        public override byte[] GetData()
        {
            return new byte[] { 2, 0 };
        }

        public override byte[] GetResponse()
        {
            byte[] returnValue = new byte[0];

            // Since the node constructor always sets Set true, this returns the empty array for
            // commands built that way.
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
    }
}
