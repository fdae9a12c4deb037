/*
 * Checks how the alarms screen edits operations, on a fresh template that holds one point, 070, on
 * loop 1 in zone 4. The constructor builds the cause and effect catalogs once per test. Edited
 * drops tree nodes into an OperationViewModel with those catalogs, the way the window does. The
 * tests then follow dropped nodes into causes, the effect and an operation id, delete one of three
 * stored operations, and check that an edited clone leaves the listed operation unchanged.
 */
using System.Collections;
using System.Linq;
using Evolution.ViewModel.Screens;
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
        /// <summary>
        /// Keyed by CauseEffectType, each value holds the CauseCatalogItem list for that type on
        /// the inputs side; _effectCatalogs holds the same for the outputs side.
        /// </summary>
        private readonly Hashtable _causeCatalogs;
        private readonly Hashtable _effectCatalogs;

        public AlarmsTests()
        {
            Db.OpenTemplate();
            var points = new PointService();
            // Point 70 in zone 4 matches the "070 - Hall" and zone 4 nodes that Edited drops, and
            // UpdateAll saves it to the working database.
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
            // The side's own type, Input or Output, is never one of the three shared keys, so
            // Hashtable.Add, which throws on a duplicate key, gets four distinct keys.
            foreach (var type in new[] { CauseEffectType.SingleEvent, local, CauseEffectType.Zone, CauseEffectType.Panel })
            {
                // Both enum values are cast to byte for the service query, and each catalog row's
                // id and description are copied into a new CauseCatalogItem.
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
            // 5 sets flags 0 and 2. AClonedOperationIsEditedAlone reads it back as 5, and after
            // setting flag 1 it reads 7 (5 + 2).
            edit.OperatorVM.Model.SetFlagEffects(5);
            return edit;
        }

        [Fact]
        public void DroppedNodesBecomeCausesAndTheEffect()
        {
            var edit = Edited();
            // This drops the same point again without its port text. Causes grows to 3, but
            // GetCausesWithNoRepetitions still yields only point 70 and zone 4.
            edit.Drop(new TreeNode(70, "070 - Hall", TreeItemType.Point, TreeItemMode.Inputs), _causeCatalogs);
            Assert.Equal(3, edit.Causes.Count);
            Assert.Equal(new[] { ("70", CauseEffectType.SingleEvent, "Fire alarm"), ("4", CauseEffectType.Zone, "Fire alarm") },
                edit.GetCausesWithNoRepetitions().Select(x => (x.Model.Id, x.Model.Type, x.Model.SelectedCauseEffect.Description)));
            var effect = edit.EffectVM.Model;
            // The output node with id 3 and label "4 - Output 4" gives Id "3" and LastId 4, with
            // catalog entry 26 "Activate" selected.
            Assert.Equal(("3", 4, CauseEffectType.Output, 26, "Activate"), (effect.Id, effect.LastId, effect.Type, effect.SelectedCauseEffect.Id, effect.SelectedCauseEffect.Description));

            var alarms = new AlarmsViewModel { OperationVM = edit };
            alarms.UpdateOperationId();
            Assert.Equal(1, edit.Model.OperationId);
        }

        private static EvolutionData.Model.Operation AddOperation(OperationService service, long id, short zone)
        {
            // id and operationId start out equal. After the deletion, third.id still finds its
            // causes while operationId has been renumbered.
            var operation = new EvolutionData.Model.Operation { id = id, operationId = (int)id, operatorItem = 1, dayTimer = 10 };
            var effect = new EvolutionData.Model.OperationEffects { idOperation = id, idDevice = 3, deviceType = 6, idCauseEffectCatalog = 26 };
            var causes = new[]
            {
                new EvolutionData.Model.OperationCausesCollection { idOperation = id, idDevice = 0, deviceType = 5, idCauseEffectCatalog = 16 },
                new EvolutionData.Model.OperationCausesCollection { idOperation = id, idDevice = zone, deviceType = 2, idCauseEffectCatalog = 6 }
            }.ToList();
            service.AddOperation(operation, effect, causes);
            return operation;
        }

        [Fact]
        public void DeleteRenumbersTheStoredOperations()
        {
            var service = new OperationService();
            var first = AddOperation(service, 1, 4);
            AddOperation(service, 2, 5);
            var third = AddOperation(service, 3, 6);
            service.UpdateAll();

            var alarms = new AlarmsViewModel { OperationsNumber = 3 };
            alarms.Delete(new OperationViewModel(new Operation { Id = (int)first.id }, OperationMode.OperationConfiguration));

            // Reopen drops the shared context, so the checks read what Delete wrote to the file.
            Db.Reopen();
            service = new OperationService();
            // Operations 2 and 3 remain, sorted by id, and their operationId values close the gap
            // to 1 and 2.
            Assert.Equal(new[] { 1, 2 }, service.GetOperations().OrderBy(x => x.id).Select(x => x.operationId));
            Assert.Equal(new short[] { 0, 6 }, service.GetOperationCauses((int)third.id).Select(x => x.idDevice).OrderBy(x => x));
            // Two operations with two causes each leave 4 causes in the system.
            Assert.Equal(4, service.GetTotalNumberCausesSystem());
            Assert.Equal(2, alarms.OperationsNumber);
        }

        [Fact]
        public void AClonedOperationIsEditedAlone()
        {
            // The model is cloned to configuration and wrapped in a new view model, as the list
            // holds a stored operation; cloning that back to edition gives the copy the window
            // edits.
            var listed = new OperationViewModel(Edited().Clone(OperationMode.OperationConfiguration).Model, OperationMode.OperationConfiguration);
            var clone = listed.Clone(OperationMode.OperationEdition);
            clone.Causes[0].Model.LastId = 2;
            clone.Causes[1].Model.SelectedCauseEffect = clone.Causes[1].Model.Catalog[1];
            clone.EffectVM.Model.Port = 1;
            clone.OperatorVM.Model.EffectFlags[1] = true;
            clone.Drop(new TreeNode(0, "1 - Input 1", TreeItemType.Input, TreeItemMode.Inputs), _causeCatalogs);

            // The listed copy keeps LastId 0, a zone cause selection whose id is 6 (6 - 5 = 1),
            // and two causes, so none of the clone's edits reached it.
            Assert.Equal((0, 1, 2), (listed.Causes[0].Model.LastId, listed.Causes[1].Model.SelectedCauseEffect.Id - 5, listed.Causes.Count));
            Assert.Equal((0, (byte)5), (listed.EffectVM.Model.Port, listed.OperatorVM.Model.GetEffectFlagsNumericValue()));
            Assert.Equal(("0", 1, CauseEffectType.Input), (clone.Causes[2].Model.Id, clone.Causes[2].Model.LastId, clone.Causes[2].Model.Type));
            Assert.Equal((byte)7, clone.OperatorVM.Model.GetEffectFlagsNumericValue());
        }
    }
}
