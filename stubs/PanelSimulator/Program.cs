// Starts the panel stand-in (PanelSimulator.cs) by hand: the program then finds it as the panel.
using System;

namespace PanelSimulator
{
    public static class Program
    {
        public static void Main()
        {
            using (var simulator = new Simulator())
            {
                Console.WriteLine("{0} on {1}, registered under {2}", Simulator.Greeting, simulator.PortName, Microsoft.Win32.Registry.Root);
                Console.WriteLine("Press Enter to stop.");
                Console.ReadLine();
            }
        }
    }
}
