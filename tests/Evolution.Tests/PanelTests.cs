/*
 * Checks the panel tree, its summary pages and its edit pages on a template with one point, 5, in
 * zone 2 on loop 1. Tree unpacks the network's child list into loop, input and output view models.
 * The tests compare what these show, save and notify with what the database then holds. They also
 * cover a point without a zone, a panel with no networks, and inserting and deleting points
 * against the inventory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Evolution.ViewModel.Screens;
using EvolutionData.Services.InputService;
using EvolutionData.Services.InventoryService;
using EvolutionData.Services.LoopService;
using EvolutionData.Services.NetworkService;
using EvolutionData.Services.OutputService;
using EvolutionData.Services.PointService;
using Xunit;

namespace Evolution.Tests
{
    public class PanelTests
    {
        public PanelTests()
        {
            Db.OpenTemplate();
            var points = new PointService();
            // Every test finds this point on loop 1, and Reopen makes the view models load it from
            // the file.
            points.AddNewPoint(5, new LoopService().GetIdLoop(1), points.GetPointTypeId(18), 2, "Hall");
            points.UpdateAll();
            Db.Reopen();
        }

        /// <summary>
        /// This relies on ListNetworkElem holding loops, inputs and outputs in that order; any
        /// other order fails the casts.
        /// </summary>
        private static (NetworkViewModel, LoopViewModel, InputCollectionViewModel, OutputCollectionViewModel) Tree(PanelInfoViewModel panel)
        {
            var network = panel.BasicHierarchyCollection.Single();
            var loops = (LoopCollectionViewModel)network.ListNetworkElem[0];
            return (network, loops.ListElems.Single(), (InputCollectionViewModel)network.ListNetworkElem[1], (OutputCollectionViewModel)network.ListNetworkElem[2]);
        }

        [Fact]
        public void TreeSummariesAndPointOptionsShowTheDatabase()
        {
            var (network, loop, inputs, outputs) = Tree(new PanelInfoViewModel());

            Assert.Equal(("Panel", "Loop 1"), (network.PanelText, loop.Description));
            Assert.Equal(new[] { "5 - Hall" }, loop.ListPoint.Select(x => x.PointText));
            // Stored inputs 0 and 1 and outputs 2 and 3 show up here as ids one higher.
            Assert.Equal(new byte[] { 1, 2 }, inputs.ListElems.Select(x => x.InputId));
            Assert.Equal(new byte[] { 3, 4 }, outputs.ListElems.Select(x => x.OutputId));

            // The summary page text is HTML with one list item for each count.
            string system = new PagSystemResumeViewModel().Text;
            Assert.Contains("<li>Loops: 1</li>", system);
            Assert.Contains("<li>Inputs: 2</li>", system);
            Assert.Contains("<li>Outputs: 2</li>", system);
            Assert.Contains("<li>Devices: 1</li>", system);
            string loops = new PagLoopResumeViewModel((int)loop.LoopModel.idNetwork).Text;
            Assert.Contains("<li>Loop 1</li>", loops);
            // The loop summary lists each point type with its count, and each point with its zone.
            Assert.Contains("<li>Multicriteria smoke sensor (C) (1)</li>", loops);
            Assert.Contains("<li>Hall (Zone 2)</li>", loops);

            var options = new PagPointViewModel(loop.ListPoint.Single()).PredefinedValues.Children;
            Assert.Equal(new[] { "Optical sensitivity", "Heat sensor", "Dual optical" }, options.Select(x => x.DescriptorName));
        }

        [Fact]
        public void PagesSaveTheirEditsAndTheTreeLabelsFollow()
        {
            var (network, loop, inputs, outputs) = Tree(new PanelInfoViewModel());
            var raised = new HashSet<string>();
            // Each raised change is recorded as "Type.Property" from five nodes: network, loop,
            // first input, second output and the point.
            foreach (INotifyPropertyChanged node in new INotifyPropertyChanged[] { network, loop, inputs.ListElems[0], outputs.ListElems[1], loop.ListPoint.Single() })
            {
                node.PropertyChanged += (sender, e) => raised.Add(sender.GetType().Name + "." + e.PropertyName);
            }

            // Ids typed and then taken back; the texts they rewrite are set again below.
            loop.ListPoint.Single().PointId = 6;
            loop.ListPoint.Single().PointId = 5;
            loop.LoopId = 2;
            loop.LoopId = 1;
            network.PanelText = "Main";
            network.Owner = "ACME";
            network.SaveModel();
            var input = new PagInputViewModel(inputs.ListElems[0]);
            input.ViewmodelOrigin.Description = "Door";
            // AvailableZones pairs each shown ZoneId with the model's idZone, and idZone is the
            // value stored.
            input.ViewmodelOrigin.InputZone = input.AvailableZones.Single(x => x.ZoneId == 5).Model.idZone;
            input.SaveModel();
            // ListElems[1] shows OutputId 4, which is stored as outputId 3, as the check after
            // Reopen reads it.
            var output = new PagOutputViewModel(outputs.ListElems[1]);
            output.ViewmodelOrigin.Description = "Siren";
            output.ViewmodelOrigin.OutputZone = output.AvailableZones.Single(x => x.ZoneId == 6).Model.idZone;
            output.SaveModel();
            var point = new PagPointViewModel(loop.ListPoint.Single());
            point.ViewmodelOrigin.PointText = "Lobby";
            point.ViewmodelOrigin.PointZone = point.AvailableZones.Single(x => x.ZoneId == 7).Model.idZone;
            point.SaveModel();
            // PagLoop.butAceptar_Click
            var pagLoop = new PagLoopViewModel(loop);
            pagLoop.ViewModelToUse.LoopText = "East wing";
            // Update on the loop's view model is what saves the loop text, as the Reopen check
            // shows.
            pagLoop.ViewModelToUse.Update();

            // The names the tree and the loop page's grid bind.
            Assert.Superset(new HashSet<string> { "NetworkViewModel.PanelText", "LoopViewModel.Description", "InputViewModel.Description",
                "OutputViewModel.Description", "PointViewModel.PointText", "PointViewModel.PointId", "LoopViewModel.LoopId" }, raised);

            Db.Reopen();
            var stored = new NetworkService().GetNetworkCollection().Single();
            Assert.Equal(("Main", "ACME"), (stored.panelText, stored.owner));
            Assert.Equal("East wing", new LoopService().GetLoopCollection(stored).Single().loopText);
            // Only the first input was edited, so the second keeps its template text and zone 1.
            Assert.Equal(new[] { ("Door", 5L), ("Input 2", 1L) }, new InputService().GetInputCollection().Select(x => (x.description, x.idZone)));
            Assert.Equal(("Siren", 6L), new OutputService().GetOutputCollection().Where(x => x.outputId == 3).Select(x => (x.description, x.idZone)).Single());
            Assert.Equal("005 - Lobby", new PointService().GetPointDescription(5));
            Assert.Equal(7, new PointService().GetPoint(5).idZone);
        }

        [Fact]
        public void APointWithNoZoneOnTheLoopIsSummedUpAndOfferedAsUnused()
        {
            var points = new PointService();
            var loop = new LoopService().GetLoopCollection(new NetworkService().GetNetworkCollection().Single()).Single();
            // AddNewPoint returns the new entity, and its zone is cleared before the save.
            points.AddNewPoint(6, loop.idLoop, points.GetPointTypeId(18), 2, "Spare").idZone = null;
            points.UpdateAll();

            Assert.Contains("<li>Spare ()</li>", new PagLoopResumeViewModel((int)loop.idNetwork).Text);
            // A point with no zone is left out of the loop's resume collection but is offered as
            // unused for its type, even though it sits on the loop.
            Assert.Equal(new short[] { 5 }, points.GetPointResumeCollection(loop).Select(x => x.pointId));
            Assert.Equal(new short[] { 6 }, points.GetUnusedPoints(loop, points.GetPointTypeId(18)).Select(x => x.pointId));
        }

        [Fact]
        public void WithoutNetworksTheInventoryColumnStillLoads()
        {
            // Raw SQL on the shared context removes every network row.
            EvolutionData.ModelClass.EntityModel.entities.Database.ExecuteSqlCommand("DELETE FROM Network");
            new InventoryService().GetInventoryByPointType(4).numberOfObjects = 2;
            new InventoryService().UpdateAll();

            var panel = new PanelInfoViewModel();
            panel.RefreshInventoryViewModel(typeof(LoopViewModel));

            Assert.Empty(panel.BasicHierarchyCollection);
            // With no network in the tree, the inventory list still loads, and type 4 is its only
            // item.
            Assert.Equal(4, panel.ElementsEditable.Single().Model.inventoryTypeId);
        }

        [Fact]
        public void InventoryDroppedOnTheLoopInsertsPointsAndDeleteGivesThemBack()
        {
            // The Inventory screen: three objects of the type.
            var inventory = new InventoryService().GetInventoryByPointType(4);
            inventory.numberOfObjects = 3;
            // Type 4 now has three objects, which is what the Inventory screen would store.
            new InventoryUpdateService().UpdateInventoryItem(inventory, 3);
            var panel = new PanelInfoViewModel();
            var (network, loop, inputs, outputs) = Tree(panel);
            panel.RefreshInventoryViewModel(loop.GetType());
            var item = panel.ElementsEditable.Single();
            // All three objects are unused, since no point of type 4 is on a loop yet.
            Assert.Equal((4, 3L, 0L), (item.Model.inventoryTypeId, item.NumObjectsUnused, item.NumObjectsUsed));

            // wndInsertPoint: the unused points of the type; AcceptPoints_Click: two points from id 10.
            var unused = new PointService().GetUnusedPoints(new PointService().GetIdPointType(item.Model.inventoryTypeId));
            var zone = new InsertPointViewModel().AvailableZones.Single(x => x.ZoneId == 8);
            var inserted = new List<PointViewModel>();
            // Ids 10 and 11 take unused[0] and unused[1], since the index is the id minus 10.
            for (byte id = 10; id < 12; id++)
            {
                var point = unused[id - 10];
                point.pointId = id;
                // D2 pads the id to two digits, giving "Smoke10" and "Smoke11".
                point.pointText = "Smoke" + id.ToString("D2");
                point.Loop = loop.LoopModel;
                point.idZone = zone.Model.idZone;
                inserted.Add(new PointViewModel { PointModel = point });
            }
            // tvMain_Drop
            inserted.ForEach(loop.AddNewPoint);
            // loop.Update saves the points. item.Update and the refresh then recount the inventory
            // to 2 used.
            loop.Update();
            item.Update();
            panel.RefreshInventoryViewModel(loop.GetType());

            var stored = new PointService().GetPointCollection(loop.LoopModel);
            Assert.Equal(new short[] { 5, 10, 11 }, stored.Select(x => x.pointId));
            Assert.Equal(new long?[] { 8, 8 }, stored.Where(x => x.pointId >= 10).Select(x => x.idZone));
            Assert.Equal(2, panel.ElementsEditable.Single().NumObjectsUsed);
            // CheckPointId: an id the loop has is refused.
            Assert.Contains(loop.ListPoint, x => x.PointId == 10);

            // PagLoop's delete, with the inventory GetPage hands to the loop.
            loop.Inventory = panel.ElementsEditable;
            var page = new PagLoopViewModel(loop);
            int deleted = 0;
            page.PointDeleted += (sender, e) => deleted++;
            page.DeletePoint(page.Resume.Single(x => x.PointId == 10));

            Assert.DoesNotContain(loop.ListPoint, x => x.PointId == 10);
            Assert.Equal(1, deleted);
            Db.Reopen();
            loop = Tree(new PanelInfoViewModel()).Item2;
            // After the delete and Reopen, point 10 is gone from the file. Of the three objects,
            // one is still assigned (11) and two are unassigned.
            Assert.Equal(new short[] { 5, 11 }, new PointService().GetPointCollection(loop.LoopModel).Select(x => x.pointId));
            Assert.Equal(1, new InventoryService().GetExistingInventoryItemsAssigned(4));
            Assert.Equal(2, new InventoryService().GetExistingInventoryItemsNotAssigned(4));
        }
    }
}
