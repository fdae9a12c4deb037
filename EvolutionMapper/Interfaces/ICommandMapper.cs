/*
 * Contract for mappers that build read or write commands for a node and store read replies.
 */
using System.Collections.Generic;
using EvolutionProtocolDomain.Interfaces;

namespace EvolutionMapper.Interfaces
{
    public interface ICommandMapper
    {
       
            List<ICommandData> GetCommand(byte _node, bool _set);
            bool SetCommand(List<ICommandData> _lstReaded);


    }
}
