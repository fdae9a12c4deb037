/*
 * Edits one point. The constructor wraps the given PointViewModel in a PagPointViewModel, makes it
 * the DataContext and ViewModelSelected, and fills the id, text, type, zone and predefined-values
 * controls. Unlike the input and output pages, a missing zone match yields no selection instead of
 * an exception, and saving then keeps the point's zone. Accept copies the text and zone back,
 * calls SaveModel and reports the outcome.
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
    /// Interaction logic for PagPoint.xaml
    /// </summary>
    public partial class PagPoint : Page
    {
        private PagPointViewModel _viewmodelSelected;
        public PagPointViewModel ViewModelSelected
        {
            get { return _viewmodelSelected; }
            set { _viewmodelSelected = value; }
        }

        #region Constructores

        public PagPoint()
        {
            InitializeComponent();
            SetLanguageDictionary();
        }

        public PagPoint(PointViewModel _viewmodelUsed)
        {
            // InitViewModel runs before InitializeComponent so the bindings see the DataContext.
            // The argument must be non-null, because InitComponentsValues reads ViewModelSelected.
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
            txtPointId.Text = ViewModelSelected.Model.pointId.ToString();
            txtPointText.Text = ViewModelSelected.Model.pointText;
            // Reads Model.PointType.description, so the point needs a non-null PointType or the
            // constructor throws NullReferenceException.
            txtPointType.Text = ViewModelSelected.Model.PointType.description;
            if (cmbZone.Items.Count > 0)
            {
                // FirstOrDefault returns null when no zone has the model's idZone. Assigning null
                // leaves the combo box with no selection.
                ZoneViewModel zone = ViewModelSelected.AvailableZones.Where(x => x.Model.idZone == ViewModelSelected.Model.idZone).FirstOrDefault();
                cmbZone.SelectedItem = zone;
            }
            // Passes the page view model's PredefinedValues to the deoPredefinedValues control,
            // which exists only after InitializeComponent.
            deoPredefinedValues.SetDescriptors(ViewModelSelected.PredefinedValues);
        }

        #endregion

        #region ViewModel

        private void InitViewModel(PointViewModel _pointViewModel)
        {
            if (_pointViewModel != null)
            {
                PagPointViewModel _viewModelToUse = new PagPointViewModel(_pointViewModel);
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
            ViewModelSelected.ViewmodelOrigin.PointText = txtPointText.Text;
            // With no zone selected, including after the FirstOrDefault miss above, the point
            // keeps its zone and the text is still saved.
            if (cmbZone.SelectedItem != null)
            {
                ViewModelSelected.ViewmodelOrigin.PointZone = ((ZoneViewModel)cmbZone.SelectedItem).Model.idZone;
            }
        }


        #region EventHandlers
        private void butAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The text and zone are copied before SaveModel so the save includes them. Any
                // failure shows the generic error window.
                UpdateViewModel();
                ViewModelSelected.SaveModel();
                wndMessage mesgBox = new wndMessage("The params point has been updated correctly.");
                mesgBox.ShowDialog();

            }
            catch (Exception ex)
            {
                wndMessage mesgBox = new wndMessage("There has been an unexpected error saving the current Point");
                mesgBox.ShowDialog();
            }
        }

        #endregion
    }
}
