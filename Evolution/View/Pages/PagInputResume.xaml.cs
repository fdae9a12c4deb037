/*
 * Builds a summary page for an input collection. The collection is wrapped in an
 * InputResumeViewModel and set as DataContext before the XAML loads, so its bindings resolve
 * against it. The culture dictionary for this page is merged last.
 */
using System.Windows;
using System.Windows.Controls;
using Evolution.ViewModel.Screens;
using Evolution.ApplicationLayer.Culture;
using Evolution.View.Class; 

namespace Evolution.View.Pages
{
	/// <summary>
	/// Interaction logic for PagInputResume.xaml
	/// </summary>
	public partial class PagInputResume : Page
	{
		private InputResumeViewModel _viewmodelSelected;

		/// <summary>
		/// Holds the same view model that is set as DataContext. It stays null when the page is
		/// built with a null collection, and the DataContext is then left unset.
		/// </summary>
		public InputResumeViewModel ViewModelSelected
		{
			get { return _viewmodelSelected; }
			set { _viewmodelSelected = value; }
		}
	
		public PagInputResume(InputCollectionViewModel _inputCollectionViewModel)
		{
			InitComponentsValues(_inputCollectionViewModel);
			InitializeComponent();
			SetLanguageDictionary();
		}

		private void InitComponentsValues(InputCollectionViewModel _inputCollectionVM)
		{
			InitViewModel(_inputCollectionVM);
		}

		private void InitViewModel(InputCollectionViewModel _inputCollectionVM)
		{
			if (_inputCollectionVM != null)
            {
				InputResumeViewModel inputResViewModel = new InputResumeViewModel(_inputCollectionVM);
				this.DataContext = inputResViewModel;
				ViewModelSelected = inputResViewModel; 
			}
		}
        private void SetLanguageDictionary()
        {
            // The dictionary is looked up by the runtime class name, here "PagInputResume".
            Resources.MergedDictionaries.Add(CultureManager.GetViewDictionary(this.GetType().Name));
        }
	}
}
