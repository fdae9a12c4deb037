/*
 * Checks the link to the panel by sending one Hello command through a Controller built from the
 * inherited VID and PID, then reading that command's response data. Progress goes to subscribers
 * through Notify. The outcome, either the response text or the failure reason, is added to
 * Messages, and Check returns true only when a non-empty response came back.
 */
using System;
using System.Collections.Generic;
using EvolutionLauncher.Interfaces;
using System.Linq;

using EvolutionProtocolDomain.Commands;
using EvolutionProtocolDomain.Interfaces;

using EvolutionClient.EvolutionProtocol;

namespace EvolutionLauncher.IO
{
    public class Test : BaseIO
    {
        public Test() 
            : base()
        {
            
        }
        public Test(ILauncherMessaging _defaultSubscriber)
            : base(_defaultSubscriber)
        {
        
        }


        public Boolean Check()
        {
            Boolean result = true;
            List<ICommandData> commandsList = new List<ICommandData>();

            Notify("Creating Command");
            // This same instance is put in the list given to the controller, so its response can
            // be read from it after the run.
            Hello helloCommand = new Hello(0x00);
            commandsList.Add(helloCommand);

            Notify("Sending Command");
            try
            {
                Controller controller = new Controller(this.VID,this.PID,commandsList);
                // A failed run, an exception or an empty reply reports failure; a failed run hands
                // on the controller's messages, as Import does.
                if (controller.ExecuteAllCommands())
                {
                    Notify("Checking Response");
                    // A null or empty result both count as no response.
                    String linkChecked = helloCommand.GetResponseData();
                    if (String.IsNullOrEmpty(linkChecked))
                    {
                        this.Messages.Add("There was no response from Panel...");
                        result = false;
                    }
                    else
                    {
                        // Success also adds a message, so callers can show what the panel
                        // answered.
                        this.Messages.Add(String.Format("The response was: {0}",linkChecked));
                    }
                }
                else
                {
                    result = false;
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
