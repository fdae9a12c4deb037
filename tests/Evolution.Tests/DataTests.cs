using System;
using System.Linq;
using EvolutionData.FileDBManager;
using EvolutionData.Model;
using EvolutionData.ModelClass;
using EvolutionData.Services.InventoryService;
using EvolutionData.Services.LoopService;
using EvolutionData.Services.NetworkService;
using EvolutionData.Services.OperationService;
using EvolutionData.Services.PointService;
using EvolutionData.Services.PointTypeService;
using EvolutionData.Services.ZoneService;
using EvolutionData.Services.InputService;
using EvolutionData.Services.OutputService;
using EvolutionData.Tools;
using Xunit;

namespace Evolution.Tests
{
    public class DataTests
    {
        public DataTests()
        {
            Db.OpenTemplate();
        }

        [Fact]
        public void TemplateHoldsThePanelAsTheCodeReadsIt()
        {
            var network = new NetworkService().GetNetworkCollection().Single();
            Assert.Equal(0, network.panelId);
            Assert.Equal(1, new LoopService().GetLoopCollection(network).Single().loopId);
            Assert.Equal(254, new ZoneService().GetZoneCollection().Count);
            Assert.Equal(new byte[] { 0, 1 }, new InputService().GetInputCollection(network).Select(x => x.inputId));
            Assert.Equal(new byte[] { 2, 3 }, new OutputService().GetOutputCollection(network).Select(x => x.outputId));
            Assert.Equal("007 - Zone 7", new ZoneService().GetZoneDescription(7));
            Assert.Equal(1, new OutputService().GetOutputZone(3));
        }
    
        [Fact]
        public void InventoryTotalAddsAndRemovesUnassignedPointsButNotBelowTheAssigned()
        {
            var inventory = new InventoryService().GetInventoryByPointType(3);
            var update = new InventoryUpdateService();

            update.UpdateInventoryItem(inventory, 3);
            var unused = new PointService().GetUnusedPoints(3);
            Assert.Equal(3, unused.Count);
            Assert.All(unused, p => Assert.Equal((-1L, (long?)null), (p.idLoop, p.idZone)));

            update.UpdateInventoryItem(inventory, 1);
            Assert.Equal(1, new InventoryService().GetExistingInventoryItemsNotAssigned(3));

            var point = new PointService().GetUnusedPoints(3).Single();
            point.idZone = 2;
            point.idLoop = new LoopService().GetIdLoop(1);
            new PointService().UpdateAll();

            Assert.Equal("Number of objects(0) assigned can't be setted for inventory type Smoke sensor (C)", update.CheckInventoryItem(3, "Smoke sensor (C)", 0));
            var refused = Assert.Throws<Exception>(() => update.UpdateInventoryItem(inventory, 0));
            Assert.Equal("Number of objects assigned can't be setted.", refused.Message);
            Assert.Equal(1, new InventoryService().GetExistingInventoryItemsAssigned(3));
        }

        [Fact]
        public void NewPointIsListedOnItsLoopWithTheOptionsOfItsType()
        {
            var service = new PointService();
            var loop = new NetworkService().GetNetworkCollection().Single().Loop.Single();

            service.AddNewPoint(5, new LoopService().GetIdLoop(1), service.GetPointTypeId(3), 4, "Hall");
            service.UpdateAll();
            Db.Reopen();

            loop = new NetworkService().GetNetworkCollection().Single().Loop.Single();
            var point = new PointService().GetPointCollection(loop).Single();
            Assert.Equal((5, 4L, 34L), (point.pointId, point.idZone.Value, point.deviceOptions.Value));
            Assert.Equal("Smoke sensor (C)", point.PointType.description);
            Assert.Equal("005 - Hall", new PointService().GetPointDescription(5));

            var options = new PointTypeService().GetPointTypeConfigurationValues(18).Children;
            Assert.Equal(new[] { "Optical sensitivity", "Heat sensor", "Dual optical" }, options.Select(x => x.DescriptorName));
            Assert.Equal(new object[] { "Off", "Low", "Normal", "High" }, options[0].Values);
            Assert.Empty(new PointTypeService().GetPointTypeConfigurationValues(10).Children);
        }

        private static Operation AddOperation(OperationService service, long id, short zone)
        {
            var operation = new Operation { id = id, operationId = (int)id, operatorItem = 1, dayTimer = 10 };
            var effect = new OperationEffects { idOperation = id, idDevice = 3, deviceType = 6, idCauseEffectCatalog = 26 };
            var causes = new[]
            {
                new OperationCausesCollection { idOperation = id, idDevice = 0, deviceType = 5, idCauseEffectCatalog = 16 },
                new OperationCausesCollection { idOperation = id, idDevice = zone, deviceType = 2, idCauseEffectCatalog = 6 }
            }.ToList();
            service.AddOperation(operation, effect, causes);
            return operation;
        }

        [Fact]
        public void OperationsAreStoredWithTheirRowsAndRenumberedAfterADelete()
        {
            var service = new OperationService();
            AddOperation(service, 1, 4);
            var second = AddOperation(service, 2, 5);
            AddOperation(service, 3, 6);
            service.UpdateAll();
            Db.Reopen();

            service = new OperationService();
            Assert.Equal(3, service.GetOperations().Count);
            Assert.Equal(new short[] { 0, 5 }, service.GetOperationCauses((int)second.id).Select(x => x.idDevice).OrderBy(x => x));
            Assert.Equal(26, service.GetOperationEffect((int)second.id).idCauseEffectCatalog);
            Assert.Equal(16, service.GetCauseEffectCatalogId(0, 5, 1));
            Assert.Equal(-1, service.GetCauseEffectCatalogId(0, 1, 1));

            var first = service.GetOperations().OrderBy(x => x.operationId).First();
            service.DeleteOperationEffect((int)first.id);
            service.DeleteOperationCauses((int)first.id);
            service.DeleteOperation((int)first.id);
            service.UpdateAll();
            Db.Reopen();

            service = new OperationService();
            Assert.Equal(new[] { 1, 2 }, service.GetOperations().OrderBy(x => x.id).Select(x => x.operationId));
            Assert.Equal(4, service.GetTotalNumberCausesSystem());
        }

        [Fact]
        public void SavedDatabaseIsListedAndBroughtBackWithItsRows()
        {
            var zone = new ZoneService().GetZoneCollection().First(x => x.zoneId == 9);
            zone.zoneText = "Kitchen";
            new ZoneService().UpdateZone(zone);

            Manager.Save("plant");
            Assert.Contains("plant", Manager.GetRepositoryNames());
            Db.Reopen();
            Assert.Equal("009 - Zone 9", new ZoneService().GetZoneDescription(9));

            EntityModel.CloseModel();
            Manager.DeleteCurrent();
            Manager.CopyToCurrent("plant.db");
            Assert.Equal("plant.db", Manager.GetCurrentName());
            EntityModel.InitModel(ModelConfig.GetConnectionString("plant.db"));
            Assert.Equal("009 - Kitchen", new ZoneService().GetZoneDescription(9));
        }

        [Fact]
        public void PortsAreCheckedAgainstTheTooltipsOfTheType()
        {
            var tooltips = new DevicesToolTipsManager();

            Assert.Contains("\n1 - Input 1\n", tooltips.GetToolTipDescription(" Input/output module", true));
            Assert.Equal(string.Empty, tooltips.IsCorrectPort("Input/output module", 2, true));
            Assert.StartsWith("Value 7 is not a correct value for Port field of Device Type Input/output module.", tooltips.IsCorrectPort("Input/output module", 7, false));
            Assert.Equal(string.Empty, tooltips.IsCorrectPort("Smoke sensor (C)", 7, true));
            Assert.False(tooltips.ExistPort("Smoke sensor (C)", true));
        }
    }
}
