/*
 * Carries one message text for display; the parameterless constructor starts it as an empty string
 * rather than null.
 */
namespace Evolution.ViewModel.Screens
{
    public class MessageViewModel
    {
        #region Properties

        public string Message
        {
            get;
            set;
        }

        #endregion Properties

        #region Constructors

        public MessageViewModel()
        {
            Message = string.Empty;
        }

        public MessageViewModel(string _messageParam)
        {
            Message = _messageParam;
        }

        #endregion Constructors
    }
}
