/*
 * Base class for the list view models. NotifyPropertyChanged raises PropertyChanged for the named
 * property and does nothing when there are no subscribers.
 */
using System.ComponentModel;

namespace WpfUserControlLib.ViewModel.List
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
