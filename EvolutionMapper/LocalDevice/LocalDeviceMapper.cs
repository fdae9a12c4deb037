/*
 * Maps the panel's local device, two inputs and two outputs, to and from protocol commands. The
 * four are always handled as slots in one order: 0 and 1 are the inputs, 2 and 3 the outputs.
 * Reading asks for the descriptions and zones of those slots. Writing sends descriptions, zones
 * and a mode command for all four, taken from InputService and OutputService. SetCommand copies
 * answered descriptions and zones back onto the first two stored inputs and outputs and saves both
 * collections.
 */
namespace EvolutionMapper.LocalDevice
{
    using System;
    using System.Collections.Generic;
    using EvolutionMapper.Interfaces;
    using EvolutionData.Model;
    using EvolutionData.ModelClass;
    using EvolutionData.Services.InputService;
    using EvolutionData.Services.OutputService;
    using EvolutionProtocolDomain;
    using EvolutionProtocolDomain.Commands;
    using EvolutionProtocolDomain.Interfaces;


    /// <summary>
    /// Descripción breve de LocalDeviceMapper
    /// </summary>
    public class LocalDeviceMapper : ICommandMapper
    {
        public LocalDeviceMapper()
        {
        }

        #region ICommandMapper Members
        /// <summary>
        /// Calls GetWriteCommand when _set is true and GetReadCommand otherwise; the initial empty
        /// list is always replaced.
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
        /// Returns false when the model fails to initialise or either UpdateAll throws. Responses
        /// are applied in their order in _lstReaded, so if several share a query type the last one
        /// wins.
        /// </summary>
        public bool SetCommand(List<ICommandData> _lstReaded)
        {
            bool result = true;

            if (EntityModel.InitModel())
            {
                //Dispositivo local del Panel.
                InputService inputService = new InputService();
                OutputService outputService = new OutputService();

                List<Input> inputList = inputService.GetInputCollection();
                List<Output> outputList = outputService.GetOutputCollection();
                
                //Procesamiento de descripciones.
                List<ICommandData> localDeviceDescriptions = _lstReaded.FindAll(x => x.GetQueryType() == QueryType.QRY_LOCAL_DEVICE_STRING);

                foreach (LocalDeviceStrings ldd in localDeviceDescriptions)
                {
                    List<string> localStringList = ldd.GetResponseData();

                    // A non-empty response must hold at least four strings, and each stored
                    // collection at least two items, or the indexing throws
                    // ArgumentOutOfRangeException.
                    if (localStringList.Count > 0)
                    {
                        inputList[0].description = localStringList[0];
                        inputList[1].description = localStringList[1];

                        outputList[0].description = localStringList[2];
                        outputList[1].description = localStringList[3];
                    }
                }

                //Procesamiento de zonas.
                List<ICommandData> localDeviceZones = _lstReaded.FindAll(x => x.GetQueryType() == QueryType.QRY_LOCAL_DEVICE_ZONE);

                foreach (LocalDeviceZones ldz in localDeviceZones)
                {
                    List<byte> localZonesList = ldz.GetResponseData();

                    // Zones follow the same four-slot order as the descriptions, and the bytes are
                    // stored as received with no shift between zero-based and one-based.
                    if (localZonesList.Count > 0)
                    {
                        inputList[0].idZone = localZonesList[0];
                        inputList[1].idZone = localZonesList[1];

                        outputList[0].idZone = localZonesList[2];
                        outputList[1].idZone = localZonesList[3];
                    }
                }

                // Inputs are saved before outputs; if the input update throws, the output update
                // is not attempted.
                try
                {
                    //Actualizo la base de datos.
                    inputService.UpdateAll();
                    outputService.UpdateAll();
                }
                catch (Exception )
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
        /// Produces three writes covering the four slots: descriptions, zones, and a
        /// LocalDeviceMode with mode 0x01 for every slot.
        /// </summary>
        private List<ICommandData> GetWriteCommand(byte _node)
        {
            List<ICommandData> lstCommands = new List<ICommandData>();
            
            EntityModel.InitModel();
            InputService inputService = new InputService();
            OutputService outputService = new OutputService();

            //Input
            LocalDeviceStrings localDeviceCommand = new LocalDeviceStrings(
                _node,
                true,
                0,
                4
            );

            localDeviceCommand.DescriptionsList.Add(inputService.GetInputString(0));
            localDeviceCommand.DescriptionsList.Add(inputService.GetInputString(1));
            // The output text and zone getters are called with 2 and 3, the slot numbers, while
            // the input getters use 0 and 1.
            localDeviceCommand.DescriptionsList.Add(outputService.GetOutputString(2));
            localDeviceCommand.DescriptionsList.Add(outputService.GetOutputString(3));

            lstCommands.Add(localDeviceCommand);

            //Zonas del Local device.
            LocalDeviceZones localZoneCommand = new LocalDeviceZones(
                _node,
                true,
                0,
                4
            );

            localZoneCommand.LocalZones.Add(inputService.GetInputZone(0));
            localZoneCommand.LocalZones.Add(inputService.GetInputZone(1));
            localZoneCommand.LocalZones.Add(outputService.GetOutputZone(2));
            localZoneCommand.LocalZones.Add(outputService.GetOutputZone(3));

            lstCommands.Add(localZoneCommand);

            //Añade el comando de zonas activo.
            List<byte> lstZones = InitLocalModes(0x01, 4);

            // The mode list has one entry per slot, matching the count of 4 given here.
            LocalDeviceMode localDevMode = new LocalDeviceMode(
                _node,
                true,
                0,
                4,
                lstZones
            );

            lstCommands.Add(localDevMode);

            return lstCommands;
        }

        /// <summary>
        /// Asks only for descriptions and zones; modes are not requested, and SetCommand handles
        /// only these two response types.
        /// </summary>
        private List<ICommandData> GetReadCommand(byte _node)
        {
            List<ICommandData> lstCommands = new List<ICommandData>();
            
            //Local device Strings
            LocalDeviceStrings localDeviceCommand = new LocalDeviceStrings(
                _node,
                false,
                0,
                4
            );

            lstCommands.Add(localDeviceCommand);

            //Zonas del Local device.
            LocalDeviceZones localZoneCommand = new LocalDeviceZones(
                _node,
                false,
                0,
                4
            );

            lstCommands.Add(localZoneCommand);

            return lstCommands;
        }

        /// <summary>
        /// Returns _length copies of _operationMode; zero or a negative length gives an empty list.
        /// </summary>
        private List<byte> InitLocalModes(byte _operationMode, int _length)
        {
            List<byte> lstModes = new List<byte>();

            for (int i = 0; i < _length; i++)
            {
                lstModes.Add(_operationMode);
            }

            return lstModes;
        }
    }
}
