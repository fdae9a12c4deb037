namespace Evolution.View.Class
{
    /// <summary>
    /// Width and height default to 0; the parameterless constructor is required for XML
    /// deserialization.
    /// </summary>
    public class SizeElement
    {
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        public int width { get; set; }
        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        public int height { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="SizeElement"/> class.
        /// </summary>
        public SizeElement() { width = 0; height = 0; }
        /// <summary>
        /// Initializes a new instance of the <see cref="SizeElement"/> class.
        /// </summary>
        /// <param name="_intWidth">Width of the _int.</param>
        /// <param name="_intHeight">Height of the _int.</param>
        public SizeElement(int _intWidth, int _intHeight)
        {
            width = _intWidth; height = _intHeight;
        }
    }
}
