/*
 * Receives batches of progress messages pushed by the IO operations.
 */
using System;
using System.Collections.Generic;

namespace EvolutionLauncher.Interfaces
{
    public interface ILauncherMessaging
    {
        void NewMessages(List<String> _newMessage);
    }
}
