/*
 * Calls a command answers: its query type, set flag, data, response, frame and answer need.
 */
using System;

namespace EvolutionProtocolDomain.Interfaces
{
    public interface ICommandData
    {
        byte GetQueryType();

        bool GetSet();

        byte[] GetData();

        byte[] GetResponse();

        EvolutionTrama GetFrame();

        Boolean GetNeedAnswer();
    }
}
