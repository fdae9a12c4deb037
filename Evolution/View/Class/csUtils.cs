using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace Evolution.View.Class
{
    public class csUtils
    {
        /// <summary>
        /// Deserializes the specified _es object.
        /// </summary>
        /// <param name="_esObject">The _es object.</param>
        /// <param name="_strFileName">Name of the _STR file.</param>
        public void Deserialize(ref ElementScreenCollection _esObject, string _strFileName)
        {
            // A file that cannot be read gives null, which the callers check.
            XmlSerializer xmlSerial = new XmlSerializer(_esObject.GetType());
            try
            {
                using (StreamReader strReader = new StreamReader(_strFileName))
                {
                    _esObject = (ElementScreenCollection)xmlSerial.Deserialize(strReader);
                }
            }
            catch (Exception) { _esObject = null; }
        }

        /// <summary>
        /// Serializes the specified _es object.
        /// </summary>
        /// <param name="_esObject">The _es object.</param>
        /// <param name="_strFileName">Name of the _STR file.</param>
        public void Serialize(ElementScreenCollection _esObject, string _strFileName)
        {
            // Creating the writer truncates the file; a failure then reaches the caller.
            XmlSerializer xmlSerial = new XmlSerializer(_esObject.GetType());
            using (StreamWriter strWriter = new StreamWriter(_strFileName))
            {
                xmlSerial.Serialize(strWriter, _esObject);
            }
        }
    }
}
