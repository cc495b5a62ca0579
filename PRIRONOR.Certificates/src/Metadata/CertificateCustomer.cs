/*
 * Holds customer metadata. The string setters store an empty string in place of null, so these
 * properties never return null.
 */
using System;
using System.Collections.Immutable;

namespace PRIRONOR.Certificates.Metadata
{
    public class CertificateCustomer
    {
        private string _id = string.Empty;
        private ImmutableArray<string> _names = ImmutableArray<string>.Empty;
        private string _email = string.Empty;

        public string Id
        {
            get => _id;
            set => _id = value ?? string.Empty;
        }
        
        public ImmutableArray<string> Names
        {
            get => _names;
            set
            {
                // More than five names throws. A default array skips the check, because reading
                // its Length would throw, and is stored as is, so Names can return a default
                // array.
                if (!value.IsDefault && value.Length > 5)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(value),
                        ErrorMessages.MetadataToManyNames);
                }
                _names = value;
            }
        }
        /// <summary>
        /// Created once and read-only, so the address is filled in place, not replaced.
        /// </summary>
        public CustomerAddress Address { get; } = new CustomerAddress();
        public string Email
        {
            get => _email;
            set => _email = value ?? string.Empty;
        }
    }
}
