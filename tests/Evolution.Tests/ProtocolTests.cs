/*
 * Checks that the protocol command classes build request frames and parse reply frames as the
 * device expects. Frames have a 10-byte header in which byte 8 holds the query type and byte 9 is
 * 1 for a write and 0 for a read. Request data or fixed 48-byte text slots follow that header.
 * Replies are faked by giving a command a hand-built response and reading it back with its parser,
 * and the cause and effect targets are run through the factory in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvolutionProtocolDomain;
using EvolutionProtocolDomain.Commands;
using EvolutionProtocolDomain.Entities;
using EvolutionProtocolDomain.Interfaces;
using Xunit;

namespace Evolution.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// Builds a reply with a zeroed 10-byte header, the query type at byte 8 and the records
        /// from offset 10, which is all the parsers below read.
        /// </summary>
        private static byte[] Reply(byte query, byte[] records)
        {
            var reply = new byte[10 + records.Length];
            reply[8] = query;
            Array.Copy(records, 0, reply, 10, records.Length);
            return reply;
        }

        [Fact]
        public void ReadFrameCarriesHeaderAndRequestOnly()
        {
            // The two 5s are the requested start and count, and they end the frame because a read
            // carries no text.
            var frame = new ZoneString(0, false, 5, 5).GetFrame().GetFrame();

            // Bytes 4 and 5 hold the length as a little-endian short, and it counts every byte
            // after the first 8: 12 - 8 = 4.
            Assert.Equal(new byte[] { 255, 0, 2, 1, 4, 0, 0, 0, QueryType.QRY_ZONE_STRING, 0, 5, 5 }, frame);
        }

        [Fact]
        public void WriteFrameCarriesTextsInFixedSlots()
        {
            var command = new ZoneString(0, true, 0, 2);
            command.DescriptionsList.Add("Hall");
            command.DescriptionsList.Add("Stairs");

            var frame = command.GetFrame().GetFrame();

            // Two texts take two 48-byte slots after the 2 request bytes, so the frame is 108
            // bytes and its length field is 108 - 8 = 100.
            Assert.Equal(10 + 2 + 96, frame.Length);
            Assert.Equal(2 + 2 + 96, BitConverter.ToInt16(frame, 4));
            Assert.Equal(1, frame[9]);
            Assert.Equal("Hall", Encoding.UTF8.GetString(frame, 12, 4));
            // The second slot begins 48 bytes after the first, whatever the length of the first
            // text.
            Assert.Equal("Stairs", Encoding.UTF8.GetString(frame, 12 + 48, 6));
        }

        [Fact]
        public void TextsThatDoNotFitLeaveTheirSlotEmptyAndTheNextTextInPlace()
        {
            // 48 characters, and 30 characters that take 60 bytes in UTF-8.
            var texts = new List<string> { new string('x', 48), new string('é', 30), "Stairs" };
            var zones = new ZoneString(0, true, 0, 3);
            zones.DescriptionsList.AddRange(texts);
            // Each command is paired with the offset of its first slot; device strings have one
            // more request byte, so their slots start at 15.
            var commands = new (ICommandData, int)[] { (zones, 12), (new LocalDeviceStrings(0, true, 0, 3, texts), 12), (new DeviceStrings(0, true, 0, 1, 3, texts), 15) };
            foreach (var (command, start) in commands)
            {
                var frame = command.GetFrame().GetFrame();
                Assert.Equal(command.GetQueryType(), frame[8]);
                // The test expects both the 48-byte and the 60-byte text to leave their slots all
                // zero, so even a text that exactly fills 48 bytes counts as too long.
                Assert.All(frame.Skip(start).Take(96), b => Assert.Equal(0, b));
                Assert.Equal("Stairs", Encoding.UTF8.GetString(frame, start + 96, 6));
            }

            var panel = new PanelStrings(0, true, "Main", "Plant", new string('é', 30), "555").GetFrame().GetFrame();
            // The panel texts take slots at offsets 0, 48, 96 and 144 after the header, and the
            // last slot is checked only through its first 4 bytes; the oversized third text leaves
            // byte 106 zero, and "555" sits at 154 with a zero right after it.
            Assert.Equal((0, "555", 0), (panel[10 + 96], Encoding.UTF8.GetString(panel, 10 + 144, 3), panel[10 + 147]));
        }

        [Fact]
        public void RepliesAreParsedPerRecord()
        {
            var zones = new ZoneString(0, false, 0, 2);
            var texts = new byte[96];
            Encoding.UTF8.GetBytes("Hall").CopyTo(texts, 0);
            Encoding.UTF8.GetBytes("Stairs").CopyTo(texts, 48);
            zones.Frame.Response = Reply(QueryType.QRY_ZONE_STRING, texts);
            // Each 48-byte slot of the reply becomes one string, and the zero padding after the
            // text is not part of the string.
            Assert.Equal(new[] { "Hall", "Stairs" }, zones.GetResponseData());

            var devices = new DeviceInformation(0, false, 0, 0, 1);
            // The reply record is produced by the entity's own serializer, so the check covers the
            // round trip from entity to bytes and back.
            devices.Frame.Response = Reply(QueryType.QRY_DEVICE_INFORMATION, new DeviceInformationEntity(300, 7, 2, 1, 34, 0, 1).GetDeviceInformationBytes());
            var device = devices.GetResponseData().Single();
            Assert.Equal((short)300, device.DeviceId);
            Assert.Equal(7, device.DeviceType);
            Assert.Equal(34, device.DeviceOptions);

            // Mode pairs follow the prefix; a last byte without its pair is left out.
            var modes = new LocalDeviceMode(0, false, 0, 4, null);
            modes.Frame.Response = Reply(QueryType.QRY_LOCAL_DEVICE_MODE, new byte[] { 1, 2, 3 });
            // With the records 1, 2 and 3, only the pair (1, 2) comes back.
            Assert.Equal(new[] { (1, 2) }, modes.GetResponseData().Select(x => ((int)x.InputMode, (int)x.OutputMode)));
            Assert.Equal(QueryType.QRY_LOCAL_DEVICE_MODE, modes.GetQueryType());
        }

        [Fact]
        public void EffectReplyStopsAtFirstRecordWithoutOperator()
        {
            var first = new EffectEntity { OperationId = 1, Operator = 1, CauseEffectType = ELEMENTSOURCE.ZONE, Data = new CauseEffectDataZoneEntity(1, 4, 4) };
            var second = new EffectEntity { OperationId = 2, Operator = 2, CauseEffectType = ELEMENTSOURCE.PANEL, Data = new CauseEffectDataPanelEntity(3) };
            var empty = new EffectEntity { OperationId = 3, Operator = 0, CauseEffectType = ELEMENTSOURCE.PANEL, Data = new CauseEffectDataPanelEntity(3) };
            // Four records are sent for a request of four, but the third has Operator 0, so
            // parsing ends there and the copy of the first record after it is never read.
            var records = first.GetEffectBytes().Concat(second.GetEffectBytes()).Concat(empty.GetEffectBytes()).Concat(first.GetEffectBytes()).ToArray();
            var effect = new Effect(0, false, 0, 4);
            effect.Frame.Response = Reply(QueryType.QRY_EFFECT, records);

            var parsed = effect.GetResponseData();

            Assert.Equal(new short[] { 1, 2 }, parsed.Select(x => x.OperationId));
            // The zone data of the first effect survives parsing with its start of 4.
            Assert.Equal(4, ((CauseEffectDataZoneEntity)parsed[0].Data).ZoneStart);
        }

        [Fact]
        public void CauseTargetsSurviveTheFactoryBothWays()
        {
            var zone = CauseTypeFactory.CreateCauseEffectEntity(ELEMENTSOURCE.ZONE, 3, 5, null, 1);
            var zoneBack = CauseTypeFactory.CreateCauseEffectEntityByFrame(ELEMENTSOURCE.ZONE, zone.GetCauseEffectBytes()).GetDataOutput();
            Assert.Equal((3, 5, ELEMENTSOURCE.ZONE, (byte)1), (zoneBack.entityId, zoneBack.lastId, zoneBack.entityType, zoneBack.causeEffectValue));

            var local = CauseTypeFactory.CreateCauseEffectEntity(ELEMENTSOURCE.LOCAL, 2, 3, null, 4);
            // A local target with start 2, end 3 and value 4 is written as exactly these bytes.
            Assert.Equal(new byte[] { 4, 3, 3, 0 }, local.GetCauseEffectBytes());
            var localBack = CauseTypeFactory.CreateCauseEffectEntityByFrame(ELEMENTSOURCE.LOCAL, local.GetCauseEffectBytes()).GetDataOutput();
            Assert.Equal((2, 3), (localBack.entityId, localBack.lastId));
            // Reading the local bytes and writing them again gives the same four bytes.
            Assert.Equal(local.GetCauseEffectBytes(), CauseTypeFactory.CreateCauseEffectEntityByFrame(ELEMENTSOURCE.LOCAL, local.GetCauseEffectBytes()).GetCauseEffectBytes());

            var device = CauseTypeFactory.CreateCauseEffectEntity(ELEMENTSOURCE.DEVICE, 70, null, 2, 1);
            // Device 70 on port 2 with value 1 is written as these bytes, and reading them back
            // gives the device and port again.
            Assert.Equal(new byte[] { 1, 1, 70, 0x20 }, device.GetCauseEffectBytes());
            var deviceBack = CauseTypeFactory.CreateCauseEffectEntityByFrame(ELEMENTSOURCE.DEVICE, device.GetCauseEffectBytes()).GetDataOutput();
            Assert.Equal((70, 2), (deviceBack.entityId, deviceBack.port));

            // An element type the factory does not know gives null, not an exception.
            Assert.Null(CauseTypeFactory.CreateCauseEffectEntityByFrame(9, new byte[4]));
        }
    }
}
