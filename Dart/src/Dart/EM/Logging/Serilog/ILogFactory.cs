/*
 * Supplies the Serilog logger used by components that log.
 */
using Serilog;

namespace Dart.EM.Logging.Serilog
{
    public interface ILogFactory
    {
        ILogger Get();
    }
}
