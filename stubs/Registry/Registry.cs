// Stand-in for the Windows registry (Microsoft.Win32.Registry), compiled into HelloEvolutionDriver
// only when the build is not on Windows. Each key is a folder and each value a file holding its
// text, under the root named by the EVOLUTION_REGISTRY_ROOT environment variable (default: the
// EvolutionRegistry folder in the temp directory). PortRecognition reads it; the panel simulator
// (stubs/PanelSimulator) writes its port there.
using System;
using System.IO;
using System.Linq;

namespace Microsoft.Win32
{
    public static class Registry
    {
        public static string Root
        {
            get
            {
                return Environment.GetEnvironmentVariable("EVOLUTION_REGISTRY_ROOT")
                    ?? Path.Combine(Path.GetTempPath(), "EvolutionRegistry");
            }
        }

        public static RegistryKey LocalMachine
        {
            get { return new RegistryKey(Path.Combine(Root, "HKEY_LOCAL_MACHINE")); }
        }
    }

    public class RegistryKey
    {
        private readonly string _folder;

        internal RegistryKey(string folder)
        {
            _folder = folder;
        }

        /// <summary>
        /// Null when the key does not exist, as in the registry.
        /// </summary>
        public RegistryKey OpenSubKey(string name)
        {
            string folder = Path.Combine(new[] { _folder }.Concat(name.Split('\\')).ToArray());
            return Directory.Exists(folder) ? new RegistryKey(folder) : null;
        }

        public string[] GetSubKeyNames()
        {
            return Directory.GetDirectories(_folder).Select(Path.GetFileName).OrderBy(x => x).ToArray();
        }

        public object GetValue(string name)
        {
            string file = Path.Combine(_folder, name);
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }
    }
}
