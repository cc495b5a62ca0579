// Stand-in for the SDS client's response models that DaRT reads.
using System.Collections.Generic;
using System.IO;

namespace MT.SDS.Client.Models
{
    /// <summary>
    /// One page of a document query.
    /// </summary>
    public class DocumentsQueryResponse
    {
        public DocumentsQueryResponse(uint total, IReadOnlyCollection<ISdsDocument> documents)
        {
            Total = total;
            Documents = documents;
        }

        /// <summary>
        /// Number of all matching documents, over every page.
        /// </summary>
        public uint Total { get; }

        /// <summary>
        /// The documents of this page.
        /// </summary>
        public IReadOnlyCollection<ISdsDocument> Documents { get; }
    }

    /// <summary>
    /// Content of a document file.
    /// </summary>
    public class DocumentFileContent
    {
        public DocumentFileContent(Stream content)
        {
            Content = content;
        }

        public Stream Content { get; }
    }
}
