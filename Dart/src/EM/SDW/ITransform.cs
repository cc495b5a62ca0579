/*
 * Contract for turning a document's XML stream into TransformedData, with transform-file lookup,
 * saving, and a cache. DataProcess treats a null from TryGetFromCache as a cache miss, and Cache
 * deletes old files from the directory returned by GetCacheDirectory.
 */
using System.IO;
using System.Xml;

namespace EM.SDW
{
    public interface ITransform
    {
        string GetTransformFilePath(string documentType);

        string GetTransformFilePath();

        XmlDocument TransformXml(Stream document);

        TransformedData GetFromStream(string servicedocument, Stream fileStream, uint docNumber, uint total);

        void SaveTransform(TransformedData transformData);

        TransformedData TryGetFromCache(string servicedocument, uint docNumber, uint total);

        bool GetCacheValue();

        string GetCacheDirectory();
    }
}
