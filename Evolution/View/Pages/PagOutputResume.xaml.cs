/*
 * Shows a summary built from an OutputCollectionViewModel. The constructor wraps it in an
 * OutputResumeViewModel, which becomes the DataContext and ViewModelSelected, then loads the XAML
 * and the language dictionary. No code here writes anything back.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Evolution.ViewModel.Screens;
using Evolution.View.Screens;
using Evolution.ApplicationLayer.Culture;

namespace Evolution.View.Pages
{
    /// <summary>
    /// Interaction logic for PagOutputResume.xaml
    /// </summary>
    public partial class PagOutputResume : Page
    {
        private OutputResumeViewModel _viewmodelSelected;
        public OutputResumeViewModel ViewModelSelected
        {
            get { return _viewmodelSelected; }
            set { _viewmodelSelected = value; }
        }

        public PagOutputResume(OutputCollectionViewModel _outputCollectionViewModel)
        {
            // InitComponentsValues only creates the view model, so it runs before
            // InitializeComponent and the bindings find the DataContext. A null collection leaves
            // both the DataContext and ViewModelSelected unset.
            InitComponentsValues(_outputCollectionViewModel);
            InitializeComponent();
            SetLanguageDictionary();
        }

        private void InitComponentsValues(OutputCollectionViewModel _outputCollectionVM)
        {
            //Values from the ViewModel
            InitViewModel(_outputCollectionVM);
        }

        #region ViewModel

        private void InitViewModel(OutputCollectionViewModel _outputCollectionVM)
        {
            if (_outputCollectionVM != null)
            {
                OutputResumeViewModel _viewModelToUse = new OutputResumeViewModel(_outputCollectionVM);
                this.DataContext = _viewModelToUse;
                ViewModelSelected = _viewModelToUse;
            }

        }
        #endregion
    

        #region Interface language localization

        /// <summary>
        /// The dictionary is chosen by the runtime type name, so a subclass would load its own
        /// dictionary instead of the one for "PagOutputResume".
        /// </summary>
        private void SetLanguageDictionary()
        {
            // Set the dictionary of this view...
            this.Resources.MergedDictionaries.Add(CultureManager.GetViewDictionary(this.GetType().Name));
        }

        #endregion


    }
}
