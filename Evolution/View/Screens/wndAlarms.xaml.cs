/*
 * Code-behind for a WPF window that edits alarm operations, each linking one or more causes to one
 * effect through an operator with day and night timers and effect flags. Construction builds the
 * inputs (causes) and outputs (effects) trees from the zone, input, output and network services,
 * then loads every stored operation from the shared entity context into both the AlarmsViewModel
 * collection and the list view. Picking a list entry puts a clone of it in the edition panel.
 * Saving validates the edit, swaps or appends the list entry, then writes rows through SaveNew or
 * SaveExisting, chosen by whether a list item is selected. Deleting an entry removes it from the
 * store and the list, then renumbers the remaining OperationIds.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WpfUserControlLib.ViewModel.List;
using OperationMode = WpfUserControlLib.ViewModel.List.OperationMode;
using WpfUserControlLib.List.Items;
using EvolutionData.Model;
using EvolutionData.ModelClass;
using EvolutionData.Services.NetworkService;
using EvolutionData.Services.OperationService;
using WpfUserControlLib.Domain;
using EvolutionData.Services.ZoneService;
using EvolutionData.Services.OutputService;
using EvolutionData.Services.InputService;
using EvolutionData.Services.PointService;
using WpfUserControlLib.Tree;
using WpfUserControlLib.Domain.Enums;
using Evolution.ApplicationLayer.Culture;
using EvolutionData.Tools;
using Evolution.ViewModel.Screens;

namespace Evolution.View.Screens
{
    /// <summary>
    /// Interaction logic for wndAlarms.xaml
    /// </summary>
    public partial class wndAlarms : Window
    {
        /// <summary>
        /// Tooltip shown for a point when the tooltip manager has nothing for its type. Tree point
        /// nodes and loaded single-event causes and effects both fall back to it.
        /// </summary>
        private const string DEFAULTTOOLTIP = "0 - All Ports";
        /// <summary>
        /// Window data context, set in InitWindow. Holds the operation collection, the operation
        /// being edited and the operation count.
        /// </summary>
        public AlarmsViewModel Alarms { get; set; }
        /// <summary>
        /// Supplies the port tooltips for point types and checks ports during validation.
        /// InitWindow creates it before the trees, because GetDevicesTreeNode reads it for every
        /// point node.
        /// </summary>
        private DevicesToolTipsManager DeviceToolTipManager { get; set; }

        /// <summary>
        /// Builds only the XAML. None of the trees, view model or stored operations are set up
        /// here; that work is done by the other constructor.
        /// </summary>
        public wndAlarms()
        {
            
            InitializeComponent();
        }

        /// <summary>
        /// The argument is not read; all setup is done by InitWindow.
        /// </summary>
        public wndAlarms(MainWindowViewModel _suscriptor)
        {
            InitWindow();
        }

        /// <summary>
        /// Clearing the selection first matters in two ways. The selection handler does nothing on
        /// null, so the panel is reset by the call below instead. Later, Save sees no selection and
        /// takes the SaveNew path.
        /// </summary>
        private void butNew_Click(object sender, RoutedEventArgs e)
        {
            lvOperationsCollection.SelectedItem = null;
            InitOperationEditionControl();
        }

        private void butFoldUnFold_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the first row of the causes grid between folded (40 px) and unfolded (270
            // px). Any height other than exactly 40 px counts as unfolded, so the grid folds back
            // to 40.
            if (grCausesZone.RowDefinitions[0].Height == new GridLength(40, GridUnitType.Pixel))
            {
                grCausesZone.RowDefinitions[0].Height = new GridLength(270, GridUnitType.Pixel);
            }
            else
            {
                grCausesZone.RowDefinitions[0].Height = new GridLength(40, GridUnitType.Pixel);
            }
        }

        private void butSave_Click(object sender, RoutedEventArgs e)
        {
            // Any exception, including the ApplicationException thrown by SaveNew, ends up in the
            // catch below as a message box, so a failed save never closes the window.
            try
            {
                // A model Id of zero or less means the operation has no stored row yet. The flag
                // is read now, before Save overwrites the Id below.
                bool isNewOperation = CauseEffectEditionPanel.OperationToShow.Model.Id <= 0;

                Effect effectTemp = CauseEffectEditionPanel.OperationToShow.EffectVM.Model;
                List<CauseViewModel> causesWithNoRepetitions = CauseEffectEditionPanel.OperationToShow.GetCausesWithNoRepetitions();
                // With no causes, no effect, or an empty effect description, the click returns
                // without any message.
                if (causesWithNoRepetitions.Count == 0 || effectTemp == null || effectTemp.Description == string.Empty)
                {
                    return;
                }

                AlarmsViewModel alarmsWorkingItem = Alarms;
                // An empty string means every rule passed. Otherwise the first failing rule's
                // message is shown and nothing is stored.
                string result = CheckValuesBeforeSave(effectTemp, causesWithNoRepetitions, CauseEffectEditionPanel.OperationToShow.OperatorVM);
                if (!string.IsNullOrEmpty(result))
                {
                    new wndMessage(result).Show();
                    return;
                }
                if (isNewOperation)
                {
                    // Runs before OperationId is copied from the edited model below, so any change
                    // it makes there is carried into the saved operation.
                    alarmsWorkingItem.UpdateOperationId();
                }

                // A fresh Operation is built from the edited one, holding only the de-duplicated
                // causes, so the panel's own model is not the object placed in the list.
                WpfUserControlLib.Domain.Operation operationTemp = new WpfUserControlLib.Domain.Operation();
                operationTemp.Id = CauseEffectEditionPanel.OperationToShow.Model.Id;
                operationTemp.OperationId = CauseEffectEditionPanel.OperationToShow.Model.OperationId;
                operationTemp.Causes = new List<Cause>();
                foreach (CauseViewModel causeTemp in causesWithNoRepetitions)
                {
                    operationTemp.Causes.Add(causeTemp.Model);
                }
                operationTemp.EffectItem = CauseEffectEditionPanel.OperationToShow.EffectVM.Model;
                operationTemp.OperatorItem = CauseEffectEditionPanel.OperationToShow.OperatorVM.Model;

                OperationViewModel operationVmTemp = new OperationViewModel(operationTemp, OperationMode.OperationConfiguration);
                alarmsWorkingItem.OperationCollection.Add(operationVmTemp);
                // With no selection, a new list entry is created and wired to the delete handler,
                // as Load does for stored operations. With a selection, the existing entry is kept
                // and only its DataContext is replaced.
                if (lvOperationsCollection.SelectedItem == null)
                {
                    OperationItem newOperationItem = new OperationItem();
                    newOperationItem.DataContext = operationVmTemp;
                    newOperationItem.DeleteOperationItemEvent += new OperationItem.DeleteOperationItemHandler(this.newOperationItem_DeleteOperationItemEvent);
                    lvOperationsCollection.Items.Add(newOperationItem);
                }
                else
                {
                    // The saved copy also takes the old view model's place in the collection.
                    alarmsWorkingItem.OperationCollection.Remove((OperationViewModel)((OperationItem)lvOperationsCollection.SelectedItem).DataContext);
                    ((OperationItem)lvOperationsCollection.SelectedItem).DataContext = operationVmTemp;
                }

                // The selection still decides the path here. A new entry was never selected, so it
                // takes SaveNew; a replaced entry is still selected, so it takes SaveExisting.
                int operationId = Save(operationVmTemp);
                // For a new operation this is the id the store assigned. Copying it into the
                // listed view model lets a later delete or edit find the row.
                operationVmTemp.Model.Id = operationId;

                // After a new operation is added, the list scrolls to it and the panel is cleared
                // for the next one. After an edit, the panel keeps showing the edited operation.
                if (isNewOperation)
                {
                    MoveListScrollToLast();
                    InitOperationEditionControl();
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                // The inner message is preferred as the second part. With no inner exception the
                // outer message appears twice, for example "Error unexpected: X/X".
                if (ex.InnerException != null)
                {
                    message = ex.InnerException.Message;
                }
                MessageBox.Show(string.Format("Error unexpected: {0}/{1}", ex.Message, message), "Save", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void InitOperationEditionControl()
        {
            // Fresh, empty operation in edition mode. It becomes the view model's current
            // operation and is handed to the panel, so earlier edits are dropped.
            Alarms.OperationVM = new OperationViewModel(new WpfUserControlLib.Domain.Operation(), OperationMode.OperationEdition);
            CauseEffectEditionPanel.SetViewModel(Alarms.OperationVM);
        }

        private void lvOperationsCollection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Null selection (after butNew or after the selected entry is removed) is ignored.
            if (lvOperationsCollection.SelectedItem != null)
            {
                InitOperationEditionControl();
                // The panel edits a clone, so the listed view model stays unchanged until
                // butSave_Click swaps in the saved copy.
                OperationViewModel operationTemp = ((OperationViewModel)((OperationItem)lvOperationsCollection.SelectedItem).DataContext).Clone(OperationMode.OperationEdition);
                CauseEffectEditionPanel.SetViewModel(operationTemp);
            }
        }

        /// <summary>
        /// Raised by a list entry's delete action. The stored rows go first, then the entry, and
        /// only then is the list renumbered so the numbering skips the removed entry.
        /// </summary>
        private void newOperationItem_DeleteOperationItemEvent(object sender, EventArgs args)
        {
            OperationItem eventOwner = (OperationItem)sender;
            OperationViewModel operation = (OperationViewModel)eventOwner.DataContext;

            //Delete from DDBB
            Alarms.Delete(operation);

            //Delete from List
            lvOperationsCollection.Items.Remove(eventOwner);

            //Reorder items
            this.ReorderOperationsListIds();

            // If the panel was showing the deleted operation (same model Id), it is reset so it
            // cannot be saved back under a deleted id.
            if (CauseEffectEditionPanel.OperationToShow.Model.Id == operation.Model.Id)
            {
                InitOperationEditionControl();
            }
        }

        private AlarmsViewModel InitAlarms()
        {
            return new AlarmsViewModel();
        }

        /// <summary>
        /// Order matters. The language resources are merged and the view model becomes DataContext
        /// before InitializeComponent, so XAML lookups and bindings find them. The trees, which use
        /// the tooltip manager, must exist before Load, because Load reads each tree's Catalogs.
        /// The edition panel is set only after InitializeComponent has created it.
        /// </summary>
        private void InitWindow()
        {
            this.SetLanguageDictionary();
            InitDevicesToolTips();
            Alarms = InitAlarms();
            DataContext = Alarms;
            InitializeComponent();
            InitTrees();
            InitOperationEditionControl();
            Load();
        }

        private void InitTrees()
        {
            // Exceptions from either tree builder are rethrown, so a failure here ends window
            // construction.
            try
            {
                InitTreeInputs();
                InitTreeOutputs();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fills the effects tree. The slots of SetTreeMainStructure are used by index: 0 is
        /// replaced with the devices subtree, 1 takes the zones, 2 takes the local outputs.
        /// </summary>
        private void InitTreeOutputs()
        {
            //Initialice Root As Effects
            TreeNode nodoRaiz = SetTreeMainStructure("Effects");

            //Initialice Devices
            nodoRaiz.Children[0] = GetDevicesTreeNode(nodoRaiz, TreeItemMode.Outputs);

            //Initialice Zones
            TreeNode nodeZones = nodoRaiz.Children[1];
            // Only zones flagged as used for outputs are listed. The label pads the id to three
            // digits, for example zone 7 becomes "007 - text".
            ZoneService zones = new ZoneService();
            zones.GetZoneCollectionOutputUsed().ForEach(delegate(Zone x)
            {
                nodeZones.Children.Add(new TreeNode(x.zoneId, x.zoneId.ToString("000") + " - " + x.zoneText, TreeItemType.Zone, TreeItemMode.Outputs));
            });

            //Initialice Outputs
            TreeNode nodeOutputs = nodoRaiz.Children[2];
            OutputService outputs = new OutputService();
            outputs.GetOutputCollection().ForEach(delegate(Output x)
            {
                // Outputs are shown counting from one while the node keeps the stored id. Output 0
                // is labelled "1 - description".
                nodeOutputs.Children.Add(new TreeNode(x.outputId, (x.outputId + 1).ToString() + " - " + x.description, TreeItemType.Output, TreeItemMode.Outputs));
            });

            TreeOut.treeSource = nodoRaiz;
            // The catalogs must be set before InitializeModel. Load later casts the catalog for
            // each effect's type out of this table.
            TreeOut.Catalogs = GetCatalogs(TreeItemMode.Outputs);
            TreeOut.InitializeModel();
        }

        /// <summary>
        /// Same layout as InitTreeOutputs, filled for causes. It uses input-flagged zones and the
        /// input collection, and builds catalogs in input mode.
        /// </summary>
        private void InitTreeInputs()
        {
            //Initialice Root As Causes
            TreeNode nodoRaiz = SetTreeMainStructure("Causes");

            //Initialice Devices
            nodoRaiz.Children[0] = GetDevicesTreeNode(nodoRaiz, TreeItemMode.Inputs);

            //Initialice Zones
            TreeNode nodeZones = nodoRaiz.Children[1];
            ZoneService zones = new ZoneService();
            zones.GetZoneCollectionInputUsed().ForEach(delegate(Zone x)
            {
                // Zone labels use the same three-digit padding as the outputs tree.
                nodeZones.Children.Add(new TreeNode(x.zoneId, x.zoneId.ToString("000") + " - " + x.zoneText, TreeItemType.Zone, TreeItemMode.Inputs));
            });

            //Initialice Inputs
            TreeNode nodeInputs = nodoRaiz.Children[2];
            InputService inputs = new InputService();
            inputs.GetInputCollection().ForEach(delegate(Input x)
            {
                // Inputs are shown from one as well, so input 2 is labelled "3 - description".
                nodeInputs.Children.Add(new TreeNode(x.inputId, (x.inputId + 1).ToString() + " - " + x.description, TreeItemType.Input, TreeItemMode.Inputs));
            });

            TreeIn.treeSource = nodoRaiz;
            TreeIn.Catalogs = GetCatalogs(TreeItemMode.Inputs);
            TreeIn.InitializeModel();
        }

        private void InitDevicesToolTips()
        {
            DeviceToolTipManager = new DevicesToolTipsManager();
        }

        private void Load()
        {
            // Reads every stored operation from the shared entity context and rebuilds each as a
            // domain Operation, view model and list entry, in the order the query returns them.
            var storedOperations = EntityModel.entities.Operation.ToList();

            if (storedOperations.Count > 0)
            {
                foreach (var storedOperation in storedOperations)
                {
                    var operationControl = new WpfUserControlLib.Domain.Operation();
                    operationControl.Id = Convert.ToInt32(storedOperation.id);
                    operationControl.OperationId = storedOperation.operationId;
                    var operatorItem = new WpfUserControlLib.Domain.Operator();
                    operatorItem.DayTimer = storedOperation.dayTimer;
                    operatorItem.NightTimer = storedOperation.nightTimer;
                    // A stored operator of 0 is read as Or; any other value is read as And.
                    operatorItem.LogicOperation = storedOperation.operatorItem == 0 ? OperatorType.Or : OperatorType.And;
                    operatorItem.SetFlagEffects(storedOperation.flagEffects);

                    operationControl.OperatorItem = operatorItem;

                    // The first effect row for the operation is used. Its catalog description
                    // comes from CauseEffectCatalog by id.
                    var storedEffect = EntityModel.entities.OperationEffects.Where(x => x.idOperation == operationControl.Id).FirstOrDefault();
                    Effect effectItem = new Effect();
                    effectItem.Id = storedEffect.idDevice.ToString();
                    effectItem.Description = GetItemDescription(storedEffect.idDevice, storedEffect.deviceType);
                    effectItem.LastId = Convert.ToInt32(storedEffect.LastId);
                    effectItem.Port = Convert.ToInt32(storedEffect.Port);
                    effectItem.ToolTipDescription = GetToolTipDescription(storedEffect.idDevice, storedEffect.deviceType, false);
                    effectItem.SelectedCauseEffect = new CauseCatalogItem { Id = storedEffect.idCauseEffectCatalog };
                    effectItem.SelectedCauseEffect.Description = EntityModel.entities.CauseEffectCatalog.Where(x => x.id == storedEffect.idCauseEffectCatalog).FirstOrDefault().description;
                    CauseEffectType effectType = CauseEffectType.SingleEvent;
                    // deviceType is a byte, so its text is a number such as "3". Enum.TryParse
                    // accepts any numeric string and yields the enum value with that number, even
                    // when no named member matches. SingleEvent stays only if parsing fails.
                    if (Enum.TryParse(storedEffect.deviceType.ToString(), out effectType))
                    {
                        effectItem.Type = effectType;
                    }
                    // Catalogs is a Hashtable keyed by CauseEffectType. A type with no entry reads
                    // as null, and the cast then leaves Catalog null.
                    effectItem.Catalog = (List<CauseCatalogItem>)TreeOut.Catalogs[effectItem.Type];
                    operationControl.EffectItem = effectItem;

                    // Causes are filled only when the store returns some. Otherwise the Causes
                    // property of the new Operation is left as that type sets it.
                    var itemsInList = new OperationService().GetOperationCauses(operationControl.Id);
                    if (itemsInList != null && itemsInList.Count > 0)
                    {
                        operationControl.Causes = new List<Cause>();
                        foreach (var currentCause in itemsInList)
                        {
                            var cause = new Cause();
                            cause.Id = currentCause.idDevice.ToString();
                            cause.Description = GetItemDescription(currentCause.idDevice, currentCause.deviceType);
                            cause.LastId = Convert.ToInt32(currentCause.LastId);
                            cause.Port = Convert.ToInt32(currentCause.Port);
                            // True selects the input-side tooltip for the point type.
                            cause.ToolTipDescription = GetToolTipDescription(currentCause.idDevice, currentCause.deviceType, true);
                            cause.SelectedCauseEffect = new CauseCatalogItem { Id = currentCause.idCauseEffectCatalog };
                            cause.SelectedCauseEffect.Description = EntityModel.entities.CauseEffectCatalog.Where(x => x.id == currentCause.idCauseEffectCatalog).FirstOrDefault().description;
                            CauseEffectType causeType = CauseEffectType.SingleEvent;
                            if (Enum.TryParse(currentCause.deviceType.ToString(), out causeType))
                            {
                                cause.Type = causeType;
                            }
                            // Causes take their catalog from the inputs tree, effects from the
                            // outputs tree, so the same type can map to different lists.
                            cause.Catalog = (List<CauseCatalogItem>)TreeIn.Catalogs[cause.Type];
                            operationControl.Causes.Add(cause);
                        }
                    }



                    var operationVm = new OperationViewModel(operationControl, OperationMode.OperationConfiguration);
                    Alarms.OperationCollection.Add(operationVm);
                    OperationItem newOperationItem = new OperationItem();
                    newOperationItem.DataContext = operationVm;
                    newOperationItem.DeleteOperationItemEvent += new OperationItem.DeleteOperationItemHandler(this.newOperationItem_DeleteOperationItemEvent);
                    lvOperationsCollection.Items.Add(newOperationItem);
                    // Counts loaded operations on the view model, one per stored row.
                    Alarms.OperationsNumber = Alarms.OperationsNumber + 1;
                }
            }
        }

        /// <summary>
        /// Only single-event (point) items get a port tooltip. Every other type gets an empty
        /// string. A point whose type has no tooltip in the manager gets DEFAULTTOOLTIP.
        /// </summary>
        private string GetToolTipDescription(short idDevice, byte deviceType, bool isInputType)
        {
            if (deviceType != (byte)CauseEffectType.SingleEvent)
            {
                return string.Empty;
            }

            string toolTip = DEFAULTTOOLTIP;

            EvolutionData.Model.Point pointToSearch = new PointService().GetPoint(idDevice);
            // The point type description is trimmed before lookup. The tree builder passes it
            // without trimming.
            string typeName = pointToSearch.PointType.description.Trim();

            string selectedToolTip = DeviceToolTipManager.GetToolTipDescription(typeName, isInputType);
            if (!string.IsNullOrEmpty(selectedToolTip))
            {
                toolTip = selectedToolTip;
            }

            return toolTip;
        }

        /// <summary>
        /// Maps an id to display text through the service that matches the type. A type outside the
        /// five cases returns an empty string.
        /// </summary>
        private string GetItemDescription(short id, byte causeEffectType)
        {
            string description = string.Empty;
            switch (causeEffectType)
            {
                case (byte)CauseEffectType.Input:
                    {
                        InputService inputService = new InputService();
                        description = inputService.GetInputString(Convert.ToInt32(id));
                        break;
                    }
                case (byte)CauseEffectType.Output:
                    {
                        OutputService outputService = new OutputService();
                        // Convert.ToByte throws OverflowException for ids outside 0–255, and
                        // butSave_Click or construction then fails with that exception.
                        description = outputService.GetOutputString(Convert.ToByte(id));
                        break;
                    }
                case (byte)CauseEffectType.Panel:
                    {
                        NetworkService networkService = new NetworkService();
                        description = networkService.GetNetworkDescription(Convert.ToByte(id));
                        break;
                    }
                case (byte)CauseEffectType.SingleEvent:
                    {
                        PointService pointService = new PointService();
                        description = pointService.GetPointDescription(Convert.ToInt16(id));
                        break;
                    }
                case (byte)CauseEffectType.Zone:
                    {
                        ZoneService zoneService = new ZoneService();
                        description = zoneService.GetZoneDescription(Convert.ToInt32(id));
                        break;
                    }
            }
            return description;
        }

        /// <summary>
        /// Selection picks the path. Either way the returned value is the operation's row id,
        /// written back into the view model by the caller.
        /// </summary>
        private int Save(OperationViewModel operationToSave)
        {
            int operationIdDDBB = 0;
            if (lvOperationsCollection.SelectedItem != null)
            {
                operationIdDDBB = this.SaveExisting(operationToSave);
            }
            else
            {
                operationIdDDBB = this.SaveNew(operationToSave);
            }
            return operationIdDDBB;
        }

        /// <summary>
        /// Updates the operation row in place, rewrites its causes and effect as
        /// delete-then-insert, and commits through UpdateAll. The row id does not change.
        /// </summary>
        private int SaveExisting(OperationViewModel operationToSave)
        {
            int operationId = operationToSave.Model.Id;

            //Operation
            var operationService = new OperationService();
            // The loaded entity is changed directly, so UpdateAll below persists these fields
            // along with the new cause and effect rows.
            var currentOperation = operationService.GetOperation(operationId);
            currentOperation.operationId = operationToSave.Model.OperationId;
            currentOperation.dayTimer = operationToSave.Model.OperatorItem.DayTimer;
            currentOperation.nightTimer = operationToSave.Model.OperatorItem.NightTimer;
            currentOperation.operatorItem = (byte)operationToSave.Model.OperatorItem.LogicOperation;
            currentOperation.flagEffects = operationToSave.Model.OperatorItem.GetEffectFlagsNumericValue();

            var totalCausesInSelectedOperation = operationService.GetOperationCausesCount(operationId);
            // Stored causes are deleted and re-added only when the operation already has between 1
            // and 1019 of them.
            if (totalCausesInSelectedOperation > 0 && totalCausesInSelectedOperation < 1020)
            {
                //Operation device causes collection
                operationService.DeleteOperationCauses(operationId);

                // Distinct here uses Cause's own equality, unlike SaveNew, which uses
                // DeleteRepeatedCauses.
                foreach (var currentCauseText in operationToSave.Model.Causes.Distinct().ToList())
                {
                    var currentCause = new OperationCausesCollection();
                    currentCause.idDevice = Convert.ToInt16(currentCauseText.Id);
                    currentCause.idOperation = Convert.ToInt32(operationId);
                    currentCause.idCauseEffectCatalog = currentCauseText.SelectedCauseEffect.Id;
                    currentCause.LastId = Convert.ToInt16(currentCauseText.LastId);
                    currentCause.Port = Convert.ToInt16(currentCauseText.Port);
                    currentCause.deviceType = Convert.ToByte(currentCauseText.Type);
                    EntityModel.entities.OperationCausesCollection.Add(currentCause);
                }
            }

            //Operation device effect collection
            operationService.DeleteOperationEffect(operationId);
           
                var currentEffect = new OperationEffects();
                currentEffect.idOperation = operationId;
                currentEffect.idDevice = Convert.ToInt16(operationToSave.Model.EffectItem.Id);
            
            currentEffect.LastId = Convert.ToInt16(operationToSave.Model.EffectItem.LastId);
            currentEffect.Port = Convert.ToInt16(operationToSave.Model.EffectItem.Port);
            currentEffect.idCauseEffectCatalog = operationToSave.Model.EffectItem.SelectedCauseEffect.Id;
            currentEffect.deviceType = Convert.ToByte(operationToSave.Model.EffectItem.Type);
            EntityModel.entities.OperationEffects.Add(currentEffect);

            operationService.UpdateAll();

            return operationId;
        }

        /// <summary>
        /// Two SaveChanges calls are needed. The first stores the operation so its id can be read.
        /// The second stores the causes and effect that reference that id. If the second fails, the
        /// operation row from the first stays stored.
        /// </summary>
        private int SaveNew(OperationViewModel operationToSave)
        {
            try
            {
                EvolutionData.Model.Operation newOperation = new EvolutionData.Model.Operation();
                newOperation.operationId = operationToSave.Model.OperationId;
                newOperation.dayTimer = operationToSave.Model.OperatorItem.DayTimer;
                newOperation.nightTimer = operationToSave.Model.OperatorItem.NightTimer;
                newOperation.operatorItem = (byte)operationToSave.Model.OperatorItem.LogicOperation;
                newOperation.flagEffects = operationToSave.Model.OperatorItem.GetEffectFlagsNumericValue();
                // Set to zero before insert. The value read from newOperation.id after SaveChanges
                // is the one the causes and effect rows use.
                newOperation.id = 0;
                EntityModel.entities.Operation.Add(newOperation);
            
                EntityModel.entities.SaveChanges();

                // Duplicates are dropped by device id, type and catalog id, so the same trigger is
                // stored once.
                foreach (var causeItem in this.DeleteRepeatedCauses(operationToSave.Model.Causes))
                {
                    var cause = new OperationCausesCollection();
                    cause.idDevice = Convert.ToInt16(causeItem.Id);
                    cause.idOperation = Convert.ToInt32(newOperation.id);
                    cause.idCauseEffectCatalog = causeItem.SelectedCauseEffect.Id;
                    cause.LastId = Convert.ToInt16(causeItem.LastId);
                    cause.Port = Convert.ToInt16(causeItem.Port);
                    cause.deviceType = Convert.ToByte(causeItem.Type);
                    EntityModel.entities.OperationCausesCollection.Add(cause);
                }

                var effect = new OperationEffects();
                effect.idDevice = Convert.ToInt16(operationToSave.Model.EffectItem.Id);
                effect.idOperation = Convert.ToInt32(newOperation.id);
                effect.idCauseEffectCatalog = operationToSave.Model.EffectItem.SelectedCauseEffect.Id;
                effect.LastId = Convert.ToInt16(operationToSave.Model.EffectItem.LastId);
                effect.Port = Convert.ToInt16(operationToSave.Model.EffectItem.Port);
                effect.deviceType = Convert.ToByte(operationToSave.Model.EffectItem.Type);
                EntityModel.entities.OperationEffects.Add(effect);

                EntityModel.entities.SaveChanges();
                return Convert.ToInt32(newOperation.id);
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException validationEx)
            {
                // Joins every validation message into one line, so the window's error box shows
                // which fields were refused, and keeps the original as the inner exception.
                throw new ApplicationException(string.Format("Validation error saving Operation.\r\n\r\n Error:{0} {1}", validationEx.Message,
                    string.Join(" ", validationEx.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage))), validationEx);
            }
            catch (Exception ex)
            {
                // Any other failure is wrapped with its message. butSave_Click then shows both
                // levels.
                throw new ApplicationException(string.Format("Error saving Operation:{0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Rules are checked in a fixed order and the first failure returns its message. An empty
        /// result means all passed. The effect is checked first, then the system-wide cause limit,
        /// then each kind of cause, then the timers.
        /// </summary>
        private string CheckValuesBeforeSave(Effect currentEffect, List<CauseViewModel> causesWithNoRepetitions, OperatorViewModel operators)
        {
            string result = string.Empty;

            //Outputs Id's should be 3 or 4.
            if (currentEffect.Type == CauseEffectType.Output)
            {
                // Only LastId values 3 and 4 pass. For example, 2 or 5 return the message.
                if (currentEffect.LastId > 4 || currentEffect.LastId < 3)
                {
                    return "Output Id should be 3 or 4";
                }
            }

            //Zones Id's (Output) less or equal to 254
            if(currentEffect.Type == CauseEffectType.Zone && currentEffect.LastId > 254)
            {
                return "The maximum Id for Zones (output) is 254";
            }

            //Pointst Id's and Port
            if (currentEffect.Type == CauseEffectType.SingleEvent)
            {
                // The point id goes through Convert.ToByte, which throws OverflowException above
                // 255. butSave_Click catches that and shows it as an error box.
                int port = Convert.ToInt32(currentEffect.Port);
                byte pointId = Convert.ToByte(currentEffect.Id);
                string pointTypeDescription = new PointService().GetPoint(pointId).PointType.description;
                
                // A point type with no ports on the output side must use port 0. A type that has
                // ports must pass IsCorrectPort, where any non-empty reply counts as a rejection.
                if (!DeviceToolTipManager.ExistPort(pointTypeDescription, false) && port != 0)
                {
                    return string.Format("Port for Point with type {0} and Id {1} should be 0 ", pointTypeDescription, pointId);
                }

                if (!string.IsNullOrEmpty(DeviceToolTipManager.IsCorrectPort(pointTypeDescription, port, false)))
                {
                    return string.Format("Value {0} is not a correct value for Port field of Device Type {1} and Id {2}.\nReview tooltip to see correct values.", port, pointTypeDescription, pointId);

                }
            }

            //Operators collection, we can't save more than 1020 causes in the system
            int causesNumber = new OperationService().GetTotalNumberCausesSystem();
            // The causes being saved count, less the stored ones they replace when an operation is
            // edited.
            int causesAfterSave = causesNumber + causesWithNoRepetitions.Count - new OperationService().GetOperationCausesCount(CauseEffectEditionPanel.OperationToShow.Model.Id);
            // Example: 1000 causes stored, the edited operation had 20 and now has 30 distinct
            // ones, giving 1000 + 30 − 20 = 1010, which passes. With 45 instead of 30 the total is
            // 1025, and the message is returned.
            if (causesAfterSave > 1020)
            {
                return string.Format("The current number of causes on the system are {0} and the maximum are 1020", causesNumber);
            }

            //Point Values For Inputs
            var pointCauses = causesWithNoRepetitions.Where(x => x.Model.Type == CauseEffectType.SingleEvent);
            if (pointCauses.Any())
            {
                foreach (var pointCauseText in pointCauses)
                {
                    // The cause's Port, as for the effect above and in the mapper.
                    int port = Convert.ToInt32(pointCauseText.Model.Port);
                    byte pointId = Convert.ToByte(pointCauseText.Model.Id);
                    string pointTypeDescription = new PointService().GetPoint(pointId).PointType.description;
                    // Same port rules as for the effect, but checked against the input side of the
                    // point type.
                    if (!DeviceToolTipManager.ExistPort(pointTypeDescription, true) && port != 0)
                    {
                        return string.Format("Port for Point with type {0} and Id {1} should be 0 ", pointTypeDescription, pointId);
                    }

                    if (!string.IsNullOrEmpty(DeviceToolTipManager.IsCorrectPort(pointTypeDescription, port, true)))
                    {
                        return string.Format("Value {0} is not a correct value for Port field of Device Type {1} and Id {2}.\nReview tooltip to see correct values.", port, pointTypeDescription, pointId);

                    }
                }
            }


            //Zone causes less or equal to 254.
            var zoneCauses = causesWithNoRepetitions.Where(x => x.Model.Type == CauseEffectType.Zone);
            if (zoneCauses.Count() > 0)
            {
                // One zone cause with LastId above 254 is enough to reject the save.
                if (zoneCauses.Any(x => x.Model.LastId > 254))
                {
                    return "The maximum Id for Zones (input) is 254";
                }
            }

            //Index causes must be 0o 1 or 2
            var indexCauses = causesWithNoRepetitions.Where(x => x.Model.Type == CauseEffectType.Input);
            if (indexCauses.Count() > 0)
            {
                // Input causes allow LastId 0 to 2; 3 or more is rejected.
                if (indexCauses.Any(x => x.Model.LastId > 2))
                {
                    return "The maximum Id for Inputs is 2";
                }
            }

            //Validate
            if (operators.Model.DayTimer > 600 || operators.Model.NightTimer > 600)
            {
                return "Timers can not be greater than 600 sec.";
            }
            return result;
        }

        /// <summary>
        /// Keeps the first cause for each device id, type and catalog id, in the original order.
        /// Example: (5, Zone, 2), (5, Zone, 2), (5, Zone, 3) leaves two entries. A null or empty
        /// source returns an empty list.
        /// </summary>
        private List<Cause> DeleteRepeatedCauses(List<Cause> sourceList)
        {
            List<Cause> returnList = new List<Cause>();
            if (sourceList != null)
            {
                if (sourceList.Count > 0)
                {
                    foreach (Cause item in sourceList)
                    {
                        if (returnList.Where(x => x.Id == item.Id && x.Type == item.Type && x.SelectedCauseEffect.Id == item.SelectedCauseEffect.Id).Count() == 0)
                        {
                            returnList.Add(item);
                        }
                    }
                }
            }
            return returnList;
        }                

        /// <summary>
        /// Builds Devices → network panel → loop → point. Only points whose type is usable both
        /// ways or matches the requested mode are kept. When the network service returns no
        /// networks, null is returned and the caller stores that null in slot 0.
        /// </summary>
        private TreeNode GetDevicesTreeNode(TreeNode nodePoints, TreeItemMode inputOutputType)
        {
            TreeNode devicesTreeNode = null;
            NetworkService networkService = new NetworkService();
            List<Network> devices = networkService.GetNetworkCollection();

            if (devices != null)
            {
                if(devices.Count > 0)
                {
                    devicesTreeNode = new TreeNode("Devices") { Children = new List<TreeNode>() };
                    foreach (Network networkItem in devices)
                    {
                        TreeNode networkTreeNode = new TreeNode(networkItem.panelId, networkItem.panelText, TreeItemType.Panel, inputOutputType);
                        // Networks without loops, and loops without points, still become nodes,
                        // just with no children.
                        if (networkItem.Loop != null)
                        {
                            if (networkItem.Loop.Count > 0)
                            {
                                networkTreeNode.Children = new List<TreeNode>();
                                foreach (Loop loopItem in networkItem.Loop)
                                {
                                    TreeNode loopTreeNode = new TreeNode(loopItem.loopId, loopItem.loopText, TreeItemType.Loop);
                                    if (loopItem.Point != null)
                                    {
                                        if (loopItem.Point.Count > 0)
                                        {
                                            loopTreeNode.Children = new List<TreeNode>();
                                            foreach (EvolutionData.Model.Point pointItem in loopItem.Point.Where(x => x.PointType.inputoutputType == (int)TreeItemMode.Both || x.PointType.inputoutputType == (int)inputOutputType).ToList())
                                            {
                                                // The tooltip side follows the mode: the input-side
                                                // description for the causes tree, the output-side
                                                // one for the effects tree.
                                                string pointToolTip = DeviceToolTipManager.GetToolTipDescription(pointItem.PointType.description, inputOutputType == TreeItemMode.Inputs);
                                                if (string.IsNullOrEmpty(pointToolTip))
                                                {
                                                    pointToolTip = DEFAULTTOOLTIP;
                                                }
                                                // Node labels pad the point id to three digits, for
                                                // example point 12 becomes "012 - text".
                                                TreeNode pointTreeNode = new TreeNode(pointItem.pointId, pointItem.pointId.ToString("000") + " - " + pointItem.pointText, TreeItemType.Point, inputOutputType, pointToolTip);
                                                loopTreeNode.Children.Add(pointTreeNode);                                                
                                            }
                                        }                                        
                                    }
                                    networkTreeNode.Children.Add(loopTreeNode);
                                }
                            }  
                        }
                        devicesTreeNode.Children.Add(networkTreeNode);
                    }
                }
            }
            return devicesTreeNode;
        }

        /// <summary>
        /// Builds the catalog table for one tree. It has four keys: SingleEvent, Zone, Panel, and
        /// either Input (inputs mode) or Output (outputs mode). Each maps to a List of
        /// CauseCatalogItem built from the matching catalog rows.
        /// </summary>
        private Hashtable GetCatalogs(TreeItemMode causeEffect)
        {
            Hashtable returnList = new Hashtable();

            OperationService causeService = new OperationService();

            //Point Catalog
            List<CauseEffectCatalog> pointList = causeService.GetCauseEffectCatalog((byte)CauseEffectType.SingleEvent, (byte)causeEffect);
            List<CauseCatalogItem> valuesPoints = new List<CauseCatalogItem>();
            pointList.ForEach(delegate(CauseEffectCatalog x)
            {
                valuesPoints.Add(new CauseCatalogItem { Id = x.id, Description = x.description });
            });
            returnList.Add(CauseEffectType.SingleEvent, valuesPoints);

            //Input or output Catalog
            List<CauseEffectCatalog> causeList = causeService.GetCauseEffectCatalog((causeEffect == TreeItemMode.Inputs) ? (byte)CauseEffectType.Input : (byte)CauseEffectType.Output, (byte)causeEffect);
            List<CauseCatalogItem> valuesCauses = new List<CauseCatalogItem>();
            causeList.ForEach(delegate(CauseEffectCatalog x)
            {
                valuesCauses.Add(new CauseCatalogItem { Id = x.id, Description = x.description });
            });

            if (causeEffect == TreeItemMode.Inputs)
            {
                returnList.Add(CauseEffectType.Input,valuesCauses);
            }
            else
            {
                returnList.Add(CauseEffectType.Output,valuesCauses);
            }

            //Zone Catalog
            List<CauseEffectCatalog> zoneList = causeService.GetCauseEffectCatalog((byte)CauseEffectType.Zone, (byte)causeEffect);
            List<CauseCatalogItem> valuesZones = new List<CauseCatalogItem>();
            zoneList.ForEach(delegate(CauseEffectCatalog x)
            {
                valuesZones.Add(new CauseCatalogItem { Id = x.id, Description = x.description });
            });
            returnList.Add(CauseEffectType.Zone, valuesZones);

            //Panel Catalog
            List<CauseEffectCatalog> panelList = causeService.GetCauseEffectCatalog((byte)CauseEffectType.Panel, (byte)causeEffect);
            List<CauseCatalogItem> valuesPanelCatalog = new List<CauseCatalogItem>();
            panelList.ForEach(delegate(CauseEffectCatalog x)
            {
                valuesPanelCatalog.Add(new CauseCatalogItem { Id = x.id, Description = x.description });
            });
            returnList.Add(CauseEffectType.Panel, valuesPanelCatalog);

            return returnList;
        }

        /// <summary>
        /// ScrollIntoView runs first so the last entry's container gets generated. If it is still
        /// not created, ContainerFromItem returns null and the focus step is skipped.
        /// </summary>
        private void MoveListScrollToLast()
        {
            if (lvOperationsCollection.Items.Count > 0)
            {
                lvOperationsCollection.ScrollIntoView(lvOperationsCollection.Items.GetItemAt(lvOperationsCollection.Items.Count - 1));
                ListViewItem lastItem = lvOperationsCollection.ItemContainerGenerator.ContainerFromItem(lvOperationsCollection.Items.GetItemAt(lvOperationsCollection.Items.Count - 1)) as ListViewItem;
                if (lastItem != null)
                {
                    lastItem.Focus();
                }
            }
        }

        /// <summary>
        /// Renumbers OperationId from 1 in list order. After deleting the second of three entries,
        /// the remaining two become 1 and 2. Only the view models change here, not the stored rows.
        /// </summary>
        private void ReorderOperationsListIds()
        {
            int count = 1;
            foreach (OperationItem item in lvOperationsCollection.Items)
            {
                ((OperationViewModel)item.DataContext).OperationId = count;
                count++;
            }
        }

        /// <summary>
        /// Adds the dictionary for this window's type name, "wndAlarms", to the window resources.
        /// InitWindow calls it before InitializeComponent.
        /// </summary>
        private void SetLanguageDictionary()
        {
            this.Resources.MergedDictionaries.Add(CultureManager.GetViewDictionary(this.GetType().Name));
        }

        /// <summary>
        /// The three child slots have a fixed order that the tree builders use by index: 0 Points
        /// (replaced by the devices subtree), 1 Zones, 2 Local Devices.
        /// </summary>
        private TreeNode SetTreeMainStructure(string rootDescription)
        {
            TreeNode nodoRaiz = new TreeNode(rootDescription, true);

            TreeNode nodeDevices = new TreeNode(1, "Points", TreeItemType.Root);
            nodeDevices.Children = new List<TreeNode>();

            TreeNode nodeZones = new TreeNode(1, "Zones", TreeItemType.Root);
            nodeZones.Children = new List<TreeNode>();

            TreeNode nodeOutputs = new TreeNode(1, "Local Devices", TreeItemType.Root);
            nodeOutputs.Children = new List<TreeNode>();

            nodoRaiz.Children.Add(nodeDevices);
            nodoRaiz.Children.Add(nodeZones);
            nodoRaiz.Children.Add(nodeOutputs);

            return nodoRaiz;
        }
    }
}
