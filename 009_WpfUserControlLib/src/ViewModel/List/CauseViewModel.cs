using WpfUserControlLib.Domain;

namespace WpfUserControlLib.ViewModel.List
{
    public class CauseViewModel : ViewModelBase
    {
        public Cause Model { get; private set; }

        public int LastId
        {
            get { return Model.LastId; }
        }

        public CauseViewModel(Cause model)
        {
            Model = model;
        }
    }
}
