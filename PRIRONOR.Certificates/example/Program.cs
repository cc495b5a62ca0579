using System;
using System.Linq;

namespace PRIRONOR.Certificates.Example
{
    /// <summary>
    /// Lists the certificate-type catalogue, builds a certificate ID and converts a language.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Console.WriteLine("Certificate types:");
            foreach (var type in CertificateTypes.Provider.GetAllCertificateTypes().OfType<CertificateType>().OrderBy(t => t.Code))
            {
                Console.WriteLine($"  {type.Code,-5} {type.Title,-32} enabled={type.Enabled} base={type.BaseCertificateCode} pdf={type.RepositoryLocation.PdfFolder}");
            }

            var id = CertificateIdBuilder.Instance.BuildCertificateId(new CertificateIdRequest
            {
                TechnicianId = "AB1",
                CounterValue = 7,
                CreatedDate = new DateTime(2024, 3, 5),
                CertificateType = CertificateTypes.Provider.GetByType("cal")
            });
            Console.WriteLine($"Certificate ID: {id}");

            var language = CertificateLanguageConverter.Instance.ConvertToEnum("deu");
            Console.WriteLine($"Language {CertificateLanguageConverter.Instance.ConvertToString(language)} uses culture {language.ToCultureInfo().Name}");
        }
    }
}
