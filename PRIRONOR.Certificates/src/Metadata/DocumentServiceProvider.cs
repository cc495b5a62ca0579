/*
 * Holds the service provider's ID, title and up to five address lines, with null strings stored as
 * empty.
 */
using System.Collections.Immutable;

namespace PRIRONOR.Certificates.Metadata
{
    public class DocumentServiceProvider
    {
        private string _id = string.Empty;
        public string Id
        {
            get => _id;
            set => _id = value ?? string.Empty;
        }

        private string _title = string.Empty;
        public string Title
        {
            get => _title;
            set => _title = value ?? string.Empty;
        }

        private ImmutableArray<string> _addresses = ImmutableArray<string>.Empty;

        public ImmutableArray<string> Addresses
        {
            get => _addresses;
            set
            {
                // Five lines pass and a sixth throws ArgumentOutOfRangeException with the
                // too-many-addresses message.
                if (value.Length > 5)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(value),
                        ErrorMessages.MetadataToManyAddresses);
                }

                _addresses = value;
            }
        }
    }
}
