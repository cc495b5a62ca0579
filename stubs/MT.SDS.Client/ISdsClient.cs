// Stand-in for the SDS document store's client: the interface DaRT calls.
using System.Collections.Generic;
using System.Threading.Tasks;
using MT.SDS.Client.Models;
using MT.SDS.Client.Query;

namespace MT.SDS.Client
{
    /// <summary>
    /// Client of the SDS document store. Failures come as faulted tasks.
    /// </summary>
    public interface ISdsClient
    {
        /// <summary>
        /// Answers the documents that match every filter of <paramref name="query" />, one page of them.
        /// </summary>
        Task<DocumentsQueryResponse> QueryDocuments(QueryRequest query);

        /// <summary>
        /// Answers the content of a document's file with the given role.
        /// </summary>
        Task<DocumentFileContent> GetDocumentFileContent(string documentId, string role);
    }

    /// <summary>
    /// A document of the store.
    /// </summary>
    public interface ISdsDocument
    {
        string DocumentId { get; }

        /// <summary>
        /// The document's files, keyed by role.
        /// </summary>
        IReadOnlyDictionary<string, ISdsDocumentFile> Files { get; }
    }

    /// <summary>
    /// A file of a document.
    /// </summary>
    public interface ISdsDocumentFile
    {
        string DocumentId { get; }

        string Role { get; }
    }
}
