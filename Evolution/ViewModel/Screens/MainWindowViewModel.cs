/*
 * Shows the current installation's name and, on construction, sets up the shared data model if
 * none exists yet. In that case it starts a new file database and initialises the entity model
 * from the configured connection string. If initialisation fails, it shows the model's message. As
 * a data source listener, it takes the new data source name from change events.
 */
using System.ComponentModel;

using EvolutionData.ModelClass;
using EvolutionData.FileDBManager;

using System.Windows;
using Evolution.View.Class;
using Evolution.View;
using Evolution.ViewModel.Interface;

namespace Evolution.ViewModel.Screens
{
    public class MainWindowViewModel : INotifyPropertyChanged, IDataSourceListener
    {

        #region Properties

        /// <summary>
        /// True only when this instance initialised the model successfully; it stays false when the
        /// model already existed.
        /// </summary>
        public bool modelInitialized = false;

        private string _currentInstallation;

        public string CurrentInstallation
        {
            get
            {
                return _currentInstallation;
            }
            set
            {
                // Null names are ignored, so the previous installation name is kept.
                if (value != null)
                {
                    _currentInstallation = value;
                    NotifyPropertyChanged("CurrentInstallation");
                }
            }
        }

        #endregion Properties

        #region Constructors

        public MainWindowViewModel()
        {
            CurrentInstallation = "New";

            if (EntityModel.entities == null)
            {
                Manager.New();
                modelInitialized = EntityModel.InitModel(ModelConfig.GetConnectionString(string.Empty));

                if (!modelInitialized)
                {
                    MessageBox.Show(EntityModel.message);
                }
            }
        }

        #endregion Constructors

        #region ObservableCollection related methods

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion ObservableCollection related methods

        #region Events handlers

        public void UpdateCurrentInstallation(object sender, EventDataSourceChangedArgs e)
        {
            CurrentInstallation = e.DataSourceName;
        }

        #endregion Events handlers
    }
}
