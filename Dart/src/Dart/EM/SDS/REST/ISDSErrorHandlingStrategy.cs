/*
 * Contract for reacting to an aggregated exception from an SDS call.
 */
using System;

namespace Dart.EM.SDS.REST
{
    public interface ISDSErrorHandlingStrategy
    {
        void HandleException(AggregateException e);
    }
}
