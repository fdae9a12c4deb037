/*
 * Edits one input. The constructor wraps the given InputViewModel in a PagInputViewModel, makes it
 * the DataContext and ViewModelSelected, and copies its id, description and zone into the
 * controls. On accept, the text and the chosen zone go back to the wrapped view model, SaveModel
 * runs, and a message window reports success or failure.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Evolution.ViewModel.Screens;
using Evolution.View.Screens;
using Evolution.ApplicationLayer.Culture;


namespace Evolution.View.Pages
{
    /// <summary>
    /// Interaction logic for PagInput.xaml
    /// </summary>
    public partial class PagInput : Page
    {
        private PagInputViewModel _viewmodelSelected;
        public PagInputViewModel ViewModelSelected
        {
            get { return _viewmodelSelected; }
            set { _viewmodelSelected = value; }
        }

        #region Constructores

        public PagInput()
        {
            InitializeComponent();
            SetLanguageDictionary();
        }

        public PagInput(InputViewModel _viewmodelUsed)
        {
            // The DataContext is set before InitializeComponent builds the bindings. Control
            // values are filled after it, because the named controls exist only then.
            InitViewModel(_viewmodelUsed);
            InitializeComponent();
            InitComponentsValues();
            SetLanguageDictionary();
        }

        #endregion

        #region Gestion de eventos

        private void InitComponentsValues()
        {
            //Values from the ViewModel
            txtInputId.Text = ViewModelSelected.ViewmodelOrigin.InputId.ToString();
            txtInputText.Text = ViewModelSelected.Model.description;
            if (cmbZone.Items.Count > 0)
            {
                // First throws InvalidOperationException out of the constructor when no zone has
                // the model's idZone.
                ZoneViewModel zone = ViewModelSelected.AvailableZones.Where(x => x.Model.idZone == ViewModelSelected.Model.idZone).First();
                cmbZone.SelectedItem = zone;
            }
        }

        #endregion

        #region ViewModel

        private void InitViewModel(InputViewModel _inputViewModel)
        {
            if (_inputViewModel != null)
            {
                PagInputViewModel _viewModelToUse = new PagInputViewModel(_inputViewModel);
                this.DataContext = _viewModelToUse;
                ViewModelSelected = _viewModelToUse;
            }

        }

        #endregion

        #region Interface language localization

        /// <summary>
        /// Merges into the page resources the dictionary looked up by the runtime type name, here
        /// "PagInput".
        /// </summary>
        private void SetLanguageDictionary()
        {
            // Set the dictionary of this view...
            this.Resources.MergedDictionaries.Add(CultureManager.GetViewDictionary(this.GetType().Name));
        }

        #endregion

        private void UpdateViewModel()
        {
            //Update specific ViewmodelExtension attributes.
            ViewModelSelected.ViewmodelOrigin.Description = txtInputText.Text;
            // With no zone selected, this cast chain throws. The click handler catches it before
            // SaveModel, so nothing is saved.
            ViewModelSelected.ViewmodelOrigin.InputZone = ((ZoneViewModel)cmbZone.SelectedItem).Model.idZone;
        }

        private void butAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Copying the controls first makes SaveModel persist what was typed. Any exception
                // from either step shows a fixed error text.
                UpdateViewModel();
                ViewModelSelected.SaveModel();
                wndMessage mesgBox = new wndMessage("The params input has been updated correctly.");
                mesgBox.ShowDialog();

            }
            catch (Exception ex)
            {
                wndMessage mesgBox = new wndMessage("There has been an unexpected error saving the current Input");
                mesgBox.ShowDialog();
            }
        }
    }


}
