/*
 * Runs one SDS document search and builds the list of transformed documents. It first asks the
 * request runner for every matching document, then handles each document that has a file with role
 * "txml". For such a document it takes the cached transform if there is one, and otherwise
 * downloads the file and transforms the stream. Progress and failures are reported through
 * IProgressNotifications, and each transform call is given the document's 1-based position within
 * the total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dart.EM.Logging.UI;
using Dart.Models;
using EM.SDW;

namespace Dart.EM.SDS.REST
{
    public class DataProcess : IDataProcess
    {
        private readonly ISDSRequestRunner _requestRunner;
        private readonly ITransform _transform;
        private readonly IProgressNotifications _progressNotifications;

        public DataProcess(ISDSRequestRunner requestRunner, ITransform transform, IProgressNotifications progressNotifications)
        {
            _requestRunner = requestRunner ?? throw new ArgumentNullException(nameof(requestRunner));
            _transform = transform ?? throw new ArgumentNullException(nameof(transform));
            _progressNotifications = progressNotifications ?? throw new ArgumentNullException(nameof(progressNotifications));
        }

        public List<TransformedData> SearchSDSV2(DocumentFilterModel searchParams)
        {
            var transforms = new List<TransformedData>();

            // If the search fails, the user is notified and an empty list is returned, not null.
            if (!_requestRunner.RunDocumentsRequest(searchParams, out var docs))
            {
                _progressNotifications.Notify(Properties.Resources.DownloadingDocumentsFailed);
                return transforms;
            }

            _progressNotifications.Notify(string.Format(Properties.Resources.FoundDocuments, docs.Count));

            // The counter is incremented before use, so the first document is reported as 1 of
            // totalDocs.
            uint noOfDoc = 0;
            uint totalDocs = (uint)docs.Count;

            foreach (var doc in docs)
            {
                noOfDoc++;
                
                // Only the first file with role "txml" is used, and documents without one are
                // reported and skipped.
                var docFile = doc.Files.Select(x => x.Value).FirstOrDefault(x => x.Role == "txml");
                if (docFile != null)
                {
                    var transform = _transform.TryGetFromCache(doc.DocumentId, noOfDoc, totalDocs);
                    if (transform == null)
                    {
                        // A failed download skips the document without a message here, because the
                        // runner's error strategy has already notified and logged. As a result,
                        // with 3 documents where the second fails, the list holds 2 items while
                        // the positions passed are still 1 and 3.
                        if (!_requestRunner.RunFileRequest(docFile, out var content)) 
                            continue;

                        transforms.Add(_transform.GetFromStream(doc.DocumentId, content.Content, noOfDoc, totalDocs));
                    }
                    else
                        transforms.Add(transform);
                }
                else
                    _progressNotifications.Notify(String.Format(Properties.Resources.FileNotFoundForDoc, doc.DocumentId));
            }

            return transforms;
        }
    }
}
