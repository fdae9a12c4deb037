using System.Collections.Generic;

namespace WpfCustomControls.ElementOptions
{
    /// <summary>
    /// Ordered list of descriptors; DynamicElementsOption builds one control per entry, in this
    /// order.
    /// </summary>
    public class ElementOptionCollection
    {
        public List<ElementOptionDescriptor> Children;

        /// <summary>
        /// Constructor
        /// </summary>
        public ElementOptionCollection()
        {
            this.Children = new List<ElementOptionDescriptor>();
        }

        /// <summary>
        /// adds a descriptor to the collection
        /// </summary>
        /// <param name="_new"></param>
        public void AddNewDescriptor(ElementOptionDescriptor _new)
        {
            // No null or duplicate check; each entry, repeats included, becomes a control of its
            // own.
            this.Children.Add(_new);
        }
    }
}
