using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evolution.ViewModel.Screens;
using EvolutionData.ModelClass;
using EvolutionData.Services.LoopService;
using EvolutionData.Services.OperationService;
using EvolutionData.Services.PointService;
using WpfUserControlLib.Domain;
using WpfUserControlLib.Domain.Enums;
using WpfUserControlLib.Tree;
using WpfUserControlLib.ViewModel.List;
using Xunit;

namespace Evolution.Tests
{
    public class AlarmsTests
    {
        private readonly Hashtable _causeCatalogs;
        private readonly Hashtable _effectCatalogs;

        public AlarmsTests()
        {
            Db.OpenTemplate();
            var points = new PointService();
            points.AddNewPoint(70, new LoopService().GetIdLoop(1), points.GetPointTypeId(3), 4, "Hall");
            points.UpdateAll();
            _causeCatalogs = Catalogs(TreeItemMode.Inputs, CauseEffectType.Input);
            _effectCatalogs = Catalogs(TreeItemMode.Outputs, CauseEffectType.Output);
        }

        /// <summary>
        /// wndAlarms.GetCatalogs: the catalog of each target type on one side.
        /// </summary>
        private static Hashtable Catalogs(TreeItemMode side, CauseEffectType local)
        {
            var catalogs = new Hashtable();
            foreach (var type in new[] { CauseEffectType.SingleEvent, local, CauseEffectType.Zone, CauseEffectType.Panel })
            {
                catalogs.Add(type, new OperationService().GetCauseEffectCatalog((byte)type, (byte)side).Select(x => new CauseCatalogItem { Id = x.id, Description = x.description }).ToList());
            }
            return catalogs;
        }

        /// <summary>
        /// The edition panel after dropping a point and a zone from the cause tree and a local
        /// output from the effect tree, with an And operator.
        /// </summary>
        private OperationViewModel Edited()
        {
            var edit = new OperationViewModel(new Operation(), OperationMode.OperationEdition);
            edit.Drop(new TreeNode(70, "070 - Hall", TreeItemType.Point, TreeItemMode.Inputs, "0 - All Ports"), _causeCatalogs);
            edit.Drop(new TreeNode(4, "004 - Zone 4", TreeItemType.Zone, TreeItemMode.Inputs), _causeCatalogs);
            edit.Drop(new TreeNode(3, "4 - Output 4", TreeItemType.Output, TreeItemMode.Outputs), _effectCatalogs);
            edit.OperatorVM.Model.LogicOperation = OperatorType.And;
            edit.OperatorVM.Model.DayTimer = 30;
            edit.OperatorVM.Model.NightTimer = 60;
            edit.OperatorVM.Model.SetFlagEffects(5);
            return edit;
        }

        /// <summary>
        /// butSave_Click for a new operation: the copy it lists, stored with SaveNew's rows.
        /// </summary>
        private static OperationViewModel SaveNew(OperationViewModel edit, int operationId)
        {
            var operation = new Operation
            {
                OperationId = operationId,
                Causes = edit.GetCausesWithNoRepetitions().Select(x => x.Model).ToList(),
                EffectItem = edit.EffectVM.Model,
                OperatorItem = edit.OperatorVM.Model
            };
            var row = new EvolutionData.Model.Operation
            {
                operationId = operation.OperationId,
                dayTimer = operation.OperatorItem.DayTimer,
                nightTimer = operation.OperatorItem.NightTimer,
                operatorItem = (byte)operation.OperatorItem.LogicOperation,
                flagEffects = operation.OperatorItem.GetEffectFlagsNumericValue()
            };
            EntityModel.entities.Operation.Add(row);
            EntityModel.entities.SaveChanges();
            foreach (var cause in operation.Causes)
            {
                EntityModel.entities.OperationCausesCollection.Add(new EvolutionData.Model.OperationCausesCollection
                {
                    idDevice = Convert.ToInt16(cause.Id), idOperation = row.id, idCauseEffectCatalog = cause.SelectedCauseEffect.Id,
                    LastId = Convert.ToInt16(cause.LastId), Port = Convert.ToInt16(cause.Port), deviceType = Convert.ToByte(cause.Type)
                });
            }
            var effect = operation.EffectItem;
            EntityModel.entities.OperationEffects.Add(new EvolutionData.Model.OperationEffects
            {
                idDevice = Convert.ToInt16(effect.Id), idOperation = row.id, idCauseEffectCatalog = effect.SelectedCauseEffect.Id,
                LastId = Convert.ToInt16(effect.LastId), Port = Convert.ToInt16(effect.Port), deviceType = Convert.ToByte(effect.Type)
            });
            EntityModel.entities.SaveChanges();
            operation.Id = (int)row.id;
            return new OperationViewModel(operation, OperationMode.OperationConfiguration);
        }

        /// <summary>
        /// wndAlarms.Load: the stored rows back as domain objects.
        /// </summary>
        private List<Operation> Load()
        {
            Func<EvolutionData.Model.OperationCausesCollection, CauseEffectItem, Hashtable, CauseEffectItem> fill = (row, item, catalogs) =>
            {
                item.Id = row.idDevice.ToString();
                item.LastId = Convert.ToInt32(row.LastId);
                item.Port = Convert.ToInt32(row.Port);
                item.SelectedCauseEffect = new CauseCatalogItem { Id = row.idCauseEffectCatalog };
                Enum.TryParse(row.deviceType.ToString(), out CauseEffectType type);
                item.Type = type;
                item.Catalog = (List<CauseCatalogItem>)catalogs[item.Type];
                return item;
            };
            return EntityModel.entities.Operation.ToList().Select(x =>
            {
                var op = new Operation { Id = (int)x.id, OperationId = x.operationId };
                op.OperatorItem.DayTimer = x.dayTimer;
                op.OperatorItem.NightTimer = x.nightTimer;
                op.OperatorItem.LogicOperation = x.operatorItem == 0 ? OperatorType.Or : OperatorType.And;
                op.OperatorItem.SetFlagEffects(x.flagEffects);
                var e = EntityModel.entities.OperationEffects.First(y => y.idOperation == op.Id);
                op.EffectItem = (Effect)fill(new EvolutionData.Model.OperationCausesCollection { idDevice = e.idDevice, LastId = e.LastId, Port = e.Port, idCauseEffectCatalog = e.idCauseEffectCatalog, deviceType = e.deviceType }, new Effect(), _effectCatalogs);
                op.Causes = new OperationService().GetOperationCauses(op.Id).Select(y => (Cause)fill(y, new Cause(), _causeCatalogs)).ToList();
                return op;
            }).ToList();
        }

        [Fact]
        public void DroppedNodesSavedAsNewComeBackTheSame()
        {
            var edit = Edited();
            edit.Drop(new TreeNode(70, "070 - Hall", TreeItemType.Point, TreeItemMode.Inputs), _causeCatalogs);
            Assert.Equal(3, edit.Causes.Count);
            Assert.Equal(2, edit.GetCausesWithNoRepetitions().Count);
            var effect = edit.EffectVM.Model;
            Assert.Equal(("3", 4, CauseEffectType.Output, "Activate"), (effect.Id, effect.LastId, effect.Type, effect.SelectedCauseEffect.Description));

            var alarms = new AlarmsViewModel { OperationVM = edit };
            alarms.UpdateOperationId();
            SaveNew(edit, edit.Model.OperationId);

            Db.Reopen();
            var loaded = Load().Single();
            Assert.Equal((1, OperatorType.And, 30, 60, (byte)5), (loaded.OperationId, loaded.OperatorItem.LogicOperation, loaded.OperatorItem.DayTimer, loaded.OperatorItem.NightTimer, loaded.OperatorItem.GetEffectFlagsNumericValue()));
            Assert.Equal(new[] { ("70", CauseEffectType.SingleEvent, "Fire alarm"), ("4", CauseEffectType.Zone, "Fire alarm") },
                loaded.Causes.OrderBy(x => x.Type).Select(x => (x.Id, x.Type, x.Catalog.Single(c => c.Equals(x.SelectedCauseEffect)).Description)));
            Assert.Equal(("3", 4, CauseEffectType.Output, 26), (loaded.EffectItem.Id, loaded.EffectItem.LastId, loaded.EffectItem.Type, loaded.EffectItem.SelectedCauseEffect.Id));
        }

        [Fact]
        public void EditReplacesTheRowsAndDeleteRenumbers()
        {
            var first = SaveNew(Edited(), 1);
            SaveNew(Edited(), 2);
            var third = SaveNew(Edited(), 3);

            // SaveExisting: the point cause kept, the zone cause and the effect changed.
            var service = new OperationService();
            service.DeleteOperationCauses(third.Model.Id);
            EntityModel.entities.OperationCausesCollection.Add(new EvolutionData.Model.OperationCausesCollection { idOperation = third.Model.Id, idDevice = 70, deviceType = 0, idCauseEffectCatalog = 1, LastId = 0, Port = 0 });
            EntityModel.entities.OperationCausesCollection.Add(new EvolutionData.Model.OperationCausesCollection { idOperation = third.Model.Id, idDevice = 9, deviceType = 2, idCauseEffectCatalog = 6, LastId = 9, Port = 0 });
            service.DeleteOperationEffect(third.Model.Id);
            EntityModel.entities.OperationEffects.Add(new EvolutionData.Model.OperationEffects { idOperation = third.Model.Id, idDevice = 2, deviceType = 6, idCauseEffectCatalog = 27, LastId = 3, Port = 0 });
            service.UpdateAll();

            var alarms = new AlarmsViewModel { OperationsNumber = 3 };
            alarms.Delete(first);

            Db.Reopen();
            var operations = Load().OrderBy(x => x.Id).ToList();
            Assert.Equal(new[] { 1, 2 }, operations.Select(x => x.OperationId));
            Assert.Equal(new[] { "9", "70" }, operations[1].Causes.Select(x => x.Id).OrderBy(x => x.Length));
            Assert.Equal(("2", 27), (operations[1].EffectItem.Id, operations[1].EffectItem.SelectedCauseEffect.Id));
            Assert.Equal(4, new OperationService().GetTotalNumberCausesSystem());
            Assert.Equal(2, alarms.OperationsNumber);
        }

        [Fact]
        public void AClonedOperationIsEditedAlone()
        {
            var listed = new OperationViewModel(Edited().Clone(OperationMode.OperationConfiguration).Model, OperationMode.OperationConfiguration);
            var clone = listed.Clone(OperationMode.OperationEdition);
            clone.Causes[0].LastId = 2;
            clone.Causes[1].Model.SelectedCauseEffect = clone.Causes[1].Model.Catalog[1];
            clone.EffectVM.Model.Port = 1;
            clone.OperatorVM.Model.EffectFlags[1] = true;
            clone.Drop(new TreeNode(0, "1 - Input 1", TreeItemType.Input, TreeItemMode.Inputs), _causeCatalogs);

            Assert.Equal((0, 1, 2), (listed.Causes[0].LastId, listed.Causes[1].Model.SelectedCauseEffect.Id - 5, listed.Causes.Count));
            Assert.Equal((0, (byte)5), (listed.EffectVM.Model.Port, listed.OperatorVM.Model.GetEffectFlagsNumericValue()));
            Assert.Equal(("0", 1, CauseEffectType.Input), (clone.Causes[2].Model.Id, clone.Causes[2].LastId, clone.Causes[2].Model.Type));
            Assert.Equal((byte)7, clone.OperatorVM.Model.GetEffectFlagsNumericValue());
        }
    }
}
