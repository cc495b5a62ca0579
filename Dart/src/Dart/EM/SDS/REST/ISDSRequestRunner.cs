/*
 * Runs SDS document queries and file downloads, reporting success as a bool and returning the data
 * through an out parameter.
 */
using System.Collections.Generic;
using Dart.Models;
using MT.SDS.Client;
using MT.SDS.Client.Models;

namespace Dart.EM.SDS.REST
{
    public interface ISDSRequestRunner
    {
        bool RunDocumentsRequest(DocumentFilterModel filters, out IReadOnlyCollection<ISdsDocument> result);
        bool RunFileRequest(ISdsDocumentFile file, out DocumentFileContent result);
    }
}
