using System;
using System.Xml.Serialization;

namespace Evolution.View.Class
{
    /// <summary>
    /// Holds screen elements as an array so XmlSerializer writes them in order; starts empty, never
    /// null.
    /// </summary>
    public class ElementScreenCollection
    {
        /// <summary>
        /// The collection
        /// </summary>
        public ElementScreen[] collection;
        /// <summary>
        /// Initializes a new instance of the <see cref="ElementScreenCollection"/> class.
        /// </summary>
        public ElementScreenCollection() { collection = new ElementScreen[0]; }
        /// <summary>
        /// Adds the new element.
        /// </summary>
        /// <param name="_seNewElement">The _se new element.</param>
        /// <returns></returns>
        public int AddNewElement(ElementScreen _seNewElement)
        {
            // The return value is always 0, not the new index.
            int returnValue = 0;
            // Each add copies the whole array: adding n elements costs O(n squared), e.g. 3 adds
            // do 0+1+2 element copies.
            System.Array.Resize(ref collection, collection.Length + 1);
            collection[collection.Length - 1] = _seNewElement;
            return returnValue;
        }
    }
}
