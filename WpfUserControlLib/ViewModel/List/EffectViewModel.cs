using WpfUserControlLib.Domain;

namespace WpfUserControlLib.ViewModel.List
{
    /// <summary>
    /// Model stays null until an effect is dropped on the edition panel.
    /// </summary>
    public class EffectViewModel : ViewModelBase
    {
        private Effect _model;

        public Effect Model
        {
            get { return _model; }
            set
            {
                _model = value;
                NotifyPropertyChanged("Model");
            }
        }

        public EffectViewModel(Effect model)
        {
            _model = model;
        }
    }
}
