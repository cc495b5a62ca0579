/*
 * Holds the company name and address fields of an external service provider, storing null strings
 * as empty.
 */
using System.Collections.Immutable;

namespace PRIRONOR.Certificates.Metadata
{
    public class DocumentExternalServiceProvider
    {
        private string _companyName = string.Empty;
        public string CompanyName
        {
            get => _companyName;
            set => _companyName = value ?? string.Empty;
        }

        private ImmutableArray<string> _addresses = ImmutableArray<string>.Empty;
        public ImmutableArray<string> Addresses
        {
            get => _addresses;
            set
            {
                // The cap here is four address lines, one fewer than in the other metadata
                // classes: five lines throw ArgumentOutOfRangeException. This setter has no
                // IsDefault check before Length.
                if (value.Length > 4)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(value),
                        ErrorMessages.MetadataToManyAddresses);
                }
                _addresses = value;
            }
        }

        private string _city = string.Empty;
        public string City
        {
            get => _city;
            set => _city = value ?? string.Empty;
        }

        private string _state = string.Empty;
        public string State
        {
            get => _state;
            set => _state = value ?? string.Empty;
        }

        private string _postalCode = string.Empty;
        public string PostalCode
        {
            get => _postalCode;
            set => _postalCode = value ?? string.Empty;
        }
    }
}
