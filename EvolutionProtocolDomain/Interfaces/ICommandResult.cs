/*
 * Hands back a result together with a Type through two out parameters.
 */
using System;

namespace EvolutionProtocolDomain.Interfaces
{
    public interface ICommandResult
    {
        void GetResult(out object result, out Type resultType);
    }
}
