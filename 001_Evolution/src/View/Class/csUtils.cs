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
            // The reader is only closed on success; after a parse failure the file handle stays
            // open until finalization.
            StreamReader strReader = new StreamReader(_strFileName);
            XmlSerializer xmlSerial = new XmlSerializer(_esObject.GetType());
            try
            {
                _esObject = (ElementScreenCollection)xmlSerial.Deserialize(strReader);
                strReader.Close();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Serializes the specified _es object.
        /// </summary>
        /// <param name="_esObject">The _es object.</param>
        /// <param name="_strFileName">Name of the _STR file.</param>
        public void Serialize(ElementScreenCollection _esObject, string _strFileName)
        {
            // Creating the writer truncates the file even if serialization then fails.
            StreamWriter strWriter = new StreamWriter(_strFileName);
            XmlSerializer xmlSerial = new XmlSerializer(_esObject.GetType());
            try
            {
                xmlSerial.Serialize(strWriter, _esObject);
                strWriter.Close();
            }
            catch (Exception) { }
        }
    }
}
