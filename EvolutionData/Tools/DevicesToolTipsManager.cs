/*
 * Loads per-device tooltip data from an XML file into the DevicesToolTips classes, whose
 * XmlElement names match the file's elements, and answers lookups against it. The manager reads
 * the file once in its constructor and keeps the result for its lifetime. Every lookup picks the
 * input or output section and takes the first entry whose trimmed Type equals the trimmed type
 * argument. When the data or either section is missing, each lookup returns a neutral value, an
 * empty string or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

namespace EvolutionData.Tools
{
    /// <summary>
    /// PossibleValues holds the comma-separated ports accepted for the type, and Text may contain a
    /// backslash followed by n, which is shown as a line break.
    /// </summary>
    [XmlRoot(ElementName = "DeviceToolTip")]
    public class DeviceToolTip
    {
        [XmlElement(ElementName = "Type")]
        public string Type { get; set; }
        [XmlElement(ElementName = "Text")]
        public string Text { get; set; }
        [XmlElement(ElementName = "PossibleValues")]
        public string PossibleValues { get; set; }
    }

    [XmlRoot(ElementName = "InputDevices")]
    public class InputDevices
    {
        /// <summary>
        /// XmlElement on a list maps each repeated DeviceToolTip element directly under
        /// InputDevices to one entry, with no wrapping array element.
        /// </summary>
        [XmlElement(ElementName = "DeviceToolTip")]
        public List<DeviceToolTip> DeviceToolTip { get; set; }
    }

    [XmlRoot(ElementName = "OutputDevices")]
    public class OutputDevices
    {
        [XmlElement(ElementName = "DeviceToolTip")]
        public List<DeviceToolTip> DeviceToolTip { get; set; }
    }

    [XmlRoot(ElementName = "DevicesToolTips")]
    public class DevicesToolTips
    {
        [XmlElement(ElementName = "InputDevices")]
        public InputDevices InputDevices { get; set; }
        [XmlElement(ElementName = "OutputDevices")]
        public OutputDevices OutputDevices { get; set; }
    }

    public class DevicesToolTipsManager
    {
        private DevicesToolTips DeviceToolTips { get; set; }

        /// <summary>
        /// Any read or parse failure in Load propagates, so construction fails instead of yielding
        /// an empty manager.
        /// </summary>
        public DevicesToolTipsManager()
        {
            //Carga Tooltips
            DeviceToolTips = Load();
        }

        /// <summary>
        /// Recupera los datos para mostrar el tooltip
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isInputType"></param>
        /// <returns></returns>
        public string GetToolTipDescription(string type, bool isInputType)
        {
            string sToolTipDescription = string.Empty;

            // Both sections must be present even though only one is searched.
            if (DeviceToolTips == null || DeviceToolTips.InputDevices == null || DeviceToolTips.OutputDevices == null)
            {
                return sToolTipDescription;
            }

            // Matching is case-sensitive after trimming, so " Door " matches "Door" but "door"
            // does not.
            DeviceToolTip dtt = (isInputType ? DeviceToolTips.InputDevices.DeviceToolTip.FirstOrDefault(x => x.Type.Trim() == type.Trim()) :
                DeviceToolTips.OutputDevices.DeviceToolTip.FirstOrDefault(x => x.Type.Trim() == type.Trim()));

            if (dtt != null)
            {
                // Turns the two-character sequence backslash-n stored in the XML text into a real
                // line break.
                sToolTipDescription = dtt.Text.Replace("\\n", "\n");
            }

            return sToolTipDescription;
        }

        /// <summary>
        /// Se comprueba que el puerto es correcto en función del Device Type
        /// </summary>
        /// <param name="type"></param>
        /// <param name="port"></param>
        /// <param name="isInputType"></param>
        /// <returns></returns>
        public string IsCorrectPort(string type, int port, bool isInputType)
        {
            // Returns an empty string when the port is valid and also when the type or the data is
            // missing, so only a non-empty result signals an error.
            string sMessage = string.Empty;

            if (DeviceToolTips == null || DeviceToolTips.InputDevices == null || DeviceToolTips.OutputDevices == null)
            {
                return sMessage;
            }

            DeviceToolTip dtt = (isInputType ? DeviceToolTips.InputDevices.DeviceToolTip.FirstOrDefault(x => x.Type.Trim() == type.Trim()) :
                DeviceToolTips.OutputDevices.DeviceToolTip.FirstOrDefault(x => x.Type.Trim() == type.Trim()));

            if (dtt != null)
            {
                // A type with PossibleValues "1,2,3" accepts ports 1, 2 and 3, and one with none
                // accepts no port; any entry that is not an integer makes Convert.ToInt32 throw.
                string[] saPossiblePorts = dtt.PossibleValues != null ? dtt.PossibleValues.Split(',') : new string[0];

                bool bExistPort = false;

                foreach (string sPort in saPossiblePorts)
                {
                    if (Convert.ToInt32(sPort) == port)
                    {
                        bExistPort = true;
                        break;
                    }
                }

                if (!bExistPort)
                {
                    // e.g. port 5 for a type whose PossibleValues is "1,2,3" produces this
                    // message.
                    sMessage = string.Format("Value {0} is not a correct value for Port field of Device Type {1}.\nReview tooltip to see correct values.", port, type);
                }
            }

            return sMessage;
        }

        /// <summary>
        /// Reports whether the chosen section has an entry for the type; no port is examined.
        /// </summary>
        public bool ExistPort(string type, bool isInputType)
        {
            bool bExistPort = false;

            if (DeviceToolTips == null || DeviceToolTips.InputDevices == null || DeviceToolTips.OutputDevices == null)
            {
                return bExistPort;
            }

            bExistPort = (isInputType ? DeviceToolTips.InputDevices.DeviceToolTip.FirstOrDefault(x => x.Type.Trim() == type.Trim()) :
                DeviceToolTips.OutputDevices.DeviceToolTip.FirstOrDefault(x => x.Type.Trim() == type.Trim())) != null;

            return bExistPort;
        }

        /// <summary>
        /// Carga los tooltips desde un archivo xml
        /// </summary>
        /// <returns></returns>
        private DevicesToolTips Load()
        {
            DevicesToolTips deviceToolTips = new DevicesToolTips();

            try
            {
                XmlSerializer reader = new XmlSerializer(typeof(DevicesToolTips));
                // The relative path resolves against the process's current working directory.
                using (StreamReader file = new StreamReader(@"./Resource/Documents/DevicesToolTips.xml"))
                {
                    deviceToolTips = (DevicesToolTips)reader.Deserialize(file);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return deviceToolTips;
        }
    }
}
