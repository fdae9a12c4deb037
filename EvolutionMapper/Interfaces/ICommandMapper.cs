using System.Collections.Generic;

namespace EvolutionMapper.Interfaces
{
    /// <summary>
    /// Converts between stored data and panel protocol commands for one node.
    /// </summary>
    public interface ICommandMapper
    {
       
            List<EvolutionProtocolDomain.Interfaces.ICommandData> GetCommand(byte _node, bool _set);
            /// <summary>
            /// Returns whether the read-back commands were saved.
            /// </summary>
            bool SetCommand(List<EvolutionProtocolDomain.Interfaces.ICommandData> _lstReaded);


    }
}
