/*
 * Reads the panel's configuration into a newly created data source. Execute resets the store and
 * model, gathers read commands (Set false) from five mappers into one list, runs them through a
 * Controller, and only on success hands that whole list to each mapper's SetCommand. Progress goes
 * to subscribers through Notify. Failures add text to Messages and make Execute return false.
 * SerializeToXML and SerializeCommands write each command to its own XML file.
 */
using System;
using System.Collections.Generic;
using EvolutionLauncher.Interfaces;
using System.Xml.Serialization;

using EvolutionProtocolDomain.Interfaces;

using EvolutionData.ModelClass;

using EvolutionMapper.Zones;
using EvolutionMapper.LocalDevice;
using EvolutionMapper.Devices;
using EvolutionMapper.Alarms;
using EvolutionMapper.Panel;

using EvolutionClient.EvolutionProtocol;

using EvolutionData.FileDBManager;
using System.IO;


namespace EvolutionLauncher.IO
{
    public class Import:BaseIO
    {
        /// <summary>
        /// Set to "new" after a successful reset and left unchanged if the reset throws.
        /// </summary>
        public String CurrentDB { get; set; }

        public Import():base()
        {
            Set = false;
        }
        public Import(ILauncherMessaging _defaultSubscriber)
            : base(_defaultSubscriber)
        {
            Set = false;
        }

        public Boolean Execute()
        {
            Boolean result = true;

            ResetCurrentDB();

            ZoneMapper zoneMapper = new ZoneMapper();
            // The zone mapper's returned list becomes the working list, and the other mappers'
            // commands are appended to it in order.
            List<ICommandData> commandsList = zoneMapper.GetCommand(0, this.Set);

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
                Notify("Setting commands");
                Controller controller = new Controller(this.VID, this.PID, commandsList);

                if (controller.ExecuteAllCommands())
                {
                    Notify("Checking Response");
                    try
                    {
                        Notify("Setting objects");
                        // Each mapper receives the full list, not only its own commands. The five
                        // calls share one try, so an exception in one skips the mappers after it.
                        zoneMapper.SetCommand(commandsList);
                        localDeviceMapper.SetCommand(commandsList);
                        deviceMapper.SetCommand(commandsList);
                        alarmMapper.SetCommand(commandsList);
                        panelMapper.SetCommand(commandsList);
                    }
                    catch (Exception ex)
                    {
                        result = false;
                        this.Messages.Add(String.Format("Error setting objects. Error:{0}", ex.Message));
                    }
                }
                else
                {
                    result = false;
                    this.Messages.Add("There was errors executing commands...");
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

        /// <summary>
        /// Returns a status text instead of throwing: any exception from creating the source or
        /// reinitialising the model becomes the error message.
        /// </summary>
        private String ResetCurrentDB()
        {
            String result = String.Empty;
            try
            {
                Manager.New();
                ResetModel(string.Empty);
                this.CurrentDB = "new";
                result = "New data source was created correctly.";
            }
            catch (Exception ex)
            {
                result = String.Format("There were problems to create new data source: Error:{0}",ex.Message); 
            }

            return result;
        }
        private void ResetModel(String fileName)
        {
            // The current model is closed before it is reinitialised against the connection string
            // for fileName.
            EntityModel.CloseModel();
            // An empty name asks for the default connection.
            EntityModel.InitModel(ModelConfig.GetConnectionString(fileName));
        }
        
        private void SerializeToXML(Type _type, Object objectToSerialize,int _seqNumber)
        {
            // Files go into a SerializedObjects folder under the application base directory, which
            // is created on first use.
            String path=AppDomain.CurrentDomain.BaseDirectory+"\\SerializedObjects\\";
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            // For example, sequence 2 with a command of type Hello gives commands_Hello_2.xml. An
            // existing file with that name is overwritten.
            String fileName="commands_"+_type.Name+"_"+_seqNumber.ToString()+".xml";
            
            String filePath=path+fileName;
            
            // The serializer is built for the runtime type, so each command's concrete public
            // members are written, not only the interface's.
            XmlSerializer s = new XmlSerializer(_type);
            StreamWriter w = new StreamWriter(filePath);

            s.Serialize(w, objectToSerialize);
            w.Close();
            w.Dispose();
        }

        private void SerializeCommands(List<ICommandData> readCommands)
        {
            // Sequence numbers follow list order from zero, which keeps file names unique when
            // several commands share a type.
            Int32 seq = 0;

            foreach (var cmd in readCommands)
            {
                Type _cmd = cmd.GetType();
                SerializeToXML(_cmd,cmd,seq);
                seq++;                
            }
        }
    }
}
