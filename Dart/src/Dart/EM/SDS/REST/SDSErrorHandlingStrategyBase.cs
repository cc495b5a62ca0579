/*
 * Base for SDS error strategies, giving subclasses a logger and a progress notifier to use in
 * HandleException.
 */
using System;
using Dart.EM.Logging.Serilog;
using Dart.EM.Logging.UI;
using Serilog;

namespace Dart.EM.SDS.REST
{
    public abstract class SDSErrorHandlingStrategyBase : ISDSErrorHandlingStrategy
    {
        protected readonly ILogger _logger;
        protected readonly IProgressNotifications _progressNotifications;

        public abstract void HandleException(AggregateException e);

        public SDSErrorHandlingStrategyBase(ILogFactory logFactory, IProgressNotifications progressNotifications)
        {
            // The logger is fetched once here, and the null check applies only to
            // progressNotifications.
            _logger = logFactory.Get();
            _progressNotifications = progressNotifications ?? throw new ArgumentNullException(nameof(progressNotifications));
        }
    }
}
