using Evolution.View.Class;

namespace Evolution.ViewModel.Interface
{
    /// <summary>
    /// Hears that the working data source has changed.
    /// </summary>
    public interface IDataSourceListener
    {
        void UpdateCurrentInstallation(object sender, EventDataSourceChangedArgs e);
    }
}
