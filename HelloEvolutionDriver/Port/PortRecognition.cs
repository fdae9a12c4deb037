/*
 * Finds the serial port name of a USB device by looking up its vendor and product identifiers in
 * the Windows registry device enumeration tree. GetPort scans every device class under Enum for
 * entries whose name starts with the matching VID and PID, then reads the PortName value from each
 * instance's Device Parameters key. The first port found wins. An empty string means no match.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace HelloEvolutionDriver.Port
{
    public class PortRecognition
    {
        public PortRecognition()
        {

        }

        /// <summary>
        /// Takes no lookup path at all and always returns an empty string, whatever reference is
        /// passed.
        /// </summary>
        public string GetPort(string _reference)
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns the first port that ComPortNames found, or an empty string when the list is
        /// empty.
        /// </summary>
        public string GetPort(string _vid, string _pid)
        {
            string serialPort = string.Empty;
            List<string> portsNames = ComPortNames(_vid, _pid);
            if (portsNames.Count > 0)
            {
                serialPort = portsNames[0];
            }
            return serialPort;
        }

        private List<string> ComPortNames(String VID, String PID)
        {
            // The unescaped '.' matches any single character between the two identifiers, so a key
            // such as VID_1234&PID_5678 matches. Only the start is anchored, so longer names that
            // begin this way match as well.
            Regex _pattern = new Regex(String.Format("^VID_{0}.PID_{1}", VID, PID), RegexOptions.IgnoreCase);
            List<string> _usbDeviceRegistered = new List<string>();
            RegistryKey _localMachine = Registry.LocalMachine;
            RegistryKey _key = _localMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum");
            foreach (string _keyName in _key.GetSubKeyNames())
            {
                RegistryKey _subKey = _key.OpenSubKey(_keyName);
                foreach (string _subKeyName in _subKey.GetSubKeyNames())
                {
                    if (_pattern.Match(_subKeyName).Success)
                    {
                        RegistryKey _device = _subKey.OpenSubKey(_subKeyName);
                        foreach (string _instanceName in _device.GetSubKeyNames())
                        {
                            RegistryKey _deviceParameters = _device.OpenSubKey(_instanceName).OpenSubKey("Device Parameters");
                            // Every instance of a matching device that has Device Parameters is
                            // added, including ones not currently plugged in, in registry
                            // enumeration order.
                            if (_deviceParameters != null)
                            {
                                _usbDeviceRegistered.Add((string)_deviceParameters.GetValue("PortName"));
                            }
                        }
                    }
                }
            }

            return _usbDeviceRegistered;
        }
    }
}
