/*
 * Holds one tree node, an arbitrary value plus a list of child nodes that stays null unless passed
 * to the constructor.
 */
using System;
using System.Collections.Generic;

namespace EvolutionData.Structures
{
    public class Node
    {
        public Object Value { get; set; } //The value instance
        public List<Node> Children { get; set; } //The value's children

        public Node()
        { }
        public Node(Object value)
        {
            Value = value;
        }

        public Node(Object value, List<Node> children)
        {
            Value = value;
            Children = children;
        }

        /// <summary>
        /// Shows the value's text, or an empty string when Value is null.
        /// </summary>
        public override string ToString()
        {
            return Convert.ToString(Value);
        }
    }
}
