/*
 * Looks up certificate types by code in a dictionary that an ICertificateBuilder loads on first
 * use, not when the provider is constructed. Every lookup goes through the same Lazy dictionary,
 * so LoadCertificateTypes runs at most once per provider, even across threads. Codes are
 * upper-cased with the invariant culture before lookup, so the loaded dictionary must hold
 * upper-case keys for them to be found. Default is a process-wide provider that reads definitions
 * from resources through the XML builder.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Exceptions;
using PRIRONOR.Certificates.Building;
using PRIRONOR.Certificates.Building.Xml.Builder;
using PRIRONOR.Certificates.Building.Xml.Reader;

namespace PRIRONOR.Certificates
{
    /// <summary>
    /// Default certificate provider.
    /// </summary>
    public class CertificateTypeProvider : ICertificateTypeProvider
    {
        readonly Lazy<IDictionary<string, ICertificateType>> _certificatesLazy;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="certificateBuilder"><see cref="ICertificateBuilder" /></param>
        public CertificateTypeProvider(ICertificateBuilder certificateBuilder)
        {
            if (certificateBuilder == null)
            {
                throw new ArgumentNullException(nameof(certificateBuilder));
            }

            // The method group is only stored here. If loading throws, Lazy caches that exception
            // and rethrows it on every later lookup.
            _certificatesLazy = new Lazy<IDictionary<string, ICertificateType>>(certificateBuilder.LoadCertificateTypes);
        }

        /// <inheritdoc />
        public ICertificateType GetByType(string code)
        {
            var res = TryGetByType(code);

            if (res == null)
            {
                // Turns the null from TryGetByType into an exception that names the code.
                throw new CertificateTypeNotFoundException(code);
            }

            return res;
        }

        /// <inheritdoc />
        public ICertificateType TryGetByType(string code)
        {
            // A null, empty or whitespace code throws instead of returning null. TryGetByType
            // therefore returns null only for a well-formed code that was not loaded.
            if (string.IsNullOrWhiteSpace(code))
            {
                throw new ArgumentNullException(nameof(code));
            }

            // For example, "abc" is looked up as "ABC".
            if (!_certificatesLazy.Value.TryGetValue(code.ToUpperInvariant(), out var certificate))
            {
                return null;
            }

            return certificate;
        }

        /// <inheritdoc />
        public IEnumerable<ICertificateType> GetAllCertificateTypes()
        {
            return _certificatesLazy.Value.Values;
        }

        /// <summary>
        /// Created on the first read of Default. It is a separate instance from
        /// CertificateTypes.Provider, although both are built the same way.
        /// </summary>
        static readonly Lazy<ICertificateTypeProvider> DefaultInstanceLazy = new Lazy<ICertificateTypeProvider>(() =>
        {
            var builder = new XmlCertificateBuilder(new ResourcesCertificateXmlReader());

            return new CertificateTypeProvider(builder);
        });

        /// <summary>
        /// Gets the default instance.
        /// </summary>
        public static ICertificateTypeProvider Default => DefaultInstanceLazy.Value;
    }
}
