/*
 * Checks the template database and the data tools as the services read them. It covers the panel's
 * counts and ids, a point added and then read back from the file, and port checks against the
 * device tooltips XML. The XML is edited for one case and always restored afterwards.
 */
using System.IO;
using System.Linq;
using EvolutionData.Services.LoopService;
using EvolutionData.Services.NetworkService;
using EvolutionData.Services.PointService;
using EvolutionData.Services.ZoneService;
using EvolutionData.Services.InputService;
using EvolutionData.Services.OutputService;
using EvolutionData.Tools;
using Xunit;

namespace Evolution.Tests
{
    public class DataTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a fresh template.
        /// </summary>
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
            // Stored input ids are 0 and 1 and output ids are 2 and 3. PanelTests shows the tree
            // listing them one higher.
            Assert.Equal(new byte[] { 0, 1 }, new InputService().GetInputCollection(network).Select(x => x.inputId));
            Assert.Equal(new byte[] { 2, 3 }, new OutputService().GetOutputCollection(network).Select(x => x.outputId));
            // A zone description is the id padded to three digits, followed by the zone text.
            Assert.Equal("007 - Zone 7", new ZoneService().GetZoneDescription(7));
            Assert.Equal(1, new OutputService().GetOutputZone(3));
        }
    
        [Fact]
        public void NewPointIsListedOnItsLoopWithTheDefaultOptionsOfItsType()
        {
            var service = new PointService();
            service.AddNewPoint(5, new LoopService().GetIdLoop(1), service.GetPointTypeId(3), 4, "Hall");
            service.UpdateAll();
            // Reopen makes the checks below read the file, not the context.
            Db.Reopen();

            var loop = new NetworkService().GetNetworkCollection().Single().Loop.Single();
            var point = new PointService().GetPointCollection(loop).Single();
            // The value 34 was not passed to AddNewPoint, so it comes from the defaults of the
            // point type.
            Assert.Equal((5, 4L, 34L), (point.pointId, point.idZone.Value, point.deviceOptions.Value));
            Assert.Equal("Smoke sensor (C)", point.PointType.description);
            Assert.Equal("005 - Hall", new PointService().GetPointDescription(5));
        }

        [Fact]
        public void PortsAreCheckedAgainstTheTooltipsOfTheType()
        {
            var tooltips = new DevicesToolTipsManager();

            // The type name here has a leading space and still finds the entry.
            Assert.Contains("\n1 - Input 1\n", tooltips.GetToolTipDescription(" Input/output module", true));
            Assert.Equal(string.Empty, tooltips.IsCorrectPort("Input/output module", 2, true));
            Assert.StartsWith("Value 7 is not a correct value for Port field of Device Type Input/output module.", tooltips.IsCorrectPort("Input/output module", 7, false));
            Assert.Equal(string.Empty, tooltips.IsCorrectPort("Smoke sensor (C)", 7, true));
            // This type has no ports, and IsCorrectPort above still returns no message for port 7.
            Assert.False(tooltips.ExistPort("Smoke sensor (C)", true));

            // An entry that lists no ports accepts none.
            string file = "./Resource/Documents/DevicesToolTips.xml";
            string shipped = File.ReadAllText(file);
            try
            {
                File.WriteAllText(file, shipped.Replace("<PossibleValues>0,1,2</PossibleValues>", string.Empty));
                // A manager made after the write reads the edited file, where Deluge Valve lists
                // no values, so port 1 is refused.
                Assert.StartsWith("Value 1 is not a correct value", new DevicesToolTipsManager().IsCorrectPort("Deluge Valve", 1, true));
            }
            finally
            {
                // This runs in finally, so later tests get the shipped file back even when the
                // check throws.
                File.WriteAllText(file, shipped);
            }
        }
    }
}
