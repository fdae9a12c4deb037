/*
 * Translates one panel node's point table between the database and protocol commands. GetCommand
 * builds one of two sequences. The read sequence is DeviceInformation requests in blocks of 32
 * followed by DeviceStrings requests in blocks of 5. The write sequence is built from the stored
 * points: descriptions, a loop poll mode command, the device information table, a second poll mode
 * command and a Reset. SetCommand takes the answered read commands back. Each information entry
 * with a nonzero device type becomes a new Point and raises the inventory count. The returned
 * descriptions are then laid over those points by point id before PointService saves.
 */
namespace EvolutionMapper.Devices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using EvolutionProtocolDomain.Interfaces;
    using EvolutionMapper.Interfaces;
    using EvolutionProtocolDomain.Commands;
    using EvolutionProtocolDomain.Entities;
    using EvolutionData.Model;
    using EvolutionData.ModelClass;
    using EvolutionData.Services.InventoryService;
    using EvolutionData.Services.LoopService;
    using EvolutionData.Services.PointService;
    using EvolutionProtocolDomain;


    /// <summary>
    /// Descripción breve de DeviceMapper.
    /// </summary>
    public class DeviceMapper : ICommandMapper
    {
        public DeviceMapper()
        {
        }

        #region ICommandMapper Members
        /// <summary>
        /// Calls GetWriteCommand when _set is true and GetReadCommand otherwise; the list created
        /// first is always replaced by the one the helper returns.
        /// </summary>
        public List<ICommandData> GetCommand(byte _node, bool _set)
        {
            List<ICommandData> lstCommands = new List<ICommandData>();

            if (_set)
            {
                lstCommands = this.GetWriteCommand(_node);
            }
            else
            {
                lstCommands = this.GetReadCommand(_node);
            }

            return lstCommands;
        }

        /// <summary>
        /// Expects the commands built by GetReadCommand after the panel has answered them. Returns
        /// false when the entity model fails to initialise, in which case nothing is read, or when
        /// the final UpdateAll throws; exceptions from earlier steps such as creating points are
        /// not caught here.
        /// </summary>
        public bool SetCommand(List<ICommandData> _lstReaded)
        {
            bool result = true;
            if (EntityModel.InitModel())
            {
                PointService pointService = new PointService();

                // Points are created before the descriptions are processed, so the texts below can
                // only land on points created in this call.
                List<Point> lstPointsToProcess = ReadDeviceInformation(_lstReaded, pointService);
                
                //Procesamiento de descripciones.
                if (lstPointsToProcess.Count > 0)
                {
                    // deviceIndex is a running zero-based offset. String responses are
                    // concatenated in their order in _lstReaded, so they must keep the order
                    // GetReadCommand issued them in, which starts at device 1 in blocks of 5.
                    int deviceIndex = 0;
                    string[] arrDescriptions = new string[CommandConfiguration.MAX_DEVICE_LENGTH];

                    List<ICommandData> deviceDescriptions =
                        _lstReaded.FindAll(x => x.GetQueryType() == QueryType.QRY_DEVICE_STRING);

                    // The foreach cast assumes every QRY_DEVICE_STRING item is a DeviceStrings;
                    // any other type with that query type throws InvalidCastException.
                    foreach (DeviceStrings ds in deviceDescriptions)
                    {
                        List<string> deviceStringList = ds.GetResponseData();

                        for (int i = 0; i < deviceStringList.Count; i++)
                        {
                            arrDescriptions[deviceIndex + i] = deviceStringList[i];
                        }

                        deviceIndex += deviceStringList.Count;
                    }

                    // Point ids are one-based, so pointId 7 reads arrDescriptions[6], the second
                    // string of the second block of 5. A point whose slot no response filled gets
                    // null.
                    lstPointsToProcess.ForEach(x => x.pointText = arrDescriptions[x.pointId - 1]);
                }

                try
                {
                    //Actualizo la base de datos.
                    pointService.UpdateAll();
                }
                catch (Exception)
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// The list is meant to be sent in this order: descriptions, LoopPollMode 0x00, the whole
        /// device information table, LoopPollMode 0x02, and last a Reset for the node.
        /// </summary>
        private List<ICommandData> GetWriteCommand(byte _node)
        {
            List<ICommandData> lstCommands = new List<ICommandData>();

            EntityModel.InitModel();
            PointService pointService = new PointService();

            List<Point> pointList = pointService.GetPointCollection(_node);

            #region ------------- INICIO DEL PROCESO DE REGRABADO DE LA TABLA DE DISPOSITIVOS ------------

            #region A. Dispositivos

            // Only blocks holding at least one stored description are produced, so this may add no
            // commands at all.
            lstCommands.AddRange(GetDeviceStringsCommand(_node, pointList));

            #endregion
            //Añadir en este intento.
            lstCommands.Add(GetLoopPoolMode(_node, 0x00));

            #region B. Dispositivos.

            // Always covers the full MAX_DEVICE_LENGTH table, padding positions past the stored
            // points with inactive entries.
            lstCommands.AddRange(GetDeviceInfoCommands(_node, pointList));

            #endregion
            
            lstCommands.Add(GetLoopPoolMode(_node, 0x02));

            #region C Reset de dispositivos.

            lstCommands.Add(new Reset(
                _node
            ));

            #endregion

            #endregion ------------- FIN DEL PROCESO DE REGRABADO DE LA TABLA DE DISPOSITIVOS ------------

            
            return lstCommands;
        }

        /// <summary>
        /// Builds a fixed write sequence of five devices, named Punto0 to Punto4, whose types and
        /// zones are literals in the code. Unlike GetWriteCommand, it puts the description command
        /// before the first poll mode command.
        /// </summary>
        private List<ICommandData> GetWriteCommandTest(byte _node)
        {
            List<ICommandData> lstCommands = new List<ICommandData>();

            EntityModel.InitModel();
            PointService pointService = new PointService();

            List<Point> pointList= pointService.GetPointCollection(_node);

            #region ------------- INICIO DEL PROCESO DE REGRABADO DE LA TABLA DE DISPOSITIVOS ------------

            #region A. Dispositivos

            LoopPollMode loopPollMode = new LoopPollMode(
                _node,
                true,
                0,
                0
            );

            // Descriptions start at device 1 (fourth argument) with 5 entries, matching the
            // one-based ids 1 to 5 of the information entities added below.
            DeviceStrings deviceStrings = new DeviceStrings(
                _node,
                true,
                0,
                1,
                5
            );

            for (int i = 0; i < 5; i++)
            {
                deviceStrings.DescriptionsList.Add("Punto" + i.ToString());
            }

            #endregion

            #region B. Dispositivos.

            // This block starts at 0 (fourth argument), the same zero-based start
            // GetDeviceInfoCommands uses, while the entities inside carry one-based ids.
            DeviceInformation deviceInfo = new DeviceInformation(
                _node,
                true,
                0,
                0,
                5
            );

            //<-- Detector de humo fotoelectrico
            deviceInfo.DeviceInfoCollection.Add(new DeviceInformationEntity(
                1, //Comienza en 1
                3, //Monismoke
                0, //Zona 1
                1, //Activo
                0, 0, 0 //Flags
            ));

            //<-- Detector de temperatura fija
            deviceInfo.DeviceInfoCollection.Add(new DeviceInformationEntity(
                2, //Comienza en 1
                4, //CTemp
                1, //Zona 2
                1, //Activo
                0, 0, 0 //Flags
            ));

            //<-- Pull station
            deviceInfo.DeviceInfoCollection.Add(new DeviceInformationEntity(
                3, //Comienza en 1
                9, //SPull
                2, //Zona 3
                1, //Activo
                0, 0, 0 //Flags
            ));

            //<-- Strobo blanco 
            deviceInfo.DeviceInfoCollection.Add(new DeviceInformationEntity(
                4, //Comienza en 1
                6, //IWht
                3, //Zona 4
                1, //Activo
                0, 0, 0 //Flags
            ));

            //<-- Strobo rojo 
            deviceInfo.DeviceInfoCollection.Add(new DeviceInformationEntity(
                5, //Comienza en 1
                7, //IRed
                4, //Zona 5
                1, //Activo
                0, 0, 0 //Flags
            ));

            #endregion


            LoopPollMode loopPollModePolling = new LoopPollMode(
                _node,
                true,
                0,
                2
            );

            Reset reset = new Reset(
                _node
            );

            lstCommands.Add(deviceStrings);
            lstCommands.Add(loopPollMode);
            lstCommands.Add(deviceInfo);
            lstCommands.Add(loopPollModePolling);
            lstCommands.Add(reset);

            #endregion ------------- FIN DEL PROCESO DE REGRABADO DE LA TABLA DE DISPOSITIVOS ------------

            return lstCommands;
        }

        /// <summary>
        /// Every poll mode command built here is a write (true) with 0 in the third argument; only
        /// the mode byte varies, 0x00 and 0x02 in GetWriteCommand.
        /// </summary>
        private ICommandData GetLoopPoolMode(byte _node, byte _mode)
        {
            return new LoopPollMode(
                _node,
                true,
                0,
                _mode
            );
        }

        /// <summary>
        /// Lays the stored texts into a table indexed by pointId - 1 and cuts it into blocks of 5,
        /// each DeviceStrings starting at device i + 1. A pointId of 0 or above MAX_DEVICE_LENGTH
        /// throws IndexOutOfRangeException at the assignment.
        /// </summary>
        private List<ICommandData> GetDeviceStringsCommand(byte _node, List<Point> _devices)
        {
            List<ICommandData> lstCommands = new List<ICommandData>();

            string[] pointDescriptions = new string[CommandConfiguration.MAX_DEVICE_LENGTH];

            foreach (Point point in _devices)
            {
                pointDescriptions[point.pointId - 1] = point.pointText;
            }

            for (int i = 0; i < pointDescriptions.Length; i += 5)
            {
                byte desiredLength = 5;

                // Only the last block can be shorter: if MAX_DEVICE_LENGTH is 254, the block
                // starting at i = 250 asks for 4.
                if (pointDescriptions.Length - i < 5) desiredLength = (byte)(pointDescriptions.Length - i);

                DeviceStrings devStr = new DeviceStrings(
                    _node,
                    true, //Siempre es true
                    0,
                    (byte)(i + 1),
                    desiredLength
                );

                bool hasText = false;

                // Gaps inside a block are filled with "Point n", n being the one-based device
                // number, so each block carries desiredLength strings. E.g. if only point 7 has
                // text, the block at i = 5 sends "Point 6", that text, "Point 8", "Point 9",
                // "Point 10".
                for (int j = 0; j < 5 && i + j < pointDescriptions.Length; j++)
                {
                    if (pointDescriptions[i + j] != null)
                    {
                        devStr.DescriptionsList.Add(pointDescriptions[i + j]);
                        hasText = true;
                    }
                    else
                    {
                        devStr.DescriptionsList.Add("Point " + (i + j + 1));
                    }
                }

                // Blocks where every position is a gap produce no command.
                if (hasText)
                {
                    lstCommands.Add(devStr);
                }
            }

            return lstCommands;
        }

        /// <summary>
        /// Builds the device information table as writes of up to 32 entries. Entries are taken
        /// from _devices by list position, not by pointId, so the table follows the order
        /// GetPointCollection returned.
        /// </summary>
        private List<ICommandData> GetDeviceInfoCommands(byte _node, List<Point> _devices)
        {
            List<ICommandData> lstCommands = new List<ICommandData>();

            List<DeviceInformationEntity> informationList =
                new List<DeviceInformationEntity>();

            // Zones are stored one-based and sent zero-based, so zoneId 3 goes out as 2;
            // AddNewPoint applies the reverse when reading. Every stored point is sent as active.
            _devices.ForEach(x => informationList.Add(new DeviceInformationEntity(
                x.pointId,
                x.PointType.pointTypeId,
                (byte)(x.Zone.zoneId - 1),
                1, //<-- Siempre Activos
                (byte)x.deviceOptions.Value,
                (byte)x.sounderOptions.Value,
                (byte)x.generalFlags.Value
            )));

            #region GetDeviceInformation.
            // Blocks start at 0, 32, 64 and so on, zero-based, unlike the one-based starts of the
            // description blocks.
            for (int i = 0; i < CommandConfiguration.MAX_DEVICE_LENGTH; i += 32)
            {
                #region Proceso de aggregado de commandos de Dispositivos y Forzado de modo de Zonas.

                DeviceInformation deviceInfoCommand = new DeviceInformation(
                    _node,      //<-- IN
                    true,       //<-- Siempre
                    0,          //<-- Siempre
                    (byte)i,     //<-- IN
                    32          //<-- Cantidad definida.
                );

                int index;
                // index is declared outside the loop so it still holds the real entry count
                // afterwards: if MAX_DEVICE_LENGTH is 254, the block at 224 ends after 30 entries.
                for (index = 0; index < 32 && i + index < CommandConfiguration.MAX_DEVICE_LENGTH; index++)
                {
                    if (i + index < informationList.Count)
                    {
                        deviceInfoCommand.DeviceInfoCollection.Add(informationList[i + index]);
                    }
                    else
                    {
                        //<-- Se envian valores default para completar la tabla.
                        // Filler ids are one-based, as the texts' "Point n".
                        deviceInfoCommand.DeviceInfoCollection.Add(new DeviceInformationEntity(
                            (short)(i + index + 1),
                            0, //Auto-select
                            0, //Siempre en zona 1
                            0, //Inactivos.
                            0, 0, 0
                        ));
                    }
                }

                // Overrides the start and count given to the constructor, so the count sent is the
                // number of entries actually added rather than the 32 passed above.
                deviceInfoCommand.DeviceId = (byte)i;
                deviceInfoCommand.DeviceCount = (byte)index;

                lstCommands.Add(deviceInfoCommand);

                #endregion
            }
            #endregion

            return lstCommands;
        }

        /// <summary>
        /// Builds only requests: DeviceInformation reads of up to 32 entries from zero-based
        /// starts, then DeviceStrings reads of up to 5 from one-based starts. If MAX_DEVICE_LENGTH
        /// is 254 this yields 8 information and 51 string commands.
        /// </summary>
        private List<ICommandData> GetReadCommand(byte _node)
        {
            List<ICommandData> lstCommands = new List<ICommandData>();

            #region GetDeviceInformation.
            for (int i = 0; i < CommandConfiguration.MAX_DEVICE_LENGTH; i += 32)
            {
                byte desiredLength = 32;

                // With MAX_DEVICE_LENGTH 254, blocks start at 0, 32, ... 224, and the last one
                // asks for 30.
                if (i + 32 > CommandConfiguration.MAX_DEVICE_LENGTH)
                {
                    desiredLength = (byte)(CommandConfiguration.MAX_DEVICE_LENGTH - i);
                }

                DeviceInformation deviceInfoCommand = new DeviceInformation(
                    _node,      //<-- IN
                    false,      //<-- IN
                    0,          //<-- Siempre
                    (byte)i,     //<-- IN
                    desiredLength          //<-- Cantidad definida.
                );

                lstCommands.Add(deviceInfoCommand);
            }
            #endregion

            #region GetDeviceStrings

            byte deviceDescLength = 5;

            for (int i = 0; i < CommandConfiguration.MAX_DEVICE_LENGTH; i += 5)
            {
                // Once lowered, deviceDescLength stays lowered, which only touches the last block
                // since only it can have fewer than 5 positions left.
                if (CommandConfiguration.MAX_DEVICE_LENGTH - i < 5)
                {
                    deviceDescLength = (byte)(CommandConfiguration.MAX_DEVICE_LENGTH - i);
                }

                DeviceStrings deviceStrings = new DeviceStrings(
                    _node,      //<-- IN
                    false,      //<-- Read
                    0,          //<-- Siempre
                    (byte)(i + 1),    //<-- DeviceId empieza en 1
                    deviceDescLength             //<-- Cantidad definida.
                );

                lstCommands.Add(deviceStrings);
            }
            #endregion

            return lstCommands;
        }

        /// <summary>
        /// Collects every QRY_DEVICE_INFORMATION response, casting each to DeviceInformation, and
        /// hands each entry with a device type to AddNewPoint.
        /// </summary>
        private List<Point> ReadDeviceInformation(List<ICommandData> _lstReaded,
            PointService pointService)
        {
            List<Point> lstPointsToProcess = new List<Point>();

            List<ICommandData> devicesInfo =
                    _lstReaded.FindAll(x => x.GetQueryType() == QueryType.QRY_DEVICE_INFORMATION);

            foreach (DeviceInformation di in devicesInfo)
            {
                //Aquí lees solo aquellos dispositivos que están activos.
                di.GetResponseData()
                    .Where(x => x.DeviceType != 0) //<-- Ignoro las posiciones sin tipo de dispositivo.
                    .ToList()
                    .ForEach(y =>
                    {
                        // Each kept entry becomes its own insert plus an inventory update, so the
                        // returned list holds one point per entry across all blocks.
                        lstPointsToProcess.Add(AddNewPoint(y));
                   });
            }

            return lstPointsToProcess;
        }

        /// <summary>
        /// Saves one device read from the panel as a point on the loop returned by GetIdLoop(1),
        /// with an empty text that SetCommand fills afterwards. The device type byte is mapped to a
        /// point type id through PointService. The zone is shifted back to one-based, so ZoneId 0
        /// becomes zone 1.
        /// </summary>
        private Point AddNewPoint(DeviceInformationEntity deviceToInsert)
        {
            PointService pointService = new PointService();
            LoopService loopService = new LoopService();
            InventoryService inventoryService = new InventoryService();

            byte pointType = (byte)pointService.GetPointTypeId(deviceToInsert.DeviceType);

            //Se carga el nuevo dispositivo en la tabla de punto.
            Point newPoint = pointService.AddNewPoint(
                deviceToInsert.DeviceId,                //El puntoID de la posición
                loopService.GetIdLoop(1),               //El loop de comunicación
                pointType,                              //El ID del tipo de dispositivo
                (byte)(1 + deviceToInsert.ZoneId),      //La descripción del ID de la zona
                string.Empty,                           //La descripción del punto (Se envia vacío porque se enviará en la próxima tanda de comandos)
                deviceToInsert.DeviceOptions,           //Las opciones del diSpositivo
                deviceToInsert.GeneralFlags,            //Las flags del dispositivo
                deviceToInsert.SounderOption
            );

            // Raises the stored count for this point type by one and saves inventory immediately,
            // once for every point added.
            inventoryService.GetInventoryByPointType(pointType).numberOfObjects += 1;
            inventoryService.UpdateAll();
            return newPoint;
        }
    }
}
