/*
 * Abstract base for protocol commands. Each command holds the target node, the set/query flag and
 * its own EvolutionTrama, and subclasses fill that frame's payload through GetFrame.
 */
using System;
using EvolutionProtocolDomain.Interfaces;

namespace EvolutionProtocolDomain.Commands
{
    [Serializable]
    public abstract class CommandData : ICommandData
    {
        public byte Node;

        public bool Set;

        public byte CommandType;

        public EvolutionTrama Frame;

        public bool NeedAnswer;

        /// <summary>
        /// Leaves the frame without a header. Only the parameterised constructor sets the node,
        /// ports, query and flag.
        /// </summary>
        public CommandData() 
        {
            Frame = new EvolutionTrama();
        }

        public CommandData(byte _node, bool _set, byte _queryType)
        {
            Node = _node;
            Set = _set;
            CommandType = _queryType;
            Frame = new EvolutionTrama(_node, _set, _queryType);
        }

        public abstract byte GetQueryType();

        public abstract bool GetSet();

        public abstract byte[] GetData();

        public abstract byte[] GetResponse();

        public abstract EvolutionTrama GetFrame();

        public abstract bool GetNeedAnswer();
    }
}
