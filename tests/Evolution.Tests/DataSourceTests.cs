/*
 * Follows the data source screen through a full cycle: start new, save under a name, open it,
 * start new again and reopen. A listener records every DataSourceChanged name. Zone 9's text shows
 * which database is loaded.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evolution.ViewModel.Screens;
using EvolutionData.Services.ZoneService;
using Xunit;

namespace Evolution.Tests
{
    public class DataSourceTests
    {
        [Fact]
        public void NewSaveUnderANameAndOpenAgain()
        {
            Db.OpenTemplate();
            var heard = new List<string>();
            var dataSource = new DataSourceViewModel();
            // Each raise adds the name it carries, so the order of the raises can be checked
            // below.
            dataSource.DataSourceChanged += (sender, e) => heard.Add(e.DataSourceName);

            Assert.Equal(string.Empty, dataSource.NewDataSource());
            Assert.Equal("new", dataSource.CurrentDB);

            var zone = new ZoneService().GetZoneCollection().First(x => x.zoneId == 9);
            zone.zoneText = "Kitchen";
            new ZoneService().UpdateZone(zone);

            // butAcceptName_Click: the name typed in the box, save, then open the selected name.
            dataSource.CurrentDB = "plant";
            dataSource.SaveCurrentDataSource();
            Assert.Contains("plant", dataSource.FileNames);
            dataSource.OpenDataSource(dataSource.CurrentDB);
            Assert.True(File.Exists("Resource/DB/Repository/plant.db"));
            Assert.Equal("009 - Kitchen", new ZoneService().GetZoneDescription(9));

            dataSource.NewDataSource();
            Assert.Equal("009 - Zone 9", new ZoneService().GetZoneDescription(9));

            // Opening by name returns a status text that names the file.
            Assert.Equal("plant.db opened correctly", dataSource.OpenDataSource("plant"));
            Assert.Equal("009 - Kitchen", new ZoneService().GetZoneDescription(9));
            // The names in order come from NewDataSource, the save, the open, NewDataSource and
            // the second open.
            Assert.Equal(new[] { "new", "plant", "plant", "new", "plant" }, heard);

            // btnRefresh_Click: the list the window is bound to is refilled, the current name in it.
            var listed = dataSource.FileNames;
            dataSource.Refresh();
            // OpenTemplate deleted every saved file, so "plant" is the only name left, and it is
            // the current one.
            Assert.Equal(new[] { "plant" }, listed);
            Assert.Contains(dataSource.CurrentDB, listed);
        }
    }
}
