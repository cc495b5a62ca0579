using System;
using System.Collections.Generic;
using Dart.Models;
using MT.SDS.Client;
using MT.SDS.Client.Models;
using MT.SDS.Client.Query;
using MT.SDS.Client.Query.Builder;

namespace Dart.EM.SDS.REST
{
    /// <summary>
    /// Runs queries and file downloads against the document store. Failures go to a per-request
    /// error strategy instead of being thrown.
    /// </summary>
    public class SDSRequestRunner : ISDSRequestRunner
    {
        private readonly ISDSErrorHandlingStrategy _documentsErrorHandler;
        private readonly ISDSErrorHandlingStrategy _fileContentErrorHandler;
        private readonly IDartSettings _dartSettings;
        private readonly ISdsClient _sdsClient;

        public SDSRequestRunner(ISdsClient sdsClient, ISDSErrorHandlerFactory sDSErrorHandlerFactory, IDartSettings dartSettings)
        {
            _sdsClient = sdsClient ?? throw new ArgumentNullException(nameof(sdsClient));
            _documentsErrorHandler = sDSErrorHandlerFactory.Get<QueryDocumentsStrategy>();
            _fileContentErrorHandler = sDSErrorHandlerFactory.Get<GetDocumentFileContentStrategy>();
            _dartSettings = dartSettings ?? throw new ArgumentNullException(nameof(dartSettings));
        }

        /// <summary>
        /// Collects every match into one read-only list, fetched in pages of SearchPageSize and
        /// ordered by creation time. If any page fails it returns false with result null, and pages
        /// already fetched are dropped. It also returns false when a page comes back empty before the
        /// total is reached, or the total drops below the count received.
        /// </summary>
        public bool RunDocumentsRequest(DocumentFilterModel filters, out IReadOnlyCollection<ISdsDocument> result)
        {
            result = null;
            uint currentOffset = 0;
            uint totalCount = 0;
            uint pageCount = 0;

            var documents = new List<ISdsDocument>();

            // Each page starts at the count received so far. For example, page size 50 and total
            // 120 give offsets 0, 50 and 100. With no matches the first page reports total 0 and
            // the loop stops after one call, as it does after an empty page.
            do
            {
                var queryBuilder = GetQueryBuilder(filters, currentOffset);

                try
                {
                    // .Result blocks the calling thread and wraps failures in AggregateException,
                    // the only type caught here.
                    var response = _sdsClient.QueryDocuments(queryBuilder.Build()).Result;

                    totalCount = response.Total;
                    pageCount = (uint)response.Documents.Count;
                    currentOffset += pageCount;
                    documents.AddRange(response.Documents);
                }
                catch (AggregateException e)
                {
                    _documentsErrorHandler.HandleException(e);
                    return false;
                }
            } while (pageCount > 0 && currentOffset < totalCount);

            result = new System.Collections.ObjectModel.ReadOnlyCollection<ISdsDocument>(documents);

            // False when the store stopped short of its total or the total dropped below the count received.
            return currentOffset == totalCount;
        }

        /// <summary>
        /// Returns false with result null when the download throws or yields no content.
        /// </summary>
        public bool RunFileRequest(ISdsDocumentFile file, out DocumentFileContent result)
        {
            result = null;
            try
            {
                result = _sdsClient.GetDocumentFileContent(file.DocumentId, file.Role).Result;
            }
            catch (AggregateException e)
            {
                _fileContentErrorHandler.HandleException(e);
                return false;
            }

            return result != null;
        }

        /// <summary>
        /// Get configured query builder.
        /// </summary>
        /// <param name="searchParams"></param>
        /// <param name="offset"> Number of records to skip.</param>
        /// <returns></returns>
        private QueryRequestBuilder GetQueryBuilder(DocumentFilterModel searchParams, uint offset)
        {
            // CustomerName, DeviceManufacturer, DeviceModel and DeviceSerialNo match by substring,
            // and DocumentType by equality. CreatedFrom and CreatedTo are both inclusive bounds on
            // the report date.
            return new QueryRequestBuilder()
                .Offset(offset)
                .Limit((uint)_dartSettings.SearchPageSize)
                .OrderBy(DocumentSortAttribute.CreatedDateTime)
                .FilterBy(b =>
                {
                    // With Canceled null neither filter is added, so canceled and active documents
                    // both match.
                    if (searchParams.Canceled == true) b.Canceled();
                    if (searchParams.Canceled == false) b.NotCanceled();
                    if (!string.IsNullOrEmpty(searchParams.CustomerId)) b.CustomerId(searchParams.CustomerId);
                    if (!string.IsNullOrEmpty(searchParams.CustomerName)) b.CustomerName(MT.SDS.Client.Query.Filter.StringFilterOperator.contains, searchParams.CustomerName);
                    if (!string.IsNullOrEmpty(searchParams.DocumentType)) b.Type(MT.SDS.Client.Query.Filter.StringFilterOperator.equal, searchParams.DocumentType);
                    if (!string.IsNullOrEmpty(searchParams.DeviceManufacturer)) b.DeviceManufacturer(MT.SDS.Client.Query.Filter.StringFilterOperator.contains, searchParams.DeviceManufacturer);
                    if (!string.IsNullOrEmpty(searchParams.DeviceModel)) b.DeviceModel(MT.SDS.Client.Query.Filter.StringFilterOperator.contains, searchParams.DeviceModel);
                    if (!string.IsNullOrEmpty(searchParams.DeviceSerialNo)) b.DeviceSerialNo(MT.SDS.Client.Query.Filter.StringFilterOperator.contains, searchParams.DeviceSerialNo);
                    if (!string.IsNullOrEmpty(searchParams.TechnicianId)) b.TechnicianId(searchParams.TechnicianId);
                    if (!string.IsNullOrEmpty(searchParams.ServiceProviderId)) b.ServiceProviderId(searchParams.ServiceProviderId);
                    if (!string.IsNullOrEmpty(searchParams.Language)) b.Language(searchParams.Language);
                    if (searchParams.CreatedFrom.HasValue) b.ReportDate(MT.SDS.Client.Query.Filter.FilterOperator.greaterOrEqual, searchParams.CreatedFrom.Value);
                    if (searchParams.CreatedTo.HasValue) b.ReportDate(MT.SDS.Client.Query.Filter.FilterOperator.smallerOrEqual, searchParams.CreatedTo.Value);
                });
        }
    }
}
