/*
 * Checks that the WPF start-up resources agree with one another. The tests read the main window's
 * screen list from XML, the English and Spanish language dictionaries, the view XAML files and the
 * compiled resources of the custom controls assembly. They then assert that each caption a screen
 * or view looks up exists in both dictionaries and that the control views are packed under the
 * paths their code loads them from.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Evolution.View.Class;
using Xunit;

namespace Evolution.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Maps a path relative to the solution folder to a full path, which lets the tests open
        /// the XAML source files and not only build output.
        /// </summary>
        internal static string SourceFile(string relativePath)
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the test output folder one parent at a time, and relies on
            // Evolution.sln being in one of the folders above it.
            while (!File.Exists(Path.Combine(dir.FullName, "Evolution.sln")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, relativePath);
        }

        [Fact]
        public void MenuListsTheSixScreensWithCaptionsInBothLanguages()
        {
            var screens = new ElementScreenCollection();
            new csUtils().Deserialize(ref screens, "Resources/Screens/MainWindow.xml");

            // Screens are compared in their order value, not in the order the XML lists them.
            var names = screens.collection.OrderBy(x => x.order).Select(x => x.name).ToArray();
            Assert.Equal(new[] { "butDataSource", "butPanelInfo", "butInventory", "butZones", "butAlarms", "butTestUSB" }, names);
            foreach (var dictionary in new[] { "MainWindow.xaml", "MainWindow.es.xaml" })
            {
                XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
                // Dictionary entries are found by their x:Key attribute in the XAML namespace.
                var keys = XDocument.Load(SourceFile("Evolution/Resources/Languages/" + dictionary)).Root.Elements().Select(e => (string)e.Attribute(x + "Key"));
                // A screen description names a dictionary key wrapped in '#' marks, so the marks
                // are trimmed before the key is looked up.
                Assert.All(screens.collection, s => Assert.Contains(s.description.Trim('#'), keys));
            }
        }

        [Fact]
        public void ControlViewsAreCompiledWhereTheirCodeLoadsThem()
        {
            var assembly = typeof(WpfCustomControls.ElementOptions.ElementOptionCollection).Assembly;
            using var reader = new ResourceReader(assembly.GetManifestResourceStream("WpfCustomControls.g.resources"));
            // WPF stores compiled views in the assembly's g.resources under lower-case paths
            // ending in .baml, and images under their own paths.
            var names = reader.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToList();

            Assert.Contains("buttons/icontext.baml", names);
            Assert.Contains("checkbox/dynamiccheckbox.baml", names);
            Assert.Contains("dropdownlist/dynamicdropdownlist.baml", names);
            Assert.Contains("elementoptions/dynamicelementsoption.baml", names);
            Assert.Contains("optionbutton/dynamicoptionbutton.baml", names);
            Assert.Contains("resources/img/defaulttraspicon.png", names);
        }

        [Fact]
        public void EveryCaptionAViewLooksUpIsInBothOfItsDictionaries()
        {
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            string src = SourceFile("Evolution");
            // Dictionaries under Languages are left out, so that a dictionary cannot be taken for
            // the view that shares its name.
            var views = Directory.GetFiles(src, "*.xaml", SearchOption.AllDirectories).Where(f => !f.Contains("Languages")).ToList();
            // Each English dictionary is taken as the base, and its Spanish twin is found by
            // swapping the extension for .es.xaml.
            foreach (var dictionary in Directory.GetFiles(Path.Combine(src, "Resources/Languages"), "*.xaml").Where(f => !f.EndsWith(".es.xaml")))
            {
                string name = Path.GetFileNameWithoutExtension(dictionary);
                // The view with the same file name as the dictionary is the one that uses it;
                // Single throws if there is none or more than one.
                string view = File.ReadAllText(views.Single(f => Path.GetFileNameWithoutExtension(f) == name));
                foreach (var file in new[] { dictionary, Path.ChangeExtension(dictionary, ".es.xaml") })
                {
                    var keys = XDocument.Load(file).Root.Elements().Select(e => (string)e.Attribute(x + "Key")).ToList();
                    // Each key the view uses through a DynamicResource markup must be defined in
                    // the dictionary.
                    Assert.All(Regex.Matches(view, @"\{DynamicResource (\w+)\}").Select(m => m.Groups[1].Value), key => Assert.Contains(key, keys));
                }
            }
        }
    }
}
