/*
 * Holds the alarm screen's state: a title, a running count of defined operations and the operation
 * being edited. Changes to the count and to the edited operation raise change notices. Delete
 * removes an operation's effect, its causes and then the operation itself through
 * OperationService, and lowers the count. Save and UpdateOperationId raise the count and give the
 * operation the new value as its number. When the operation's Id is not -1, Save also copies the
 * operation, its effect and its causes into data-model objects.
 */
using System;
using System.Collections.Generic;
using WpfUserControlLib.ViewModel.List;
using WpfUserControlLib.Tree;
using WpfUserControlLib.Domain;
using System.Collections.ObjectModel;
using System.ComponentModel;
using EvolutionData.Services.OperationService;

namespace Evolution.ViewModel.Screens
{
    public class AlarmsViewModel : INotifyPropertyChanged
    {
        #region Properties

        private string _title;
        private int _operationsNumber;
        private OperationViewModel _operationVM;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setting Title raises no change notice, unlike OperationsNumber and OperationVM.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string OperationsTitle
        {
            // Fixed label text shown in front of the operation count.
            get { return "Defined Operations: "; }
        }

        public int OperationsNumber
        {
            get { return _operationsNumber; }
            set { _operationsNumber = value;
            NotifyPropertyChanged("OperationsNumber");
            }
        }

        public OperationViewModel OperationVM
        {
            get { return _operationVM; }
            set { _operationVM = value;
            NotifyPropertyChanged("OperationVM");
            }
        }

        /// <summary>
        /// Only OperationCollection is created by the constructor; the two tree collections stay
        /// null until they are assigned.
        /// </summary>
        public ObservableCollection<OperationViewModel> OperationCollection { get; set; }
        public ObservableCollection<TreeViewVirtualGroup> TreeDevicesInput { get; set; }
        public ObservableCollection<TreeViewVirtualGroup> TreeDevicesOutput { get; set; }
        #endregion

        #region Life Cycle

        public AlarmsViewModel()
        {
            OperationCollection = new ObservableCollection<OperationViewModel>();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Raises PropertyChanged for the named property only when a handler is attached.
        /// </summary>
        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion       

        #region Public Methods

        public void Delete(OperationViewModel operationVM)
        {
            // The model's Id identifies the operation in every delete call.
            int _id = operationVM.Model.Id;
            OperationService operationService = new OperationService();
            // Effect and cause rows are deleted before the operation row, and UpdateAll runs after
            // all three.
            operationService.DeleteOperationEffect(_id);
            operationService.DeleteOperationCauses(_id);
            operationService.DeleteOperation(_id);
            operationService.UpdateAll();
            // DeleteOperation renumbers the remaining operations from 1, so the counter stays the
            // highest number.
            OperationsNumber--;                      
        }

        public void Save(OperationViewModel operationVM, bool isNew)
        {
            Operation _operation = operationVM.Model;
            // New operations take the incremented count as their id, e.g. with 4 operations the
            // new one gets 5.
            if (isNew)
            {
                OperationsNumber++;
                _operation.OperationId = OperationsNumber;
            }
            // An Id of -1 skips building the data-model copies.
            if (_operation.Id != -1)
            {
                EvolutionData.Model.Operation item = new EvolutionData.Model.Operation();
                item.operationId = _operation.OperationId;
                // LogicOperation is narrowed to a byte for the data model.
                item.operatorItem = (byte)_operation.OperatorItem.LogicOperation;
                item.dayTimer = _operation.OperatorItem.DayTimer;
                item.nightTimer = _operation.OperatorItem.NightTimer;
                EvolutionData.Model.OperationEffects oef = new EvolutionData.Model.OperationEffects();
                // The effect refers to the operation by the effect model's InternalId. The device
                // type is stored twice, as idDevice (Int16) and as deviceType (byte).
                oef.idOperation = operationVM.EffectVM.Model.InternalId;
                oef.idDevice = (Int16)operationVM.EffectVM.Model.Type;
                oef.idCauseEffectCatalog = operationVM.EffectVM.Model.SelectedCauseEffect.Id;
                oef.deviceType = (byte)operationVM.EffectVM.Model.Type;
                // One cause record is built per CauseViewModel, in the order of
                // operationVM.Causes.
                List<EvolutionData.Model.OperationCausesCollection> _causesc = new List<EvolutionData.Model.OperationCausesCollection>();
                foreach (CauseViewModel _cvm in operationVM.Causes)
                {
                    EvolutionData.Model.OperationCausesCollection opcc = new EvolutionData.Model.OperationCausesCollection();
                    // Causes refer to the operation by its Id, whereas the effect uses the effect
                    // model's InternalId.
                    opcc.idOperation = _operation.Id;
                    opcc.idDevice = (Int16)_cvm.Model.Type;
                    opcc.idCauseEffectCatalog = _cvm.Model.SelectedCauseEffect.Id;
                    opcc.deviceType = (byte)_cvm.Model.Type;
                    _causesc.Add(opcc);
                }
            }
        }

        /// <summary>
        /// Numbers OperationVM the same way Save numbers a new operation; for example, a count of 7
        /// becomes 8 and the operation gets 8. OperationVM must be set first.
        /// </summary>
        public void UpdateOperationId()
        {
            OperationsNumber++;
            OperationVM.Model.OperationId = OperationsNumber;
        }
        #endregion
    }
}
