/*
 * Wraps the operation's Operator instance for the view, without raising change notifications.
 */
using WpfUserControlLib.Domain;

namespace WpfUserControlLib.ViewModel.List
{
    public class OperatorViewModel : ViewModelBase
    {
        public Operator Model { get; private set; }

        public OperatorViewModel(Operator model)
        {
            Model = model;
        }
    }
}
