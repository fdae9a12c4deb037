/*
 * Manages which database file the application works on. CurrentDB holds the name without its .db
 * extension, and FileNames lists the repository files in the same form. NewDataSource and
 * OpenDataSource go through Manager and EntityModel, and SaveCurrentDataSource goes through
 * Manager. Each then raises DataSourceChanged with the resulting name. Opening replaces the
 * current working file with a copy of the chosen repository file before the model is reopened on
 * it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using EvolutionData;
using EvolutionData.Model;
using EvolutionData.FileDBManager;
using EvolutionData.ModelClass;
using System.ComponentModel;
using Evolution.View.Class;

namespace Evolution.ViewModel.Screens
{
    public class DataSourceViewModel : INotifyPropertyChanged
    {
        #region Properties

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Handlers receive this view model and the name that is now current.
        /// </summary>
        public delegate void DataSourceChangedEventHandler(DataSourceViewModel sender, EventDataSourceChangedArgs e);
        public event DataSourceChangedEventHandler DataSourceChanged;

        private string _currentDB;
        public string CurrentDB
        {
            get { return _currentDB; }
            set
            {
                // A null value is ignored. Otherwise every ".db" in the name is removed; for
                // example, "plant.db" becomes "plant".
                if (value != null)
                {
                    string fileName = value.Replace(".db", string.Empty);
                    _currentDB = fileName;
                    NotifyPropertyChanged("CurrentDB");
                }
            }
        }

        public ObservableCollection<string> FileNames { get; set; }

        #endregion

        #region LifeCicle

        /// <summary>
        /// InitCurrentDB sets "new" first; InitFileNames then replaces it with Manager's current
        /// name unless that name is null.
        /// </summary>
        public DataSourceViewModel()
        {
            InitCurrentDB();
            InitFileNames();
        }

        #endregion

        #region Private Methods

        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private void InitCurrentDB()
        {
            CurrentDB = "new";
        }

        private void InitFileNames()
        {
            CurrentDB = Manager.GetCurrentName();
            // Refresh refills the list the window is bound to.
            FileNames = FileNames ?? new ObservableCollection<string>();

            // Repository names are added with the extension stripped, in the same form as
            // CurrentDB, so the Contains check in SaveCurrentDataSource compares like with like.
            Manager.GetRepositoryNames().ForEach(x => 
            {
                FileNames.Add(x.Replace(".db", string.Empty));
            });
        }

        private void ResetModel(string fileName)
        {
            // The entity model is closed before it is reopened on the connection string for the
            // given file name.
            EntityModel.CloseModel();
            EntityModel.InitModel(ModelConfig.GetConnectionString(fileName));
        }

        #endregion

        #region Public Methods

        public string NewDataSource()
        {
            // Errors come back as text instead of being thrown; an empty string means success.
            string result = string.Empty;
            try
            {
                Manager.New();
                // ResetModel gets an empty file name here, and CurrentDB goes back to "new".
                ResetModel(string.Empty);
                CurrentDB = "new";
                DataSourceChanged(this, new EventDataSourceChangedArgs() { DataSourceName = CurrentDB });
            }
            catch (Exception ex)
            {
                result = string.Format("There were problems to create new data source: Error:{0}", ex.Message);
            }
            return result;
        }

        public string OpenDataSource(string selectedDataSource)
        {
            // Unlike NewDataSource, this returns a message on success as well as on failure.
            string result = string.Empty;            
            // Callers pass the name without its extension, as listed in FileNames; for example,
            // "plant" becomes "plant.db".
            selectedDataSource = selectedDataSource + ".db";      
            try
            {
                // The model is closed before the current file is deleted and replaced by a copy of
                // the selected one, and only then reopened on it.
                EntityModel.CloseModel();
                Manager.DeleteCurrent();
                Manager.CopyToCurrent(selectedDataSource);
                EntityModel.InitModel(ModelConfig.GetConnectionString(selectedDataSource));             
                // The setter strips the extension again, so handlers receive "plant".
                CurrentDB = selectedDataSource;
                result = string.Format("{0} opened correctly", selectedDataSource);
                DataSourceChanged(this, new EventDataSourceChangedArgs() { DataSourceName = CurrentDB });
            }
            catch (Exception ex)
            {
                result = string.Format("There were problems to open data source:{0} Error:{1}",selectedDataSource ,ex.Message);
            }

            return result;
        }

        public void SaveCurrentDataSource()
        {
            try
            {
                // The working file is copied into the repository under CurrentDB, and the name is
                // added to FileNames only if it is not already listed.
                Manager.CopyToRepository(CurrentDB);
                if (!FileNames.Contains(CurrentDB))
                {
                    FileNames.Add(CurrentDB);
                }
                DataSourceChanged(this, new EventDataSourceChangedArgs() { DataSourceName = CurrentDB });
                // Runs last, after the handlers have been told of the saved name.
                Manager.DeleteAllExceptCurrent(CurrentDB);
            }
            catch (Exception)
            {
                throw;
            }
        }        

        /// <summary>
        /// Clears the bound list in place and refills it; InitFileNames reuses this collection
        /// because it is not null.
        /// </summary>
        public void Refresh()
        {
            FileNames.Clear();
            InitFileNames();
        }
        #endregion
    }
}
