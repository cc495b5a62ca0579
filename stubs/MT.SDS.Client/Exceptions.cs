// Stand-in for the SDS client's exceptions that DaRT's error strategies tell apart.
using System;

namespace MT.SDS.Client.Exceptions
{
    /// <summary>
    /// The document, its file of the requested role, or that file's content is not in the store.
    /// </summary>
    public class SdsDocumentNotFoundException : Exception
    {
        public SdsDocumentNotFoundException(string message) : base(message) { }
    }

    /// <summary>
    /// The store failed to answer.
    /// </summary>
    public class InternalServerErrorException : Exception
    {
        public InternalServerErrorException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The store answered something the client can't read.
    /// </summary>
    public class UnexpectedResponseException : Exception
    {
        public UnexpectedResponseException(string message) : base(message) { }
    }

    /// <summary>
    /// The store refused the request.
    /// </summary>
    public class ProblemException : Exception
    {
        public ProblemException(string message) : base(message) { }
    }
}
