/*
 * Runs DaRT's search pipeline without its window, against a sample document store and a cache
 * folder under the test output. One static Bootstrap builds the container once, and the tests then
 * resolve services from it or from ServiceLocator.Current. Search subscribes to the progress
 * notification event, builds a DocumentFilterModel from a property dictionary, runs
 * IDataProcess.SearchSDSV2 and unsubscribes. The tests share that container and the cache folder
 * on disk, which is why test parallelisation is switched off for the assembly. MisreportingStore
 * wraps the sample store so that it reports wrong totals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using DaCore.Configuration;
using Dart;
using Dart.EM.DART;
using Dart.EM.DART.Impl;
using Dart.EM.Logging.Serilog;
using Dart.EM.Logging.UI;
using Dart.EM.SDS.REST;
using Dart.Models;
using DaRT.Models;
using EM.DART;
using EM.SDW;
using Microsoft.Practices.ServiceLocation;
using MT.SDS.Client;
using MT.SDS.Client.Models;
using MT.SDS.Client.Query;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DaRT.Tests
{
    /// <summary>
    /// Drives DaRT below its window, the way MainWindow does, against the sample store copied to the output folder.
    /// </summary>
    public class DartTests
    {
        /// <summary>
        /// A static readonly initialiser runs once, before the field is first used, so every test
        /// shares the one container that Start built.
        /// </summary>
        private static readonly Bootstrap Bootstrap = Start();

        private static Bootstrap Start()
        {
            // The cache stays in the test's output folder: this must be set before the container builds Transform.
            CreateExcel._outputDirectory = "DartTestOutput";
            // Start assigns _outputDirectory before this constructor runs, which is the order the
            // comment above requires.
            return new Bootstrap();
        }

        private static ITransform Transformer => ServiceLocator.Current.GetInstance<ITransform>();

        /// <summary>
        /// btnSearch_Click and DoSearchWork: the filter from the property dictionary, the type's stylesheet, the search.
        /// </summary>
        private static List<TransformedData> Search(Dictionary<string, string> properties, List<string> notifications)
        {
            // The sink is shared by every search, so each caller's handler has to be removed again
            // after its own search.
            var notificationSink = Bootstrap.Resolve<IProgressNotifications>();
            Action<string> collect = notifications.Add;
            // From here on, every notification raised during the search is appended to the
            // caller's list, in the order it is raised.
            notificationSink.notificationRecived += collect;
            try
            {
                var filter = DocumentFilterModel.FromPropertyDictionary(properties);
                // The returned path is not used; the call only keeps the same order of steps as
                // the window before the search starts.
                Transformer.GetTransformFilePath(filter.DocumentType);
                return ServiceLocator.Current.GetInstance<IDataProcess>().SearchSDSV2(filter);
            }
            finally
            {
                // Removing the handler in finally means a throwing search cannot leave a stale
                // list subscribed, where later tests would keep filling it.
                notificationSink.notificationRecived -= collect;
            }
        }

        /// <summary>
        /// Same as Search, but the notifications are thrown away and only the document ids are
        /// returned, in result order.
        /// </summary>
        private static string[] SearchIds(Dictionary<string, string> properties) =>
            Search(properties, new List<string>()).Select(result => result.ServiceDocument).ToArray();

        [Fact]
        public void StartBuildsTheContainerAndReadsTheConfiguration()
        {
            var settings = Bootstrap.Resolve<IDartSettings>();
            // These values come from the test configuration; SearchPageSize of 2 is what makes the
            // six CAL documents below span three pages.
            Assert.Equal(30, settings.CacheTransformsCleanUpDays);
            Assert.Equal(2, settings.SearchPageSize);
            Assert.True(settings.CacheTransforms);

            Assert.NotNull(Bootstrap.Resolve<ILogFactory>().Get());
            Assert.IsType<DataProcess>(Bootstrap.Resolve<IDataProcess>());
            // Resolving ITransform through Bootstrap and through ServiceLocator gives the same
            // instance, so both routes share one transformer and its cache directory.
            Assert.Same(Bootstrap.Resolve<ITransform>(), Transformer);
            Assert.IsType<Cache>(ServiceLocator.Current.GetInstance<ICache>());
            // The cache directory is the _outputDirectory set in Start joined with "cache".
            Assert.Equal("DartTestOutput\\cache", Transformer.GetCacheDirectory());

            var languages = Bootstrap.Resolve<ILanguageDefReader>().GetLanguages().ToList();
            Assert.Contains(languages, language => language.Code == "ENU" && language.Description.Contains("English"));

            // Sorted by description, so the expected order is set by the descriptions rather than
            // by the file.
            var documentTypes = DaConfiguration.Instance.CertificateConfiguration.GUICertificatesConfiguration()
                .OrderBy(type => type.Description).Select(type => type.CertificateType);
            Assert.Equal(new[] { "CAL", "SRV" }, documentTypes);

            // App.Main's splash screen is a resource of the entry assembly.
            Assert.NotNull(new ResourceManager("Dart.g", typeof(Bootstrap).Assembly).GetStream("splashscreen1.png"));
        }

        [Fact]
        public void SearchTransformsEachMatchingDocumentAcrossPagesThenServesTheCache()
        {
            var ids = new[] { "DOC-1001", "DOC-1002", "DOC-1004", "DOC-1007" };
            // File.Delete does nothing for a missing file but throws if the folder is missing, so
            // the folder is created first; the deletes make the first search fetch from SDS
            // instead of the cache.
            Directory.CreateDirectory(Transformer.GetCacheDirectory());
            foreach (var id in ids)
                File.Delete(Transformer.GetCacheDirectory() + "\\" + id);

            var notifications = new List<string>();
            // Only DocumentType is set, so every CAL document in the sample store matches.
            var results = Search(new Dictionary<string, string> { { "DocumentType", "CAL" } }, notifications);

            // Six documents are found but four come back; DOC-1005 and DOC-1006 fail to download,
            // as SearchReportsMissingFilesAndGoesOn shows, and the remaining results keep the
            // store's order.
            Assert.Equal(ids, results.Select(result => result.ServiceDocument));
            var rows = results[0].xmlDocument.GetElementsByTagName("row").Cast<System.Xml.XmlElement>().ToList();
            // The first result's transformed XML holds two row elements; the checked attributes
            // are the worksheet name, column A carrying the document id, and column F a weighed
            // value with its unit.
            Assert.Equal(2, rows.Count);
            Assert.Equal("Results", rows[0].GetAttribute("Worksheet"));
            Assert.Equal("DOC-1001", rows[0].GetAttribute("A"));
            Assert.Equal("100.001 g", rows[0].GetAttribute("F"));
            Assert.Equal("Document", ((System.Xml.XmlElement)results[0].xmlDocument.GetElementsByTagName("header")[0]).GetAttribute("A"));

            // The count message is raised first, before any per-document message, and every
            // message ends with Environment.NewLine.
            Assert.Equal("Found 6 documents matching search criteria" + Environment.NewLine, notifications[0]);
            Assert.Contains("Getting DOC-1001 from SDS:(1 of 6)" + Environment.NewLine, notifications);
            Assert.Contains("Getting DOC-1007 from SDS:(6 of 6)" + Environment.NewLine, notifications);

            notifications.Clear();
            // The same filter again: the first search has now filled the cache, so each document
            // is expected to be read from it and none from SDS.
            results = Search(new Dictionary<string, string> { { "DocumentType", "CAL" } }, notifications);
            Assert.Equal(ids, results.Select(result => result.ServiceDocument));
            Assert.Contains("Getting DOC-1001 from Cache:(1 of 6)" + Environment.NewLine, notifications);
            Assert.DoesNotContain(notifications, notification => notification.Contains("from SDS"));
        }

        [Fact]
        public void SearchHonoursEachFilter()
        {
            // Each call below runs a fresh search through the shared container, with DocumentType
            // always set and one or more extra filters.
            Assert.Equal(new[] { "DOC-1001", "DOC-1007" },
                SearchIds(new Dictionary<string, string> { { "DocumentType", "CAL" }, { "CustomerName", "alpha" } }));
            Assert.Equal(new[] { "DOC-1002" }, SearchIds(new Dictionary<string, string>
                { { "DocumentType", "CAL" }, { "DeviceManufacturer", "METT" }, { "DeviceModel", "xpr" } }));
            Assert.Equal(new[] { "DOC-1001", "DOC-1002", "DOC-1007" },
                SearchIds(new Dictionary<string, string> { { "DocumentType", "CAL" }, { "DeviceSerialNo", "100" } }));
            Assert.Equal(new[] { "DOC-1008" }, SearchIds(new Dictionary<string, string>
            {
                { "DocumentType", "SRV" }, { "CustomerId", "C200" }, { "TechnicianId", "T02" },
                { "ServiceProviderId", "SP1" }, { "Language", "DEU" }
            }));
            Assert.Equal(new[] { "DOC-1003" },
                SearchIds(new Dictionary<string, string> { { "DocumentType", "SRV" }, { "Language", "ENU" } }));
            Assert.Equal(new[] { "DOC-1002", "DOC-1004", "DOC-1007" }, SearchIds(new Dictionary<string, string>
                { { "DocumentType", "CAL" }, { "CreatedFrom", "2024-02-15" }, { "CreatedTo", "2024-04-22" } }));
            // Canceled true and Canceled false split the four CAL documents that come back,
            // DOC-1004 against the other three; the two that fail to download are in neither list.
            Assert.Equal(new[] { "DOC-1004" },
                SearchIds(new Dictionary<string, string> { { "DocumentType", "CAL" }, { "Canceled", "true" } }));
            Assert.Equal(new[] { "DOC-1001", "DOC-1002", "DOC-1007" },
                SearchIds(new Dictionary<string, string> { { "DocumentType", "CAL" }, { "Canceled", "false" } }));
        }

        [Fact]
        public void SearchReportsMissingFilesAndGoesOn()
        {
            var notifications = new List<string>();
            // DeviceModel XS205 matches DOC-1001, DOC-1005 and DOC-1006, and only the first
            // downloads successfully.
            var results = Search(new Dictionary<string, string> { { "DocumentType", "CAL" }, { "DeviceModel", "XS205" } }, notifications);

            // DOC-1005 has no txml file; DOC-1006 lists one that the store doesn't hold.
            Assert.Equal("DOC-1001", Assert.Single(results).ServiceDocument);
            // Each failed document adds its own notification, and the search carries on to the
            // next document instead of stopping.
            Assert.Contains("FILE NOT FOUND FOR DOCUMENT" + Environment.NewLine, notifications);
            Assert.Contains("Download Document File Error" + Environment.NewLine, notifications);
        }

        [Fact]
        public void FailedQueryEndsTheSearchEmpty()
        {
            var notificationSink = Bootstrap.Resolve<IProgressNotifications>();
            // This runner is built by hand around a store name that the output folder does not
            // hold, so its document query fails; the error handler factory and settings still come
            // from the container.
            var runner = new SDSRequestRunner(new SdsClient("NoSuchStore"),
                Bootstrap.Resolve<ISDSErrorHandlerFactory>(), Bootstrap.Resolve<IDartSettings>());
            var dataProcess = new DataProcess(runner, Transformer, notificationSink);
            var notifications = new List<string>();
            Action<string> collect = notifications.Add;
            notificationSink.notificationRecived += collect;
            try
            {
                // A failed query produces an empty result, not an exception.
                Assert.Empty(dataProcess.SearchSDSV2(new DocumentFilterModel { DocumentType = "CAL" }));
            }
            finally
            {
                notificationSink.notificationRecived -= collect;
            }

            // Trim removes the trailing newline so the two messages can be compared as plain text,
            // in the order they were raised.
            Assert.Equal(new[] { "Search Documents Error", "Downloading Documents Failed" },
                notifications.Select(notification => notification.Trim()));

            // Six CAL documents in pages of two: a store that reports 7 and answers a fourth page empty, or whose total
            // drops to 3 after the second page, fails the query too.
            foreach (var store in new[] { new MisreportingStore(7, 7, 7, 7), new MisreportingStore(6, 3) })
                Assert.False(new SDSRequestRunner(store, Bootstrap.Resolve<ISDSErrorHandlerFactory>(), Bootstrap.Resolve<IDartSettings>())
                    .RunDocumentsRequest(new DocumentFilterModel { DocumentType = "CAL" }, out _));
        }

        /// <summary>
        /// The sample store, but reporting the given totals one query after another, and failing once they run out.
        /// </summary>
        private class MisreportingStore : ISdsClient
        {
            /// <summary>
            /// Documents and file contents come from the real sample store; only the reported total
            /// is replaced.
            /// </summary>
            private readonly ISdsClient _store = new SdsClient("SampleStore");
            /// <summary>
            /// One total is used per query, in order.
            /// </summary>
            private readonly Queue<uint> _totals;

            public MisreportingStore(params uint[] totals)
            {
                _totals = new Queue<uint>(totals);
            }

            public Task<DocumentsQueryResponse> QueryDocuments(QueryRequest query)
            {
                // Queue.Dequeue throws InvalidOperationException once the totals are used up, so
                // an extra query fails at this point, before any task is created.
                var total = _totals.Dequeue();
                // Blocks on the inner store's task, then pairs its documents with the queued
                // total.
                return Task.FromResult(new DocumentsQueryResponse(total, _store.QueryDocuments(query).Result.Documents));
            }

            /// <summary>
            /// File downloads are passed through unchanged, so only the query totals are
            /// misreported.
            /// </summary>
            public Task<DocumentFileContent> GetDocumentFileContent(string documentId, string role) =>
                _store.GetDocumentFileContent(documentId, role);
        }

        [Fact]
        public void CacheCleanUpDeletesFilesNotAccessedWithinTheDays()
        {
            // This is the same shared cache folder the search tests use; the two files created
            // here use ids that no search returns.
            var directory = Transformer.GetCacheDirectory();
            Directory.CreateDirectory(directory);
            var old = Path.Combine(directory, "DOC-OLD");
            var recent = Path.Combine(directory, "DOC-RECENT");
            File.WriteAllText(old, "<rows />");
            File.WriteAllText(recent, "<rows />");
            // The two access times fall one day either side of the 30-day limit passed below: 31
            // days ago is outside it and 29 days ago is inside.
            File.SetLastAccessTime(old, DateTime.Now.AddDays(-31));
            File.SetLastAccessTime(recent, DateTime.Now.AddDays(-29));

            // Takes the day count as an argument, and here it matches the configured
            // CacheTransformsCleanUpDays of 30.
            ServiceLocator.Current.GetInstance<ICache>().CleanCacheFiles(30);

            Assert.False(File.Exists(old));
            Assert.True(File.Exists(recent));
        }
    }
}
