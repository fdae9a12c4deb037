/*
 * Moves zone descriptions between the stored Zone records and ZoneString commands. Reads ask for
 * MAX_ZONE_LENGTH descriptions in blocks of 5 from zero-based starts. SetCommand writes each
 * answered block into the zone list by position, stamps the modification date and saves all zones.
 * Writes send every stored description in blocks of 5 and finish with a ZoneMode command giving
 * mode 0x01 to every zone.
 */
namespace EvolutionMapper.Zones
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using EvolutionMapper.Interfaces;
    using EvolutionData.Model;
    using EvolutionData.ModelClass;
    using EvolutionData.Services.ZoneService;
    using EvolutionProtocolDomain;
    using EvolutionProtocolDomain.Commands;
    using EvolutionProtocolDomain.Interfaces;


    /// <summary>
    /// Descripción breve de ZoneMapper
    /// </summary>
    public class ZoneMapper : ICommandMapper
    {
        public ZoneMapper()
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
        /// Returns false when the model fails to initialise or UpdateAll throws. The ZoneCount of
        /// each response, not the length of its string list, bounds the copy, so the list must hold
        /// at least ZoneCount strings.
        /// </summary>
        public bool SetCommand(List<ICommandData> _lstReaded)
        {
            bool result = true;

            if (EntityModel.InitModel())
            {
                //Zona
                ZoneService zoneService = new ZoneService();
                List<Zone> zoneList = zoneService.GetZoneCollection();
                List<ICommandData> zoneStrings = _lstReaded.FindAll(x => x.GetQueryType() == QueryType.QRY_ZONE_STRING);

                foreach (ZoneString zs in zoneStrings)
                {
                    List<string> zoneDescriptions = zs.GetResponseData();

                    // A block with ZoneId 5 and ZoneCount 5 fills zoneList[5] to zoneList[9]. The
                    // list position, not a zone id, picks the record, so the stored list must be
                    // in panel order and hold at least ZoneId + ZoneCount items.
                    for (int i = 0; i < zs.ZoneCount; i++)
                    {
                        zoneList[zs.ZoneId + i].zoneText = zoneDescriptions[i];
                        zoneList[zs.ZoneId + i].modificationDate = DateTime.Now;
                    }
                }

                try
                {
                    //Actualizo la base de datos de Zonas.
                    zoneService.UpdateAll();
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
        /// E.g. 12 stored zones yield blocks starting at 0, 5 and 10 with counts 5, 5 and 2,
        /// followed by the ZoneMode command.
        /// </summary>
        private List<ICommandData> GetWriteCommand(byte _node)
        {
            List<ICommandData> lstCommands = new List<ICommandData>();
            
            EntityModel.InitModel(new EvolutionMapper.Properties.Settings().connection);
            ZoneService zoneService = new ZoneService();

            List<Zone> zoneCollection = zoneService.GetZoneCollection();

            #region Zonas

            //El equipo solo me acepta 5 zonas por cada trama.
            for (int zoneIndex = 0; zoneIndex < zoneCollection.Count; zoneIndex += 5)
            {
                ZoneString zoneStringWrite = new ZoneString(
                    _node,
                    true,
                    0,
                    0
                );

                int count = zoneIndex;
                // count restarts at 0 here and ends as the number of descriptions added to this
                // block, which becomes ZoneCount.
                for (count = 0; count < 5 && zoneIndex + count < zoneCollection.Count; count++)
                {
                    zoneStringWrite.DescriptionsList.Add(zoneCollection[zoneIndex + count].zoneText);
                }

                // ZoneId is the zero-based list position of the block's first zone, the same start
                // the read requests use.
                zoneStringWrite.ZoneId = (byte)zoneIndex;
                zoneStringWrite.ZoneCount = (byte)count;

                lstCommands.Add(zoneStringWrite);
            }

            #endregion

            //Añade el comando de zonas activo.
            List<byte> lstZones = InitZoneModes(0x01, zoneCollection.Count);

            // The count byte is the stored zone count cast to byte, and the mode list holds one
            // 0x01 per zone.
            ZoneMode zoneMode = new ZoneMode(
                _node,
                true,
                0,
                (byte)zoneCollection.Count,
                true,       //<-- La zona es autoactivada.
                lstZones
            );

            lstCommands.Add(zoneMode);
            return lstCommands;
        }

        private List<ICommandData> GetReadCommand(byte _node)
        {
            List<ICommandData> lstCommands = new List<ICommandData>();
            
            for (int i = 0; i < CommandConfiguration.MAX_ZONE_LENGTH; i += 5)
            {
                // Full blocks ask for 5, and a final block with fewer than 5 positions left always
                // asks for 4.
                byte desiredLength = CommandConfiguration.MAX_ZONE_LENGTH - i < 5 ? (byte)4 : (byte)5;

                ZoneString zoneStringRead = new ZoneString(
                    _node,
                    false,
                    (byte)i,
                    desiredLength
                );

                lstCommands.Add(zoneStringRead);
            }
            return lstCommands;
        }

        /// <summary>
        /// Returns _length copies of _operationMode; zero gives an empty list.
        /// </summary>
        private List<byte> InitZoneModes(byte _operationMode, int _length)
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
