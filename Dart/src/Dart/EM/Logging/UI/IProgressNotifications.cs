/*
 * Contract for posting progress messages, optionally with a file position, and for subscribing to
 * them.
 */
using System;

namespace Dart.EM.Logging.UI
{
    public interface IProgressNotifications
    {
        void Notify(string message, (uint currentFile, uint totalFiles) fileStatus = default((uint, uint)));
        event Action<string> notificationRecived;
    }
}
