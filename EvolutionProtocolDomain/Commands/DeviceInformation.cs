/*
 * Packs and parses device information records for one loop. GetData writes a 4-byte header of
 * loop, first device and count. When Set, it appends one 8-byte DeviceInformationEntity record per
 * list entry. GetFrame stores that payload in the shared Frame. GetResponseData cuts
 * Frame.Response into DeviceCount records after its 10-byte header and rebuilds an entity from
 * each.
 */
using System;
using System.Collections.Generic;
using EvolutionProtocolDomain.Entities;

namespace EvolutionProtocolDomain.Commands
{
    public class DeviceInformation : CommandData
    {
        public byte LoopId { get; set; }

        public byte DeviceId { get; set; }

        public byte DeviceCount { get; set; }
         
        public List<DeviceInformationEntity> DeviceInfoCollection { get; set; }

        public DeviceInformation() { }

        public DeviceInformation(byte _node, bool _set, byte _loopId, byte _deviceId, byte _deviceCount)
            : base(_node, _set, QueryType.QRY_DEVICE_INFORMATION)
        {
            LoopId = _loopId;
            DeviceId = _deviceId;
            DeviceCount = _deviceCount;
            // Starts empty; callers add entities before a Set frame is built.
            DeviceInfoCollection = new List<DeviceInformationEntity>();
        }

        public override byte GetQueryType()
        {
            return QueryType.QRY_DEVICE_INFORMATION;
        }

        public override bool GetSet()
        {
            return Set;
        }

        public override byte[] GetData()
        {
            byte[] d = new byte[0];

            // More than 32 devices yields an empty payload instead of a truncated one.
            if (DeviceCount <= 32)
            {

                // For example, 5 devices give 8 * 5 + 4 = 44 bytes when Set; a query sends only
                // the 4-byte header.
                int length = CommandConfiguration.MAX_INFORMATION_DEVICE_LENGTH * DeviceCount + 4;

                if (!Set)
                {
                    length = 4;
                }

                d = new byte[length];

                d[0] = LoopId;
                d[1] = DeviceId;
                d[2] = DeviceCount;
                d[3] = 0x00;

                if (Set)
                {
                    int pos = 4;
                    // Entries beyond DeviceCount make Array.Copy throw, and missing ones leave
                    // zero-filled records.
                    foreach (var infoEntity in DeviceInfoCollection)
                    {
                        Array.Copy(infoEntity.GetDeviceInformationBytes(), 0, d, pos, CommandConfiguration.MAX_INFORMATION_DEVICE_LENGTH);
                        pos += CommandConfiguration.MAX_INFORMATION_DEVICE_LENGTH;
                    }
                }
            }

            return d;
        }

        public override byte[] GetResponse()
        {
            byte[] response = new byte[0];

            if (!Set)
            {
                // Only query replies are handed back; a Set command returns an empty array.
                response = Frame.Response;
            }

            return response;
        }

        public override EvolutionTrama GetFrame()
        {
            Frame.Data = GetData();

            return Frame;
        }

        public override bool GetNeedAnswer()
        {
            return true;
        }

        public List<DeviceInformationEntity> GetResponseData()
        {
            List<DeviceInformationEntity> tempDeviceInformations = new List<DeviceInformationEntity>();
            
            for (int i = 0; i < DeviceCount; i++)
            {
                Byte[] data = new Byte[CommandConfiguration.MAX_INFORMATION_DEVICE_LENGTH];
                // Record i starts at 10 + 8 * i. With DeviceCount 3, the reply must hold at least
                // 34 bytes or Array.Copy throws.
                Array.Copy(Frame.Response, 10 + (i * CommandConfiguration.MAX_INFORMATION_DEVICE_LENGTH), data, 0, CommandConfiguration.MAX_INFORMATION_DEVICE_LENGTH);

                DeviceInformationEntity deviceStatusInformation = new DeviceInformationEntity(data);

                tempDeviceInformations.Add(deviceStatusInformation);
            
            }

            return tempDeviceInformations;
        }
    }
}
