/*
 * Handles failed file-content downloads. It posts one progress notice, then logs each inner
 * exception with a message chosen by its type. Not-found, internal-server and unexpected-response
 * errors each have their own message, and any other error gets a general one.
 */
using System;
using Dart.EM.Logging.Serilog;
using Dart.EM.Logging.UI;
using MT.SDS.Client.Exceptions;

namespace Dart.EM.SDS.REST
{
    public class GetDocumentFileContentStrategy : SDSErrorHandlingStrategyBase
    {
        public GetDocumentFileContentStrategy(ILogFactory logFactory, IProgressNotifications progressNotifications)
            : base(logFactory, progressNotifications)
        { }

        public override void HandleException(AggregateException e)
        {
            _progressNotifications.Notify(Properties.Resources.FileQDownloadError);
            // The predicate returns true for every inner exception, so Handle does not throw, and
            // the caller goes on after HandleException returns.
            e.Handle(ex => {

                if (ex is SdsDocumentNotFoundException)
                {
                    _logger.Error(Properties.Resources.FileQDocNotFoundError, ex);
                }
                else if (ex is InternalServerErrorException)
                {
                    _logger.Error(Properties.Resources.FileQInternalServerError, ex);
                }
                else if (ex is UnexpectedResponseException)
                {
                    _logger.Error(Properties.Resources.FileQUnexpectedResponseError, ex);
                }
                else
                {
                    _logger.Error(Properties.Resources.FileQUnhandledError, ex);
                }
                return true;
            });
        }
    }
}
