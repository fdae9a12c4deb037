/*
 * Edits one loop and deletes points from it. The constructor wraps the given LoopViewModel in a
 * PagLoopViewModel, makes it the DataContext and ViewModelSelected, and shows the loop id and
 * text. Accept writes the text back and calls Update on the wrapped loop view model rather than a
 * page-level save. Delete hands the grid's selected point to the page view model, whose
 * PointDeleted callback is forwarded to DeletePointAction.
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
    /// Interaction logic for PagLoop.xaml
    /// </summary>
    public partial class PagLoop : Page
    {
        private PagLoopViewModel _viewmodelSelected;
        public PagLoopViewModel ViewModelSelected
        {
            get { return _viewmodelSelected; }
            set { _viewmodelSelected = value; }
        }
        /// <summary>
        /// Called when the page view model deletes a point; it is read at that moment, so it may be
        /// assigned after construction.
        /// </summary>
        public EventHandler DeletePointAction;

        #region Constructores

        public PagLoop()
        {
            InitializeComponent();
            SetLanguageDictionary();
        }

        public PagLoop(LoopViewModel _viewmodelUsed)
        {
            // The view model is built before InitializeComponent so the bindings find it. The text
            // boxes are filled afterwards, once they exist.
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
            this.txtLoopId.Text = ViewModelSelected.ViewModelToUse.LoopId.ToString();
            this.txtLoopText.Text = ViewModelSelected.ViewModelToUse.LoopText;
        }

        #endregion

        #region ViewModel

        private void InitViewModel(LoopViewModel _loopViewModel)
        {
            if (_loopViewModel != null)
            {
                PagLoopViewModel _viewModelToUse = new PagLoopViewModel(_loopViewModel);
                // The lambda checks DeletePointAction on every call. With no handler assigned, the
                // callback returns without notifying anyone.
                _viewModelToUse.PointDeleted = (sender, e) =>
                {
                    if (DeletePointAction != null)
                    {
                        DeletePointAction(sender, e);
                    }
                };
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
            // Only the text is copied back. The id shown in txtLoopId is never written to the view
            // model.
            ViewModelSelected.ViewModelToUse.LoopText = txtLoopText.Text;
        }

        private void butAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateViewModel();
                // Any exception from the copy or from Update ends in the generic error window.
                ViewModelSelected.ViewModelToUse.Update();
                wndMessage mesgBox = new wndMessage("The params point has been updated correctly.");
                mesgBox.ShowDialog();

            }
            catch (Exception ex)
            {
                wndMessage mesgBox = new wndMessage("There has been an unexpected error saving the current Point");
                mesgBox.ShowDialog();
            }
        }

        private void butDeletePoint_Click(object sender, RoutedEventArgs e)
        {
            // With no grid selection the click does nothing. The cast throws InvalidCastException
            // if the selected row is not a PointViewModel.
            if (dgResume.SelectedItem != null)
            {
                PointViewModel _PointViewModelToDelete = (PointViewModel)dgResume.SelectedItem;
                ViewModelSelected.DeletePoint(_PointViewModelToDelete);
            }
        }
    }
}
