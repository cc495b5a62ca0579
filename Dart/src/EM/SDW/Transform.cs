/*
 * Applies an XSLT stylesheet, chosen by document type, to service documents and keeps the
 * resulting XML in a file cache. GetTransformFilePath(documentType) must run first: it loads the
 * stylesheet into the compiled transform that TransformXml and GetFromStream use, and the search
 * window calls it before searching. Callers try TryGetFromCache, which returns null on a miss, and
 * otherwise call GetFromStream. GetFromStream transforms the stream and, when the CacheTransforms
 * setting is on, writes the result to the cache. Each result is a TransformedData that pairs the
 * service document name with its XML.
 */
using Dart;
using Dart.EM.Logging.UI;
using Dart.Models;
using Dart.Properties;
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace EM.SDW
{
    public class Transform : ITransform
    {
        /// <summary>
        /// Holds the stylesheet loaded last on this instance; each GetTransformFilePath call
        /// replaces it.
        /// </summary>
        private XslCompiledTransform _txfrm;
        private string _transformFile;
        private readonly string _cacheDirectory;
        private readonly IDartSettings _settings;
        private readonly IProgressNotifications _progressNotifications;
        public Transform(IDartSettings settings, IProgressNotifications notifications)
        {
            _txfrm = new XslCompiledTransform();
            // Uses the same root folder as CreateExcel, with a cache subfolder.
            _cacheDirectory = EM.DART.CreateExcel._outputDirectory + "\\cache";
            _settings = settings;
            _progressNotifications = notifications;
        }

        public string GetCacheDirectory()
        {
            return _cacheDirectory;
        }
        public string GetTransformFilePath(string documentType)
        {
            // The path is relative to the working directory, so document type X resolves to
            // xsl\GUI\X-UI.xsl. Load throws if that file is missing or is not valid XSLT.
            _transformFile = @"xsl\GUI\" + documentType + "-UI.xsl";
            _txfrm.Load(_transformFile);
            return _transformFile;
        }

        /// <summary>
        /// Returns the last path that was set, or null before any stylesheet has been loaded.
        /// </summary>
        public string GetTransformFilePath()
        {
            return _transformFile;
        }

        public XmlDocument TransformXml(Stream document)
        {
            // XmlReader.Create with default settings leaves the input stream open, so the caller
            // still owns it and must close it.
            using (var doc = XmlReader.Create(document))
            {
                StringWriter results = new StringWriter();
                // The output is written to a string and parsed again, so callers get an
                // XmlDocument they can navigate.
                _txfrm.Transform(doc, XmlWriter.Create(results));
                var returnValue = new XmlDocument();
                returnValue.LoadXml(results.ToString());
                return returnValue;
            }
        }

        /// <summary>
        /// Saves the transform that we have made at the next save location.
        /// </summary>
        /// <param name="transformData">The transform data.</param>
        public void SaveTransform(TransformedData transformData)
        {
            // The cache file is named only by the service document name, so a later save under the
            // same name overwrites the earlier file.
            string saveLocation = _cacheDirectory + "\\" + transformData.ServiceDocument;

            using (XmlWriter xw = XmlWriter.Create(saveLocation))
            {
                transformData.xmlDocument.WriteTo(xw);
            }
        }

        /// <summary>
        /// Checks the cache to see if its already been transformed, then returns the previously transformed document
        /// Returns NULL if not in the cache so we can go get it
        /// </summary>
        /// <param name="servicedocument">The servicedocument.</param>
        /// <param name="docNumber">The document number</param>
        /// <param name="total">The total number of docs.</param>
        /// <returns></returns>
        public TransformedData TryGetFromCache(string servicedocument, uint docNumber, uint total)
        {
            // New object we want to return
            XmlDocument xDoc = new XmlDocument();
            TransformedData returnValue = new TransformedData()
            {
                ServiceDocument = servicedocument
            };

            // The lookup uses the same name-only key as SaveTransform; the loaded stylesheet is
            // not part of that key.
            string doclocation = _cacheDirectory + "\\" + servicedocument;

            if (System.IO.File.Exists(doclocation))
            {
                // docNumber and total are passed through as the progress pair, for example (3, 10)
                // for the third of ten documents.
                _progressNotifications.Notify(string.Format(Resources.GettingFromCacheNotification, returnValue.ServiceDocument), (docNumber, total));
                Console.WriteLine(string.Format(Resources.GettingFromCacheConsole, DateTime.UtcNow, returnValue.ServiceDocument));
                // something was in the cache, so lets grab it and return
                string document = System.IO.File.ReadAllText(doclocation);
                xDoc.LoadXml(document);
                returnValue.xmlDocument = xDoc;
                Console.WriteLine(string.Format(Resources.FinishedGettingFromCacheConsole, DateTime.UtcNow, returnValue.ServiceDocument));
                return returnValue;
            }
            else
            {
                return null;
            }
        }

        public TransformedData GetFromStream(string servicedocument, Stream fileStream, uint docNumber, uint total)
        {
            TransformedData returnValue = new TransformedData()
            {
                ServiceDocument = servicedocument
            };
            Console.WriteLine(string.Format(Resources.GettingFromSDSConsole, DateTime.UtcNow, servicedocument));
            _progressNotifications.Notify(string.Format(Resources.GettingFromSDSNotification, servicedocument), (docNumber, total));
            returnValue.xmlDocument = TransformXml(fileStream);
            // The transform runs on every call; caching only stores the result so a later
            // TryGetFromCache call can find it.
            if (_settings.CacheTransforms)
            {
                SaveTransform(returnValue);
                Console.WriteLine(string.Format(Resources.SavingFileToCache, DateTime.UtcNow, servicedocument));
            }
            Console.WriteLine(string.Format(Resources.FinishedGettingFromSDSConsole, DateTime.UtcNow, servicedocument));
            return returnValue;
        }

        public bool GetCacheValue()
        {
            return _settings.CacheTransforms;
        }
    }

    public class TransformedData
    {
        public string ServiceDocument { get; set; }
        public XmlDocument xmlDocument { get; set; }
    }
}
