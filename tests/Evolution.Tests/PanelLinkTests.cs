/*
 * Runs Test, Export and Import against a PanelSimulator through a temporary registry folder. It
 * also checks the failure path when no simulator is running. One round trip sets zone, input,
 * output, network, point and operation values, exports them, and imports them back into the
 * database. Every value must then come back unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvolutionClient.EvolutionProtocol;
using EvolutionData.Model;
using EvolutionData.ModelClass;
using EvolutionData.Services.InputService;
using EvolutionData.Services.InventoryService;
using EvolutionData.Services.LoopService;
using EvolutionData.Services.NetworkService;
using EvolutionData.Services.OperationService;
using EvolutionData.Services.OutputService;
using EvolutionData.Services.PointService;
using EvolutionData.Services.ZoneService;
using EvolutionLauncher.Interfaces;
using EvolutionLauncher.IO;
using EvolutionProtocolDomain.Interfaces;
using PanelSimulator;
using Xunit;

namespace Evolution.Tests
{
    /// <summary>
    /// The class passes itself to Test, Export and Import as the messaging sink.
    /// </summary>
    public class PanelLinkTests : ILauncherMessaging
    {
        private readonly List<string> _heard = new List<string>();
        private readonly string _enum;

        public void NewMessages(List<string> _newMessage)
        {
            // Every batch they report is kept, so a check can look for a single message such as
            // "Sending Command".
            _heard.AddRange(_newMessage);
        }

        public PanelLinkTests()
        {
            // A registry stand-in of this run's own, holding the Enum key every machine has.
            string root = Path.Combine(Path.GetTempPath(), "EvolutionRegistry-" + Guid.NewGuid().ToString("N"));
            // The folder under the temp path is unique to this test instance, and its subfolders
            // follow the registry path down to Enum.
            _enum = Path.Combine(root, "HKEY_LOCAL_MACHINE", "SYSTEM", "CurrentControlSet", "Enum");
            Directory.CreateDirectory(_enum);
            // Set as the EVOLUTION_REGISTRY_ROOT environment variable, the folder is what the link
            // code looks in.
            Environment.SetEnvironmentVariable("EVOLUTION_REGISTRY_ROOT", root);
            Db.OpenTemplate();
        }

        [Fact]
        public void TestConnectionGetsThePanelsGreeting()
        {
            // A panel once plugged in, whose instance has no Device Parameters, is passed over.
            Directory.CreateDirectory(Path.Combine(_enum, "USB", "VID_FFFF&PID_0005", "EARLIER"));
            // Test runs inside the using block, while the simulator is alive.
            using (new Simulator())
            {
                var test = new Test(this);
                Assert.True(test.Check());
                Assert.Contains("The response was: " + Simulator.Greeting, test.Messages);
                Assert.Contains("Sending Command", _heard);
            }
        }

        [Fact]
        public void WithoutAPanelTestAndExportFailWithTheControllersMessage()
        {
            // The simulator is created and disposed at once, so none is running when Test, Export
            // and the Controller try to connect.
            new Simulator().Dispose();

            var test = new Test(this);
            Assert.False(test.Check());
            Assert.Contains("There was problems connecting to Panel", test.Messages);

            var export = new Export(this);
            Assert.False(export.Execute());
            Assert.Contains("There was problems connecting to Panel", export.Messages);

            // Built with the VID and PID that Test used and an empty command list, the controller
            // still fails and reports exactly one message.
            var nothing = new Controller(test.VID, test.PID, new List<ICommandData>());
            Assert.False(nothing.ExecuteAllCommands());
            Assert.Single(nothing.Messages);
        }

        [Fact]
        public void ImportGivesBackWhatWasExported()
        {
            var zone = new ZoneService().GetZoneCollection().First(x => x.zoneId == 3);
            zone.zoneText = "Hall";
            var input = new InputService().GetInputCollection().First(x => x.inputId == 0);
            input.description = "Door";
            input.idZone = 5;
            var output = new OutputService().GetOutputCollection().First(x => x.outputId == 3);
            output.description = "Siren";
            output.idZone = 6;
            var network = new NetworkService().GetNetworkCollection().Single();
            network.panelText = "Main";
            network.installation = "Plant";
            network.owner = "ACME";
            network.contactPhone = "555";
            var points = new PointService();
            points.AddNewPoint(70, new LoopService().GetIdLoop(1), points.GetPointTypeId(7), 4, "Kitchen heat");
            var operations = new OperationService();
            operations.AddOperation(
                new Operation { id = 1, operationId = 1, operatorItem = 1, dayTimer = 30, nightTimer = 60, flagEffects = 1 },
                new OperationEffects { idOperation = 1, idDevice = 3, LastId = 3, deviceType = 6, idCauseEffectCatalog = 26 },
                new List<OperationCausesCollection>
                {
                    new OperationCausesCollection { idOperation = 1, idDevice = 70, LastId = 70, deviceType = 0, idCauseEffectCatalog = 1 },
                    new OperationCausesCollection { idOperation = 1, idDevice = 0, LastId = 0, deviceType = 5, idCauseEffectCatalog = 16 },
                    new OperationCausesCollection { idOperation = 1, idDevice = 3, LastId = 3, deviceType = 2, idCauseEffectCatalog = 6 }
                });
            // A single UpdateAll saves every edit above, since the services share one context.
            operations.UpdateAll();

            using (var panel = new Simulator())
            {
                var export = new Export(this);
                // The messages form the failure text, so a failed export shows its reasons.
                Assert.True(export.Execute(), string.Join("\n", export.Messages));
                // Zone 3's text is at index 2 of its table, and the network's text is at index 0.
                Assert.Equal("Hall", panel.Text(0x0C, 2));
                Assert.Equal("Main", panel.Text(0x02, 0));
                Assert.Equal(new byte[] { 70, 0, 7, 3, 1, 170, 0, 1 }, panel.Record(0x15, 0));
                // The rest of the table is filled with one-based ids, as the texts' "Point n".
                Assert.Equal(2, panel.Record(0x15, 1)[0]);
                Assert.Equal("Kitchen heat", panel.Text(0x18, 70));

                var import = new Import(this);
                // Import runs inside the using block, while the simulator still holds what Export
                // wrote.
                Assert.True(import.Execute(), string.Join("\n", import.Messages));
            }

            Assert.Equal("003 - Hall", new ZoneService().GetZoneDescription(3));
            Assert.Equal(("Door", 5L), new InputService().GetInputCollection().Where(x => x.inputId == 0).Select(x => (x.description, x.idZone)).Single());
            Assert.Equal(("Siren", 6L), new OutputService().GetOutputCollection().Where(x => x.outputId == 3).Select(x => (x.description, x.idZone)).Single());
            network = new NetworkService().GetNetworkCollection().Single();
            Assert.Equal(("Main", "Plant", "ACME", "555"), (network.panelText, network.installation, network.owner, network.contactPhone));

            var point = new PointService().GetPoint(70);
            Assert.Equal((7, 4L, 170L, "Kitchen heat"), (point.PointType.pointTypeId, point.idZone.Value, point.deviceOptions.Value, point.pointText));
            // The count of type 7 objects comes back as 1, matching the one point of that type.
            Assert.Equal(1, new InventoryService().GetInventoryByPointType(7).numberOfObjects);

            var operation = new OperationService().GetOperations().Single();
            Assert.Equal((1, 1, 30, 60, 1), (operation.operationId, operation.operatorItem, operation.dayTimer, operation.nightTimer, operation.flagEffects));
            // The causes are sorted as tuples, so the check ignores their stored order.
            var causes = new OperationService().GetOperationCauses((int)operation.id).Select(x => (x.idDevice, x.deviceType, x.idCauseEffectCatalog)).OrderBy(x => x);
            Assert.Equal(new[] { ((short)0, (byte)5, 16), ((short)3, (byte)2, 6), ((short)70, (byte)0, 1) }, causes);
            var effect = new OperationService().GetOperationEffect((int)operation.id);
            Assert.Equal(((short)3, (byte)6, 26), (effect.idDevice, effect.deviceType, effect.idCauseEffectCatalog));
        }
    }
}
