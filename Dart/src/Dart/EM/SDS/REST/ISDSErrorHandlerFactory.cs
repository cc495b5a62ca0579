/*
 * Contract for getting an SDS error-handling strategy chosen by its type.
 */
namespace Dart.EM.SDS.REST
{
    public interface ISDSErrorHandlerFactory
    {
        ISDSErrorHandlingStrategy Get<T>() where T : ISDSErrorHandlingStrategy;
    }
}
