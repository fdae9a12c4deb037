/*
 * Checks the inventory screen's totals for the type 3 item and the zone text screen. A total is
 * raised and then lowered, which adds and removes unassigned points. A total below the assigned
 * count is refused with a message. Zone texts are saved and then reread after Reopen, and a
 * discarded edit never reaches the file.
 */
using System.Linq;
using Evolution.ViewModel.Screens;
using EvolutionData.Services.InventoryService;
using EvolutionData.Services.LoopService;
using EvolutionData.Services.PointService;
using EvolutionData.Services.ZoneService;
using Xunit;

namespace Evolution.Tests
{
    public class InventoryZonesTests
    {
        public InventoryZonesTests()
        {
            Db.OpenTemplate();
        }

        /// <summary>
        /// Single throws unless exactly one listed item has inventory type 3.
        /// </summary>
        private static InventoryItemViewModel Smoke(InventoryViewModel inventory)
        {
            return inventory.Items.Single(x => x.Model.inventoryTypeId == 3);
        }

        [Fact]
        public void InventoryTotalsAddAndRemoveUnassignedPoints()
        {
            // An item with no active flag is left out, as an inactive one.
            new InventoryService().GetInventoryByPointType(4).active = null;
            // A placed point with a high id: the new unassigned points take the ids after it.
            var points = new PointService();
            // This point is placed at id 254, so new unassigned points must start above it.
            points.AddNewPoint(254, new LoopService().GetIdLoop(1), points.GetPointTypeId(7), 2, "Kitchen");
            new InventoryService().GetInventoryByPointType(7).numberOfObjects = 1;
            points.UpdateAll();
            var inventory = new InventoryViewModel();
            Assert.DoesNotContain(inventory.Items, x => x.Model.inventoryTypeId == 4);

            Smoke(inventory).NumObjects = 3;
            // An empty string from Update means no error.
            Assert.Equal(string.Empty, inventory.Update());
            Assert.Equal(3, new InventoryService().GetExistingInventoryItemsNotAssigned(3));
            Assert.Equal(new short[] { 255, 256, 257 }, new PointService().GetUnusedPoints(3).Select(x => x.pointId).OrderBy(x => x));

            inventory = new InventoryViewModel();
            Assert.Equal(3, Smoke(inventory).NumObjects);
            Smoke(inventory).NumObjects = 1;
            inventory.Update();
            // Lowering the total from 3 to 1 leaves one unassigned point.
            Assert.Equal(1, new InventoryService().GetExistingInventoryItemsNotAssigned(3));
            Assert.Equal(1, Smoke(new InventoryViewModel()).NumObjects);
        }

        [Fact]
        public void InventoryRefusesTotalsBelowTheAssigned()
        {
            var inventory = new InventoryViewModel();
            Smoke(inventory).NumObjects = 1;
            inventory.Update();
            var point = new PointService().GetUnusedPoints(3).Single();
            // Giving the only unused point a zone and a loop turns it into an assigned one.
            point.idZone = 2;
            point.idLoop = new LoopService().GetIdLoop(1);
            new PointService().UpdateAll();

            inventory = new InventoryViewModel();
            Assert.Equal(1, Smoke(inventory).NumObjectsUsed);
            Smoke(inventory).NumObjects = 0;
            // 0 is below the one assigned point, so Update returns this message and the stored
            // total stays at 1.
            Assert.Equal("\n - Number of objects(0) assigned can't be setted for inventory type Smoke sensor (C)", inventory.Update());
            Assert.Equal(1, Smoke(new InventoryViewModel()).NumObjects);
        }

        [Fact]
        public void ZoneTextsAreSavedAndExitDropsEdits()
        {
            var zones = new ZonesViewModel();
            // Resume index i holds zone i + 1, as the checks on zones 1 and 2 show.
            zones.Resume[0].ZoneText = "Hall";
            zones.Resume[1].ZoneText = "Stairs";
            zones.Update();

            Db.Reopen();
            Assert.Equal("001 - Hall", new ZoneService().GetZoneDescription(1));
            zones = new ZonesViewModel();
            Assert.Equal("Stairs", zones.Resume[1].ZoneText);

            // butExit_Click: a new view model reloads the zones, the edit is gone.
            zones.Resume[2].ZoneText = "Unsaved";
            new ZonesViewModel();
            // UpdateAll saves whatever the shared context holds, so zone 3 reads its default text
            // only if the new view model dropped the edit.
            new ZoneService().UpdateAll();
            Db.Reopen();
            Assert.Equal("003 - Zone 3", new ZoneService().GetZoneDescription(3));
        }
    }
}
