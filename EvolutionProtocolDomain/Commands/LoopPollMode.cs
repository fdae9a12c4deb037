/*
 * Sends a loop id and a poll mode for a node. GetData returns the same two bytes for a set and a
 * query, and GetFrame stores them in Frame before returning it.
 */
namespace EvolutionProtocolDomain.Commands
{
    public class LoopPollMode : CommandData
    {
        #region Properties
        public byte LoopId { get; set; }
        public byte Mode { get; set; }
        #endregion

        #region Constructors

        public LoopPollMode()
        {

        }

        public LoopPollMode(byte _node, bool _set, byte _loopId, byte _mode)
            :base(_node, _set, QueryType.QRY_LOOP_POLL_MODE)
        {
            this.LoopId = _loopId;
            this.Mode = _mode;
        }
        #endregion

        public override byte GetQueryType()
        {
            return QueryType.QRY_LOOP_POLL_MODE;
        }

        public override bool GetSet()
        {
            return this.Set;
        }

        public override byte[] GetData()
        {
            return new byte[] { this.LoopId, this.Mode };
        }

        public override byte[] GetResponse()
        {
            byte[] returnValue = new byte[0];

            // A set gets the empty array; only a query hands back Frame.Response as it stands.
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
