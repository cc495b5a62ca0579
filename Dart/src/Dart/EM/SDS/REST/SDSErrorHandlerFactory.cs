/*
 * Creates error-handling strategies for SDS calls, passing its log factory and progress notifier
 * to each one. A new strategy is built on every call.
 */
using System;
using Dart.EM.Logging.Serilog;
using Dart.EM.Logging.UI;

namespace Dart.EM.SDS.REST
{
    public class SDSErrorHandlerFactory : ISDSErrorHandlerFactory
    {
        private readonly ILogFactory _logFactory;
        private readonly IProgressNotifications _progressNotifications;

        public SDSErrorHandlerFactory(ILogFactory logFactory, IProgressNotifications progressNotifications)
        {
            _logFactory = logFactory ?? throw new ArgumentNullException(nameof(logFactory));
            _progressNotifications = progressNotifications ?? throw new ArgumentNullException(nameof(progressNotifications));
        }

        /// <summary>
        /// T is matched by exact type against the two known strategies, so a subclass of either one
        /// does not match.
        /// </summary>
        public ISDSErrorHandlingStrategy Get<T>() where T : ISDSErrorHandlingStrategy
        {
            if (typeof(T) == typeof(GetDocumentFileContentStrategy))
                return new GetDocumentFileContentStrategy(_logFactory, _progressNotifications);

            if (typeof(T) == typeof(QueryDocumentsStrategy))
                return new QueryDocumentsStrategy(_logFactory, _progressNotifications);

            // Any other strategy type gives null rather than an exception.
            return null;
        }
    }
}
