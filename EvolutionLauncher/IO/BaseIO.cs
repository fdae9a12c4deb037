/*
 * Holds the state shared by the import, export and connection-test operations: the VID and PID
 * given to each Controller, the Set flag passed to mappers, collected result messages, and
 * subscribers that get progress notes through Notify.
 */
using System;
using System.Collections.Generic;
using EvolutionLauncher.Interfaces;

namespace EvolutionLauncher.IO
{
    public class BaseIO
    {
        public String VID { get; set; }
        public String PID { get; set; }
        public Boolean Set { get; set; }
        public List<ILauncherMessaging> Subscribers { get; set; }
        /// <summary>
        /// Created once per instance and never cleared here, so messages from repeated calls on the
        /// same object accumulate.
        /// </summary>
        public List<String> Messages { get; set; }


        public BaseIO()
        {
            InitDefaults();
        }
        public BaseIO(ILauncherMessaging _defaultSubscriber)
        {
            InitDefaults();
            Subscribers.Add(_defaultSubscriber);
        }

        private void InitDefaults()
        {
            this.Messages = new List<string>();
            this.Subscribers = new List<ILauncherMessaging>();
            this.VID = "FFFF";
            this.PID = "0005";
        }

        protected void Notify(List<String> _messages)
        {
            this.Subscribers.ForEach(x => x.NewMessages(_messages));
        }
        protected void Notify(String _message)
        {
            List<String> messages = new List<string>();
            messages.Add(_message);
            this.Subscribers.ForEach(x => x.NewMessages(messages));
        }
    }
}
