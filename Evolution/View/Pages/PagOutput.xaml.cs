/*
 * Edits one output. The constructor wraps the given OutputViewModel in a PagOutputViewModel, makes
 * it the DataContext and ViewModelSelected, and copies its id, description and zone into the
 * controls. Accept writes the text and chosen zone back to the wrapped view model, calls
 * SaveModel, and reports success or failure in a message window.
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
    /// Interaction logic for PagOutput.xaml
    /// </summary>
    public partial class PagOutput : Page
    {
        private PagOutputViewModel _viewmodelSelected;
        public PagOutputViewModel ViewModelSelected
        {
            get { return _viewmodelSelected; }
            set { _viewmodelSelected = value; }
        }

        #region Constructores

        public PagOutput()
        {
            InitializeComponent();
            SetLanguageDictionary();
        }

        public PagOutput(OutputViewModel _viewmodelUsed)
        {
            // InitViewModel runs before InitializeComponent so the bindings see the DataContext.
            // InitComponentsValues runs after it, once the named controls are assigned. The
            // argument must be non-null, since InitComponentsValues reads ViewModelSelected.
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
            txtOutputId.Text = ViewModelSelected.ViewmodelOrigin.OutputId.ToString();
            txtOutputText.Text = ViewModelSelected.Model.description;
            if (cmbZone.Items.Count > 0)
            {
                // A selection is attempted only when the combo box has items. First then needs a
                // matching zone: for example, a model idZone of 3 needs a zone with idZone 3 in
                // AvailableZones, otherwise it throws.
                ZoneViewModel zone = ViewModelSelected.AvailableZones.Where(x => x.Model.idZone == ViewModelSelected.Model.idZone).First();
                cmbZone.SelectedItem = zone;
            }
        }

        #endregion

        #region ViewModel

        private void InitViewModel(OutputViewModel _outputViewModel)
        {
            if (_outputViewModel != null)
            {
                PagOutputViewModel _viewModelToUse = new PagOutputViewModel(_outputViewModel);
                this.DataContext = _viewModelToUse;
                ViewModelSelected = _viewModelToUse;
            }

        }

        #endregion

        #region Interface language localization

        private void SetLanguageDictionary()
        {
            // Set the dictionary of this view...
            this.Resources.MergedDictionaries.Add(CultureManager.GetViewDictionary(this.GetType().Name));
        }

        #endregion

        private void UpdateViewModel()
        {
            //Update specific ViewmodelExtension attributes.
            ViewModelSelected.ViewmodelOrigin.Description = txtOutputText.Text;
            // Casting a null SelectedItem throws here, so an output with no chosen zone is never
            // saved.
            ViewModelSelected.ViewmodelOrigin.OutputZone = ((ZoneViewModel)cmbZone.SelectedItem).Model.idZone;
        }

        private void butAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateViewModel();
                ViewModelSelected.SaveModel();
                wndMessage mesgBox = new wndMessage("The params output has been updated correctly.");
                mesgBox.ShowDialog();
                
            }
            catch (Exception ex)
            {
                wndMessage mesgBox = new wndMessage("There has been an unexpected error saving the current Output");
                mesgBox.ShowDialog();
            }
        }
    }


}
