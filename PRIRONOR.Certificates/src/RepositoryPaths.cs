/*
 * Holds the three repository folders for a certificate's PDF, transformed XML and original XML
 * files.
 */
using System;

namespace PRIRONOR.Certificates
{
    public class RepositoryPaths
    {
        public RepositoryPaths(
            string pdfFolder,
            string transformedXmlFolder,
            string originalXmlFolder)
        {
            PdfFolder = pdfFolder;
            TransformedXmlFolder = transformedXmlFolder;
            OriginalXmlFolder = originalXmlFolder;
        }

        public string PdfFolder { get; }

        public string TransformedXmlFolder { get; }

        public string OriginalXmlFolder { get; }

        /// <summary>
        /// A null or empty title throws. Otherwise the PDF and original XML both go to /Service
        /// Documents/Reports/&lt;title&gt;, and the transformed XML goes to its data subfolder.
        /// </summary>
        public static RepositoryPaths DefaultFor(string certificateTitle)
        {
            if (string.IsNullOrEmpty(certificateTitle))
            {
                throw new ArgumentNullException(nameof(certificateTitle));
            }

            return new RepositoryPaths(
                $"/Service Documents/Reports/{certificateTitle}", 
                $"/Service Documents/Reports/{certificateTitle}/data", 
                $"/Service Documents/Reports/{certificateTitle}");
        }
    }
}
