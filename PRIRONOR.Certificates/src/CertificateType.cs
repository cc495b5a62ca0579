using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using PRIRONOR.Certificates.Exceptions;

namespace PRIRONOR.Certificates
{
    /// <summary>
    /// Represents a certificate type.
    /// </summary>
    [DebuggerDisplay("{Code}")]
    public class CertificateType : ICertificateType
    {
        /// <summary>
        /// Display names are looked up first in the requested language, then in ENU.
        /// </summary>
        readonly IDictionary<CertificateLanguage, string> _displayNames;

        /// <summary>
        /// Reverse links filled in by AddAnnex on the annex side, so each annex knows which types
        /// it belongs to.
        /// </summary>
        readonly List<ICertificateType> _annexFor = new List<ICertificateType>();
        /// <summary>
        /// Read-only wrapper, created on first access, over the live list, so later additions show
        /// through it.
        /// </summary>
        ReadOnlyCollection<ICertificateType> _annexForRo;

        readonly Dictionary<AnnexType, ICertificateType> _annexes = new Dictionary<AnnexType, ICertificateType>();

        /// <summary>
        /// Creates new instance.
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="enabled">Whether this certificate is enabled.</param>
        /// <param name="code">Certificate type code.</param>
        /// <param name="title">Title.</param>
        /// <param name="family">Certificate family of this type.</param>
        /// <param name="annexType">Annex type.</param>
        /// <param name="repositoryLocation">Location of the certificate when saving in the exact repository.</param>
        /// <param name="displayNames">Display names per <see cref="CertificateLanguage" />.</param>
        /// <param name="tags">Tags.</param>
        /// <param name="accAccreditationType">Can be null.</param>
        /// <param name="serviceTool">Can be null.</param>
        public CertificateType(
            string id, 
            bool enabled, 
            string code, 
            string title, 
            CertificateFamily family, 
            AnnexType annexType, 
            RepositoryPaths repositoryLocation, 
            IDictionary<CertificateLanguage, string> displayNames, 
            CertificateTags tags,
            AccAccreditationType accAccreditationType,
            ServiceTool? serviceTool)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                throw new ArgumentNullException(nameof(code));
            }

            if (string.IsNullOrWhiteSpace(title))
            {
                throw new ArgumentNullException(nameof(title));
            }

            // Code and title must not be blank; id, family, tags and the accreditation type are
            // stored without checks.
            Code = code;
            Title = title;
            Family = family;
            Id = id;
            Enabled = enabled;
            AnnexType = annexType;
            _displayNames = displayNames ?? throw new ArgumentNullException(nameof(displayNames));
            RepositoryLocation = repositoryLocation ?? throw new ArgumentNullException(nameof(repositoryLocation));
            Tags = tags;
            AccAccreditationType = accAccreditationType;
            ServiceTool = serviceTool;
        }

        /// <summary>
        /// Id of this type.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Unique certificate type code (applications should make it uppercase).
        /// </summary>
        public string Code { get; }

        /// <inheritdoc />
        public string BaseCertificateCode => SampleFor?.Code ?? Code;

        /// <summary>
        /// Has a private setter because SetAsSampleFor overwrites it with the parent's value.
        /// </summary>
        public AccAccreditationType AccAccreditationType { get; private set; }

        /// <summary>
        /// Certificate title (in English).
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// Whether this certificate is enabled.
        /// </summary>
        public bool Enabled { get; }

        /// <summary>
        /// List of certificate tags.
        /// </summary>
        public CertificateTags Tags { get; }

        /// <summary>
        /// The type of the product described by this certificate.
        /// </summary>
        public ServiceTool? ServiceTool { get; }

        /// <summary>
        /// Returns display name using the passed <see cref="CertificateLanguage" />.
        /// </summary>
        /// <param name="language">Language.</param>
        /// <returns>Display name.</returns>
        /// <exception cref="Exceptions.MissingDisplayNameException"></exception>
        public string GetDisplayName(CertificateLanguage language)
        {
            // If neither the requested language nor ENU has an entry, the method throws instead of
            // returning null.
            if (_displayNames.TryGetValue(language, out var result) || _displayNames.TryGetValue(CertificateLanguage.ENU, out result))
            {
                return result;
            }

            throw new MissingDisplayNameException(language, Code);
        }

        /// <summary>
        /// Certificate family of this type.
        /// </summary>
        public CertificateFamily Family { get; }

        /// <summary>
        /// Parent certificate for a sample certificate.
        /// </summary>
        public ICertificateType SampleFor { get; private set; }

        /// <inheritdoc />
        public void SetAsSampleFor(ICertificateType parentType)
        {
            // The link runs both ways: the sample points to its parent here and the parent's
            // Sample is set below. Only concrete CertificateType parents get the back-link.
            SampleFor = parentType ?? throw new ArgumentNullException(nameof(parentType));

            // Set Sample to the parent because we need to properly set the parent as the parent can have many or one sample
            // and the set must happen only by the parent (to prevent inconsistency).
            if (parentType is CertificateType parentCertificateType)
            {
                // A parent holds one Sample, so a later sample for the same parent replaces the
                // earlier back-link, while the earlier sample still points to the parent.
                parentCertificateType.Sample = this;
            }

            // only certs with the same AccAccreditationType can be sample certs
            AccAccreditationType = parentType.AccAccreditationType;
        }

        /// <inheritdoc />
        public bool IsSample => SampleFor != null;

        /// <summary>
        /// Parent certificate for a worksheet.
        /// </summary>
        public ICertificateType WorksheetFor { get; private set; }

        /// <inheritdoc />
        public void SetAsWorksheetFor(ICertificateType parentType)
        {
            // Same two-way linking as for samples, but here the parent's Worksheet is set and the
            // accreditation type is not copied.
            WorksheetFor = parentType ?? throw new ArgumentNullException(nameof(parentType));
            
            // Set Worksheet to the parent because we need to properly set the parent as the parent can have many or one sample
            // and the set must happen only by the parent (to prevent inconsistency).
            if (parentType is CertificateType parentCertificateType)
            {
                parentCertificateType.Worksheet = this;
            }
        }

        /// <inheritdoc />
        public bool IsWorksheet => WorksheetFor != null;

        /// <inheritdoc />
        public AnnexType AnnexType { get; }

        /// <inheritdoc />
        public ReadOnlyCollection<ICertificateType> AnnexFor => _annexForRo ?? (_annexForRo = new ReadOnlyCollection<ICertificateType>(_annexFor));

        /// <inheritdoc />
        public ICertificateType Sample { get; private set; }

        /// <inheritdoc />
        public ICertificateType Worksheet { get; private set; }

        /// <inheritdoc />
        public void AddAnnex(AnnexType type, ICertificateType annex)
        {
            if (annex == null)
            {
                throw new ArgumentException(ErrorMessages.ArgAnnexNull, nameof(annex));
            }

            // Dictionary.Add throws if an annex of this type is already registered, so each
            // AnnexType can be set only once per certificate.
            _annexes.Add(type, annex);

            // The Contains check keeps the reverse list free of duplicates when one annex serves
            // several types.
            if (annex is CertificateType annexCertificateType && !annexCertificateType._annexFor.Contains(this))
            {
                annexCertificateType._annexFor.Add(this);
            }
        }

        /// <inheritdoc />
        public ICertificateType TryGetAnnex(AnnexType annexType)
        {
            if (_annexes.TryGetValue(annexType, out var result))
            {
                return result;
            }

            return null;
        }

        /// <inheritdoc />
        public ICertificateType GetAnnex(AnnexType annexType)
        {
            var res = TryGetAnnex(annexType);

            if (res == null)
            {
                throw new AnnexTypeNotFoundException(Code, annexType);
            }

            return res;
        }

        /// <inheritdoc />
        public IEnumerable<ICertificateType> GetAvailableAnnexes()
        {
            return _annexes.Values;
        }

        /// <inheritdoc />
        public RepositoryPaths RepositoryLocation { get; }
    }
}
