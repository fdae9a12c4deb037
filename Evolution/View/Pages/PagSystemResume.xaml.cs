/*
 * Shows the system summary page. The constructor creates the view model and sets it as the data
 * context before InitializeComponent, so bindings resolve against it. It then loads the view
 * model's text into the wbResume browser and merges a resource dictionary chosen by the page's
 * type name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Evolution.ApplicationLayer.Culture;
using Evolution.ViewModel.Screens;

namespace Evolution.View.Pages
{
    /// <summary>
    /// Interaction logic for PagSystemResume.xaml
    /// </summary>
    public partial class PagSystemResume : Page
    {
        #region Properties

        public PagSystemResumeViewModel SystemResume { get; set; }

        #endregion

        #region Life Cycle

        public PagSystemResume()
        {
            SystemResume = new PagSystemResumeViewModel();
            this.DataContext = SystemResume;
            InitializeComponent();
            DisplayHtml(SystemResume.Text);
            SetLanguageDictionary();
        }

        #endregion

        #region Private methods

        private void DisplayHtml(string html)
        {
            // A blank page is loaded first; the Document check covers the case where no document
            // exists yet.
            wbResume.Navigate("about:blank");
            try
            {
                if (wbResume.Document != null)
                {
                    wbResume.Document.Write(string.Empty);
                }
            }
            catch (Exception e)
            {
            }
            wbResume.DocumentText = SystemResume.Text;
        }

        private void SetLanguageDictionary()
        {
            // The dictionary is looked up by the class name, PagSystemResume, so its resources
            // follow the current culture.
            this.Resources.MergedDictionaries.Add(CultureManager.GetViewDictionary(this.GetType().Name));
        }

        #endregion
    }
}
