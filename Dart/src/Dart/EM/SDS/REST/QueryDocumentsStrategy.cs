/*
 * Handles failed document queries. It posts one progress notice, then logs each inner exception
 * with a message chosen by its type. Internal-server, problem and unexpected-response errors each
 * have their own message, and any other error gets a general one.
 */
using System;
using Dart.EM.Logging.Serilog;
using Dart.EM.Logging.UI;
using MT.SDS.Client.Exceptions;

namespace Dart.EM.SDS.REST
{
    public class QueryDocumentsStrategy : SDSErrorHandlingStrategyBase
    {
        public QueryDocumentsStrategy(ILogFactory logFactory, IProgressNotifications progressNotifications)
            : base(logFactory, progressNotifications)
        { }

        public override void HandleException(AggregateException e)
        {
            _progressNotifications.Notify(Properties.Resources.DocumentQueryError);
            // Every inner exception is marked handled, so no exception leaves this method, and the
            // runner signals the failure by returning false.
            e.Handle(ex => {

                if (ex is InternalServerErrorException)
                {
                    _logger.Error(Properties.Resources.DocQInternalServerError, ex);
                }
                else if (ex is ProblemException)
                {
                    _logger.Error(Properties.Resources.DocQProblemError, ex);
                }
                else if (ex is UnexpectedResponseException)
                {
                    _logger.Error(Properties.Resources.DocQUnexpectedRError, ex);
                }
                else
                {
                    _logger.Error(Properties.Resources.DocQUnhandledError, ex);
                }
                return true;
            });
        }
    }
}
