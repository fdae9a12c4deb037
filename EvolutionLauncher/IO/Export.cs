/*
 * Builds the write command set from the zone, local device, device, alarm and panel mappers, with
 * Set true, and sends them all in one Controller run. Success only sends a progress note. A failed
 * run or an exception makes Execute return false and leaves the reasons in Messages for the
 * caller.
 */
using System;
using System.Collections.Generic;
using EvolutionLauncher.Interfaces;
using EvolutionProtocolDomain.Interfaces;

using EvolutionMapper.Zones;
using EvolutionMapper.LocalDevice;
using EvolutionMapper.Devices;
using EvolutionMapper.Alarms;
using EvolutionMapper.Panel;

using EvolutionClient.EvolutionProtocol;


namespace EvolutionLauncher.IO
{
    public class Export:BaseIO
    {
        public Export()
            : base()
        {
            // Set is true here and is the value passed to each mapper's GetCommand; Import passes
            // false.
            Set = true;
        }
        public Export(ILauncherMessaging _defaultSubscriber)
            : base(_defaultSubscriber)
        {
            Set = true;
        }
        public Boolean Execute()
        {
            Boolean result = true;

            // Commands run in the order they are added: zones, local devices, devices, alarms,
            // then the panel.
            List<ICommandData> commandsList = new List<ICommandData>();

                        ZoneMapper zoneMapper = new ZoneMapper();
                        commandsList.AddRange(zoneMapper.GetCommand(0, this.Set));

                        LocalDeviceMapper localDeviceMapper = new LocalDeviceMapper();
                        commandsList.AddRange(localDeviceMapper.GetCommand(0, this.Set));

                        DeviceMapper deviceMapper = new DeviceMapper();
                        commandsList.AddRange(deviceMapper.GetCommand(0, this.Set));

                        AlarmMapper alarmMapper = new AlarmMapper();
                        commandsList.AddRange(alarmMapper.GetCommand(0, this.Set));

                        PanelMapper panelMapper = new PanelMapper();
                        commandsList.AddRange(panelMapper.GetCommand(0, this.Set));


            try
            {
                Controller controller = new Controller(this.VID, this.PID, commandsList);
                
                    if (controller.ExecuteAllCommands())
                    {
                        Notify("Checking Response");
                    }
                    else
                    {
                        result = false;
                        // The controller's own error texts are copied so the caller can show why
                        // the run failed.
                        this.Messages.AddRange(controller.Messages);
                    }
            }
            catch (Exception ex)
            {
                result = false;
                this.Messages.Add(String.Format("There was an error trying to test connection. Error:{0}", ex.Message));
            }
            return result;
        
        }
    }
}
