using System.Xml.Serialization;
using System.Windows;

namespace Evolution.View.Class
{
    /// <summary>
    /// Plain public properties with a parameterless constructor so XmlSerializer can round-trip a
    /// screen element; property names become XML element names, so renaming one breaks existing
    /// files.
    /// </summary>
    public class ElementScreen
    {
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public string type { get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string name { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string description { get; set; }
        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>The order.</value>
        public int order { get; set; }
        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>The action.</value>
        public string action { get; set; }
        /// <summary>
        /// Gets or sets the mouseenter.
        /// </summary>
        /// <value>The mouseenter.</value>
        public string mouseenter { get; set; }
        /// <summary>
        /// Gets or sets the mouseleave.
        /// </summary>
        /// <value>The mouseleave.</value>
        public string mouseleave { get; set; }
        /// <summary>
        /// Gets or sets the iconpath.
        /// </summary>
        /// <value>The iconpath.</value>
        public string iconpath { get; set; }
        /// <summary>
        /// Gets or sets the help.
        /// </summary>
        /// <value>The help.</value>
        public string help { get; set; }
        /// <summary>
        /// Gets or sets the size of the element.
        /// </summary>
        /// <value>The size of the element.</value>
        public SizeElement elementSize { get; set; }
        /// <summary>
        /// Gets or sets the visible.
        /// </summary>
        /// <value>The visible.</value>
        public string visible { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="ElementScreen"/> class.
        /// </summary>
        public ElementScreen() { elementSize = new SizeElement(0, 0); }
    }
}
