using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates
{
    /// <summary>
    /// Represents a certificate type.
    /// </summary>
    public interface ICertificateType
    {
        /// <summary>
        /// Unique certificate type code (applications should make it uppercase).
        /// </summary>
        string Code { get; }

        /// <summary>
        /// Code of the parent type for a sample, otherwise this type's own code.
        /// </summary>
        string BaseCertificateCode { get; }

        /// <summary>
        /// Accreditation type; can be null.
        /// </summary>
        AccAccreditationType AccAccreditationType { get; }

        /// <summary>
        /// Marks this type as the sample of <paramref name="parentType" />.
        /// </summary>
        /// <param name="parentType">Parent certificate type.</param>
        void SetAsSampleFor(ICertificateType parentType);

        /// <summary>
        /// Whether this type is a sample of another type.
        /// </summary>
        bool IsSample { get; }

        /// <summary>
        /// Marks this type as the worksheet of <paramref name="parentType" />.
        /// </summary>
        /// <param name="parentType">Parent certificate type.</param>
        void SetAsWorksheetFor(ICertificateType parentType);

        /// <summary>
        /// Whether this type is a worksheet of another type.
        /// </summary>
        bool IsWorksheet { get; }

        /// <summary>
        /// The kind of annex this type is, <see cref="Certificates.AnnexType.None" /> for a type that is no annex.
        /// </summary>
        AnnexType AnnexType { get; }

        /// <summary>
        /// Types this annex belongs to.
        /// </summary>
        ReadOnlyCollection<ICertificateType> AnnexFor { get; }

        /// <summary>
        /// Sample of this type, or null.
        /// </summary>
        ICertificateType Sample { get; }

        /// <summary>
        /// Worksheet of this type, or null.
        /// </summary>
        ICertificateType Worksheet { get; }

        /// <summary>
        /// Adds an annex of the given type.
        /// </summary>
        /// <param name="type">Annex type.</param>
        /// <param name="annex">Annex certificate type.</param>
        void AddAnnex(AnnexType type, ICertificateType annex);

        /// <summary>
        /// Returns the annex of the given type, or null.
        /// </summary>
        ICertificateType TryGetAnnex(AnnexType annexType);

        /// <summary>
        /// Returns the annex of the given type.
        /// </summary>
        /// <exception cref="Exceptions.AnnexTypeNotFoundException"></exception>
        ICertificateType GetAnnex(AnnexType annexType);

        /// <summary>
        /// All annexes of this type.
        /// </summary>
        IEnumerable<ICertificateType> GetAvailableAnnexes();

        /// <summary>
        /// Location of the certificate when saving in the exact repository.
        /// </summary>
        RepositoryPaths RepositoryLocation { get; }
    }
}
