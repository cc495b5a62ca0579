// Stand-in for the SDS document store's client: it answers from a store folder on disk. The folder's
// index.xml lists each <document> with the fields the query filters name, its creation time and its
// <file role="..." path="..."/> entries, whose paths are relative to the folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using MT.SDS.Client.Exceptions;
using MT.SDS.Client.Models;
using MT.SDS.Client.Query;

namespace MT.SDS.Client
{
    /// <summary>
    /// Client over a store folder.
    /// </summary>
    public class SdsClient : ISdsClient
    {
        private readonly string _storeFolder;

        /// <param name="serverUri">Path of the store folder.</param>
        public SdsClient(string serverUri)
        {
            _storeFolder = serverUri ?? throw new ArgumentNullException(nameof(serverUri));
        }

        public Task<DocumentsQueryResponse> QueryDocuments(QueryRequest query)
        {
            return Task.Run(() =>
            {
                var matches = ReadIndex()
                    .Where(document => query.Filters.All(filter => filter(document)))
                    .OrderBy(document => document.Created)
                    .ToList();
                var page = matches.Skip((int)Math.Min(query.Offset, int.MaxValue)).Take((int)Math.Min(query.Limit, int.MaxValue));

                return new DocumentsQueryResponse((uint)matches.Count, page.ToList<ISdsDocument>());
            });
        }

        public Task<DocumentFileContent> GetDocumentFileContent(string documentId, string role)
        {
            return Task.Run(() =>
            {
                var document = ReadIndex().FirstOrDefault(d => d.DocumentId == documentId)
                    ?? throw new SdsDocumentNotFoundException($"Document '{documentId}' is not in the store.");

                if (!document.Files.TryGetValue(role, out var file))
                    throw new SdsDocumentNotFoundException($"Document '{documentId}' has no '{role}' file.");

                var path = Path.Combine(_storeFolder, ((StoredFile)file).Path);
                if (!File.Exists(path))
                    throw new SdsDocumentNotFoundException($"The '{role}' file of document '{documentId}' is missing.");

                return new DocumentFileContent(new MemoryStream(File.ReadAllBytes(path)));
            });
        }

        private IEnumerable<StoredDocument> ReadIndex()
        {
            XDocument index;
            try
            {
                index = XDocument.Load(Path.Combine(_storeFolder, "index.xml"));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is XmlException)
            {
                throw new InternalServerErrorException($"The store '{_storeFolder}' can't be read.", e);
            }

            return index.Root.Elements("document").Select(element => new StoredDocument(element));
        }
    }

    /// <summary>
    /// A document as the store's index lists it.
    /// </summary>
    internal class StoredDocument : ISdsDocument
    {
        public StoredDocument(XElement element)
        {
            DocumentId = (string)element.Attribute("id");
            Type = (string)element.Attribute("type");
            CustomerId = (string)element.Attribute("customerId");
            CustomerName = (string)element.Attribute("customerName");
            DeviceManufacturer = (string)element.Attribute("deviceManufacturer");
            DeviceModel = (string)element.Attribute("deviceModel");
            DeviceSerialNo = (string)element.Attribute("deviceSerialNo");
            TechnicianId = (string)element.Attribute("technicianId");
            ServiceProviderId = (string)element.Attribute("serviceProviderId");
            Language = (string)element.Attribute("language");
            ReportDate = (DateTime)element.Attribute("reportDate");
            Created = (DateTime)element.Attribute("created");
            Canceled = (bool?)element.Attribute("canceled") ?? false;
            Files = element.Elements("file").ToDictionary(
                file => (string)file.Attribute("role"),
                file => (ISdsDocumentFile)new StoredFile(DocumentId, (string)file.Attribute("role"), (string)file.Attribute("path")));
        }

        public string DocumentId { get; }
        public string Type { get; }
        public string CustomerId { get; }
        public string CustomerName { get; }
        public string DeviceManufacturer { get; }
        public string DeviceModel { get; }
        public string DeviceSerialNo { get; }
        public string TechnicianId { get; }
        public string ServiceProviderId { get; }
        public string Language { get; }
        public DateTime ReportDate { get; }
        public DateTime Created { get; }
        public bool Canceled { get; }
        public IReadOnlyDictionary<string, ISdsDocumentFile> Files { get; }
    }

    internal class StoredFile : ISdsDocumentFile
    {
        public StoredFile(string documentId, string role, string path)
        {
            DocumentId = documentId;
            Role = role;
            Path = path;
        }

        public string DocumentId { get; }
        public string Role { get; }
        public string Path { get; }
    }
}
