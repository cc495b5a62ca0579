using System;
using Serilog;

namespace Dart.EM.Logging.Serilog
{
    /// <summary>
    /// Static singleton class for aggregating unhandled exceptions.
    /// </summary>
    public static class GlobalExceptionHandler
    {
        private static ILogger _logger;

        /// <summary>
        /// Runs on first use of the class, so the handler is hooked no later than the first
        /// AttachLogger call.
        /// </summary>
        static GlobalExceptionHandler()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        /// <summary>
        /// Attach logger for handling unhandled exceptions.
        /// </summary>
        /// <param name="logger">Application logger.</param>
        public static void AttachLogger(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Log unhandled exceptions that occured while tha application was running.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Exceptions raised before a logger is attached are not logged.
            if (_logger != null)
                _logger.Error(Properties.Resources.GlobalUnexpectedError, (Exception)e.ExceptionObject);
        }
    }
}
