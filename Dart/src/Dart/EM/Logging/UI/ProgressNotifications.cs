/*
 * Formats a progress message, writes it to the log, and raises notificationRecived so subscribers
 * such as the UI receive the same text.
 */
using System;
using System.Text;
using Dart.EM.Logging.Serilog;
using Serilog;

namespace Dart.EM.Logging.UI
{
    public class ProgressNotifications : IProgressNotifications
    {
        private readonly ILogger _logger;
        public event Action<string> notificationRecived;

        public ProgressNotifications(ILogFactory logFactory)
        {
            _logger = logFactory.Get();
        }

        public void Notify(string message, (uint currentFile, uint totalFiles) fileStatus = default((uint, uint)))
        {
            var builder = new StringBuilder();
            builder.Append(message);

            // The default (0, 0) means no position, so no suffix is added. For example,
            // Notify("Downloading", (3, 10)) produces "Downloading:(3 of 10)". An explicit (0, 0)
            // is left out in the same way.
            if (!fileStatus.Equals(default((uint, uint))))
                builder.Append($":({fileStatus.currentFile} of {fileStatus.totalFiles})");
                
            builder.AppendLine();

            var notification = builder.ToString();

            _logger.Information("Progress notification: " + notification);
            // Subscribers get the text with its trailing newline. When there are no subscribers,
            // the message is only logged.
            notificationRecived?.Invoke(notification);
        }
    }
}
