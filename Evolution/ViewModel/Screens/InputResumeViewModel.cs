/*
 * Takes a snapshot of an input collection's items for a summary view.
 */
using System.Collections.Generic;
using System.Linq;

namespace Evolution.ViewModel.Screens
{
    /// <summary>
    /// Input details resume model
    /// </summary>
    public class InputResumeViewModel
    {
        #region Public Properties

        /// <summary>
        /// Details
        /// </summary>
        public List<InputViewModel> Resume { get; set; }

        #endregion

        #region Constructor

        public InputResumeViewModel(InputCollectionViewModel _collectionVM)
        {
            // ToList copies the list, so later adds or removes in ListElems do not show here,
            // although the item objects are shared. A null ListElems throws here.
            Resume = _collectionVM.ListElems.ToList();
        }
        #endregion
    }
}
