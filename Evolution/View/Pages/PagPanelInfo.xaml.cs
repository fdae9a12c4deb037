/*
 * Edits the panel details of a network directly on the given NetworkViewModel, with no
 * page-specific wrapper. The constructor sets it as DataContext and ViewModelSelected and fills
 * the id, text, phone, installation and owner boxes. Accept copies the four editable fields back
 * and calls SaveModel on that same object, so the edits land on the caller's view model even if
 * saving fails.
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
    /// Interaction logic for PagPanelInfo.xaml
    /// </summary>
    public partial class PagPanelInfo : Page
    {
        private NetworkViewModel _viewmodelSelected;
        public NetworkViewModel ViewModelSelected
        {
            get { return _viewmodelSelected; }
            set { _viewmodelSelected = value; }
        }

        #region Constructores

        public PagPanelInfo()
        {
            InitializeComponent();
            SetLanguageDictionary();
        }

        public PagPanelInfo(NetworkViewModel _viewmodelUsed)
        {
            if (_viewmodelUsed != null)
            {
                // The caller's view model itself becomes the DataContext. InitComponentsValues
                // below requires it to be non-null.
                this.DataContext = _viewmodelUsed;
                ViewModelSelected = _viewmodelUsed;
            }
            InitializeComponent();
            InitComponentsValues();
            SetLanguageDictionary();
        }

        #endregion

        #region Gestion de eventos

        /// <summary>
        /// Fills the five boxes from ViewModelSelected. PanelId is shown, but UpdateViewModel never
        /// writes it back.
        /// </summary>
        private void InitComponentsValues()
        {
            //Values from the ViewModel
            txtPanelId.Text = ViewModelSelected.PanelId.ToString();
            txtPanelText.Text = ViewModelSelected.PanelText;
            txtContactPhone.Text = ViewModelSelected.ContactPhone;
            txtInstallation.Text = ViewModelSelected.Installation;
            txtOwner.Text = ViewModelSelected.Owner;
        }

        #endregion

        #region Interface language localization

        private void SetLanguageDictionary()
        {
            // Set the dictionary of this view...
            this.Resources.MergedDictionaries.Add(CultureManager.GetViewDictionary(this.GetType().Name));
        }

        #endregion

        /// <summary>
        /// Copies all four text boxes unconditionally, so an emptied box overwrites the stored
        /// value with an empty string.
        /// </summary>
        private void UpdateViewModel()
        {
            //Update specific ViewmodelExtension attributes.
            ViewModelSelected.PanelText = txtPanelText.Text;
            ViewModelSelected.Owner = txtOwner.Text;
            ViewModelSelected.Installation = txtInstallation.Text;
            ViewModelSelected.ContactPhone = txtContactPhone.Text;
            
        }

        #region Eventhandlers

        private void butAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateViewModel();
                // UpdateViewModel has already changed the shared NetworkViewModel when SaveModel
                // runs, so a failed save leaves those values in memory.
                ViewModelSelected.SaveModel();
                wndMessage mesgBox = new wndMessage("The params networks has been updated correctly.");
                mesgBox.ShowDialog();
                
            }
            catch (Exception ex)
            {
                wndMessage mesgBox = new wndMessage("There has been an unexpected error saving the current Network");
                mesgBox.ShowDialog();
            }
        }

        #endregion
    }
}
