/*
 * Holds a customer's postal address. The string setters turn null into an empty string, and street
 * lines are capped at five.
 */
using System.Collections.Immutable;

namespace PRIRONOR.Certificates.Metadata
{
    public class CustomerAddress
    {
        private ImmutableArray<string> _streetAddress = ImmutableArray<string>.Empty;
        public ImmutableArray<string> StreetAddress
        {
            get => _streetAddress;
            set
            {
                // Up to five street lines are accepted; a sixth throws
                // ArgumentOutOfRangeException. A default array bypasses the cap and is stored, so
                // readers may need to check IsDefault.
                if (!value.IsDefault && value.Length > 5)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(value),
                        ErrorMessages.MetadataToManyAddresses);
                }
                _streetAddress = value;
            }
        }

        /// <summary>
        /// City, PostalCode, StateProvince and Country all store an empty string for null, so
        /// readers need no null check.
        /// </summary>
        private string _city = string.Empty;
        public string City
        {
            get => _city;
            set => _city = value ?? string.Empty;
        }

        private string _postalCode = string.Empty;
        public string PostalCode
        {
            get => _postalCode;
            set => _postalCode = value ?? string.Empty;
        }
        
        private string _stateProvince = string.Empty;
        public string StateProvince
        {
            get => _stateProvince;
            set => _stateProvince = value ?? string.Empty;
        }

        private string _country = string.Empty;
        public string Country
        {
            get => _country;
            set => _country = value ?? string.Empty;
        }
    }
}
