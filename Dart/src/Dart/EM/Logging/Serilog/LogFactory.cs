/*
 * Builds a Serilog logger from app-settings configuration on the first Get and returns that same
 * logger on later calls.
 */
using Serilog;

namespace Dart.EM.Logging.Serilog
{
    /// <summary>
    /// Factory for creating and getting logger.
    /// </summary>
    public class LogFactory : ILogFactory
    {
        private ILogger _logger = null;
        private readonly object _lock = new object();

        public ILogger Get()
        {
            // Once _logger is set, later calls return it without taking the lock.
            if (_logger == null)
            {
                lock (_lock)
                {
                        _logger = new LoggerConfiguration().ReadFrom.AppSettings().CreateLogger();
                }
            }

            return _logger;
        }
    }
}
