/*
 * Takes a snapshot of an output collection's items for a summary view.
 */
using System.Collections.Generic;
using System.Linq;

namespace Evolution.ViewModel.Screens
{
    /// <summary>
    /// Output details resume model
    /// </summary>
    public class OutputResumeViewModel
    {
        #region Public Properties

        /// <summary>
        /// Details
        /// </summary>
        public List<OutputViewModel> Resume { get; set; }

        #endregion

        #region Constructor

        public OutputResumeViewModel(OutputCollectionViewModel _collectionVM)
        {
            // ToList copies the list, so later adds or removes in ListElems do not show here,
            // although the item objects are shared. A null ListElems throws here.
            Resume = _collectionVM.ListElems.ToList();
        }
        #endregion
    }
}
