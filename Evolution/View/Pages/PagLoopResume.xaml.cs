/*
 * Shows an HTML summary for a loop collection in an embedded browser control. The network id of
 * the collection's first element selects the data for a PagLoopResumeViewModel, which becomes
 * DataContext before the XAML loads. Once wbResume exists, the view model's Text is rendered, and
 * the culture dictionary is merged last.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Evolution.ViewModel.Screens;
using Evolution.ApplicationLayer.Culture;

namespace Evolution.View.Pages
{
	/// <summary>
	/// Interaction logic for PagLoopResume.xaml
	/// </summary>
	public partial class PagLoopResume : Page
	{
		public PagLoopResumeViewModel LoopResumeViewModel { get; set; }

        public PagLoopResume(LoopCollectionViewModel _loopCollectionViewModel)
		{
            InitComponentsValues(_loopCollectionViewModel);
			InitializeComponent();
            DisplayHtml(LoopResumeViewModel.Text);
            SetLanguageDictionary();
        }

        private void InitComponentsValues(LoopCollectionViewModel _loopCollectionViewModel)
        {
            // ListElems must hold at least one element. Only the first element's idNetwork is
            // read, and it must convert to an int.
            int _currentLoop = Convert.ToInt32(_loopCollectionViewModel.ListElems[0].LoopModel.idNetwork);

            LoopResumeViewModel = new PagLoopResumeViewModel(_currentLoop);
            this.DataContext = LoopResumeViewModel;
        }
        private void SetLanguageDictionary()
        {
            Resources.MergedDictionaries.Add(CultureManager.GetViewDictionary(this.GetType().Name));
        }
        private void DisplayHtml(string html)
        {
            wbResume.Navigate("about:blank");
            // Clearing the current document is best effort: any exception from writing is
            // swallowed, so the new text below is still assigned.
            try
            {
                if (wbResume.Document != null)
                {
                    wbResume.Document.Write(string.Empty);
                }
            }
            catch (Exception)
            {
            }
            wbResume.DocumentText = LoopResumeViewModel.Text; 
        }
    }
}
