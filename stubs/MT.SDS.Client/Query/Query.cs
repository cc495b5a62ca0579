// Stand-in for the SDS client's document query: sort attribute, filter operators, filter builder and the
// request builder that DaRT's SDSRequestRunner calls.
using System;
using System.Collections.Generic;
using MT.SDS.Client.Query.Filter;

namespace MT.SDS.Client.Query
{
    /// <summary>
    /// Attribute the documents are ordered by.
    /// </summary>
    public enum DocumentSortAttribute
    {
        CreatedDateTime
    }

    /// <summary>
    /// A built document query: one page of the documents that pass every filter.
    /// </summary>
    public class QueryRequest
    {
        internal QueryRequest(uint offset, uint limit, DocumentSortAttribute orderBy, IReadOnlyList<Func<StoredDocument, bool>> filters)
        {
            Offset = offset;
            Limit = limit;
            OrderBy = orderBy;
            Filters = filters;
        }

        internal uint Offset { get; }

        internal uint Limit { get; }

        internal DocumentSortAttribute OrderBy { get; }

        internal IReadOnlyList<Func<StoredDocument, bool>> Filters { get; }
    }
}

namespace MT.SDS.Client.Query.Filter
{
    /// <summary>
    /// How a text field is compared: <c>contains</c> is a substring ignoring case, <c>equal</c> the same text.
    /// </summary>
    public enum StringFilterOperator
    {
        contains,
        equal
    }

    /// <summary>
    /// How a date field is compared; both bounds are inclusive.
    /// </summary>
    public enum FilterOperator
    {
        greaterOrEqual,
        smallerOrEqual
    }

    /// <summary>
    /// Collects the filters of a query; a document must pass all of them.
    /// </summary>
    public class DocumentFilterBuilder
    {
        internal List<Func<StoredDocument, bool>> Filters { get; } = new List<Func<StoredDocument, bool>>();

        public void Canceled() => Filters.Add(d => d.Canceled);

        public void NotCanceled() => Filters.Add(d => !d.Canceled);

        public void CustomerId(string value) => Text(d => d.CustomerId, StringFilterOperator.equal, value);

        public void CustomerName(StringFilterOperator op, string value) => Text(d => d.CustomerName, op, value);

        public void Type(StringFilterOperator op, string value) => Text(d => d.Type, op, value);

        public void DeviceManufacturer(StringFilterOperator op, string value) => Text(d => d.DeviceManufacturer, op, value);

        public void DeviceModel(StringFilterOperator op, string value) => Text(d => d.DeviceModel, op, value);

        public void DeviceSerialNo(StringFilterOperator op, string value) => Text(d => d.DeviceSerialNo, op, value);

        public void TechnicianId(string value) => Text(d => d.TechnicianId, StringFilterOperator.equal, value);

        public void ServiceProviderId(string value) => Text(d => d.ServiceProviderId, StringFilterOperator.equal, value);

        public void Language(string value) => Text(d => d.Language, StringFilterOperator.equal, value);

        public void ReportDate(FilterOperator op, DateTime value)
        {
            if (op == FilterOperator.greaterOrEqual)
                Filters.Add(d => d.ReportDate >= value);
            else
                Filters.Add(d => d.ReportDate <= value);
        }

        private void Text(Func<StoredDocument, string> field, StringFilterOperator op, string value)
        {
            if (op == StringFilterOperator.contains)
                Filters.Add(d => (field(d) ?? "").IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0);
            else
                Filters.Add(d => field(d) == value);
        }
    }
}

namespace MT.SDS.Client.Query.Builder
{
    /// <summary>
    /// Builds a <see cref="QueryRequest" />.
    /// </summary>
    public class QueryRequestBuilder
    {
        private uint _offset;
        private uint _limit = uint.MaxValue;
        private DocumentSortAttribute _orderBy;
        private readonly DocumentFilterBuilder _filters = new DocumentFilterBuilder();

        /// <summary>
        /// Number of matching documents to skip.
        /// </summary>
        public QueryRequestBuilder Offset(uint offset)
        {
            _offset = offset;
            return this;
        }

        /// <summary>
        /// Largest number of documents in the page.
        /// </summary>
        public QueryRequestBuilder Limit(uint limit)
        {
            _limit = limit;
            return this;
        }

        public QueryRequestBuilder OrderBy(DocumentSortAttribute attribute)
        {
            _orderBy = attribute;
            return this;
        }

        public QueryRequestBuilder FilterBy(Action<DocumentFilterBuilder> filter)
        {
            filter(_filters);
            return this;
        }

        public QueryRequest Build()
        {
            return new QueryRequest(_offset, _limit, _orderBy, _filters.Filters.ToArray());
        }
    }
}
