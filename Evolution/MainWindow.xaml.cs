/*
 * Builds the main menu from an XML list of screen elements and opens the matching screen window
 * when a menu entry is double-clicked. The constructor first merges a culture dictionary for this
 * window and sets a MainWindowViewModel as data context. It then loads the elements, sorts them
 * and adds one IconText button per element to lvMain. On double-click the button's name is mapped
 * to a window type, which is created with the shared view model and shown modally.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Reflection;
using Evolution.ViewModel.Screens;
using WpfCustomControls.Buttons;
using Evolution.View.Class;
using Evolution.ApplicationLayer.Culture;

namespace Evolution
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		#region Constants

		/// <summary>
		/// Builds type names, e.g. namespace "Evolution" plus this prefix plus "Sales" gives
		/// "Evolution.View.Screens.wndSales".
		/// </summary>
		private const string SCREEN_PREFIX = ".View.Screens.wnd";

	    #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public MainWindow()
        {
            // Merged before InitializeComponent so that XAML lookups and the "#key#" descriptions
            // in AddListViewItem resolve against the culture dictionary.
            this.SetLanguageDictionary();
            this.DataContext = new MainWindowViewModel();
            InitializeComponent();
            // Runs after InitializeComponent because lvMain exists only once the XAML has loaded.
            this.InitScreenElements();
        }
        #endregion

        #region Module Methods

        private void butIconText_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            // The same view model instance is handed to every screen opened from the menu.
            MainWindowViewModel mwvm = this.DataContext as MainWindowViewModel;
            // Only the leading "but" is removed, so a screen name containing "but" keeps it.
            String name = ((IconText)sender).Name;
            if (name.StartsWith("but"))
            {
                name = name.Substring("but".Length);
            }
            String TypeName = this.GetType().Namespace + SCREEN_PREFIX + name;
            try
            {
                // With a name that is not assembly-qualified, Type.GetType returns null when no
                // type matches, and then nothing opens and no message is shown.
                Type TheType = Type.GetType(TypeName);
                if (TheType != null)
                {
                    // The screen needs a constructor that takes the view model. Exceptions thrown
                    // inside it arrive wrapped by reflection, which is why the catch prefers the
                    // inner message.
                    Window NewWindow = (Window)Activator.CreateInstance(TheType, new Object[] { mwvm });
                    NewWindow.ShowInTaskbar = true;
                    // ShowDialog blocks until the screen closes, so the wait cursor stays on the
                    // main window until then.
                    NewWindow.ShowDialog();
                }
            }
            catch (Exception exc)
            {
                String errMessage = String.Empty;

                if (exc.InnerException != null)
                {
                    errMessage = exc.InnerException.Message;
                }
                else
                {
                    errMessage = exc.Message;
                }
                MessageBox.Show("Error unexpected:" + errMessage);
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
            }
        }
        /// <summary>
        /// Agrega items de menú en el menú principal
        /// </summary>
        private ListViewItem AddListViewItem(ElementScreen _esCurrent)
        {
            ListViewItem lvRet = new ListViewItem();
            IconText iconTextButton = new IconText();
            iconTextButton.Name = _esCurrent.name;

            iconTextButton.Width = _esCurrent.elementSize.width;
            iconTextButton.Height = _esCurrent.elementSize.height;
            // A description such as "#lblSales#" becomes the resource key "lblSales". FindResource
            // throws if that key is missing.
            if (_esCurrent.description.StartsWith("#") && _esCurrent.description.EndsWith("#"))
            {
                iconTextButton.strButtonText = (String)this.FindResource(_esCurrent.description.Replace("#", ""));
            }
            else
            {
                iconTextButton.strButtonText = _esCurrent.description;
            }
            iconTextButton.ToolTip = _esCurrent.help;
            iconTextButton.imgBut = _esCurrent.iconpath;
            // The button's Name, taken from the element, is what the handler turns into a screen
            // type.
            iconTextButton.MouseDoubleClick += new MouseButtonEventHandler(this.butIconText_MouseDoubleClick);
            iconTextButton.DataContext = iconTextButton;

            lvRet.Content = iconTextButton;

            return lvRet;
        }
        /// <summary>
        /// Carga los componentes de la pantalla principal
        /// </summary>
        private void InitScreenElements()
        {
            ElementScreenCollection _colElements = new ElementScreenCollection();

            if (this.ReadScreenElements(ref _colElements))
            {
                // Elements appear in ascending order value. OrderBy is stable, so ties keep the
                // file's order.
                var elems = _colElements.collection.OrderBy(elem => elem.order);
                for (Int32 elemIdx = 0; elemIdx < elems.Count(); elemIdx++)
                {
                    ElementScreen esCurrent = elems.ElementAt(elemIdx);
                    ListViewItem lvi = this.AddListViewItem(esCurrent);
                    this.lvMain.Items.Add(lvi);
                }
            }
        }

       /// <summary>
        /// Reads the XML file and fetch records corresponding to that file
        /// </summary>
        bool ReadScreenElements(ref ElementScreenCollection _colElements)
        {
            csUtils xmlSerializer = new csUtils();
            String fileName = ".\\Resources\\Screens\\MainWindow.xml";

            // The ref lets Deserialize replace the collection. Only a null result stops the menu
            // from loading.
            xmlSerializer.Deserialize(ref _colElements, fileName);

            return _colElements != null;
        }

        private void SetLanguageDictionary()
		{
			// The dictionary is looked up by this window's type name, "MainWindow".
			this.Resources.MergedDictionaries.Add(
			CultureManager.GetViewDictionary(this.GetType().Name));
		}
        #endregion
    }
}
