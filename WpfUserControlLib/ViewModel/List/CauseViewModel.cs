/*
 * Wraps one Cause for the operation view and raises no changes of its own.
 */
using WpfUserControlLib.Domain;

namespace WpfUserControlLib.ViewModel.List
{
    public class CauseViewModel : ViewModelBase
    {
        public Cause Model { get; private set; }

        public CauseViewModel(Cause model)
        {
            Model = model;
        }
    }
}
