/*
 * Builds a certificate ID by validating a CertificateIdRequest and joining its parts with hyphens.
 * The parts, in order, are the trimmed technician ID, the counter padded to at least three digits,
 * the creation date as MMddyy, the certificate type code and, when present, a postfix. Validation
 * runs first in a static helper, which also returns the trimmed technician ID, so the builder
 * appends the cleaned value. The class holds no state and is reached through Instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.RegularExpressions;

namespace PRIRONOR.Certificates
{
    /// <summary>
    /// Default implementation of <see cref="ICertificateIdBuilder" />.
    /// </summary>
    public class CertificateIdBuilder : ICertificateIdBuilder
    {
        /// <summary>
        /// Seperator char between parts.
        /// </summary>
        public const string PartsSeparator = "-";

        /// <summary>
        /// Accepts one or more word characters and nothing else, so spaces, hyphens and other
        /// punctuation are rejected. As a result the technician ID can never contain the separator.
        /// </summary>
        private static readonly Regex TechnicianIdCheckRegex = new Regex(@"^[\w]+$");

        /// <summary>
        /// Default instance
        /// </summary>
        public static readonly ICertificateIdBuilder Instance = new CertificateIdBuilder();

        /// <summary>
        /// With no access modifier this constructor is private, so code outside the class can only
        /// use Instance.
        /// </summary>
        CertificateIdBuilder()
        {
            
        }

        /// <summary>
        /// Builds certificate ID for a given request.
        /// </summary>
        /// <param name="request">destination details.</param>
        /// <returns>Certificate ID</returns>
        public string BuildCertificateId(CertificateIdRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // validate request
            string technicianId = ValidateRequestAndGetTechnicianId(request);

            StringBuilder sb = new StringBuilder();

            sb.Append(technicianId).Append(PartsSeparator);
            // The 000 format pads but never truncates: counter 7 gives 007, and 1234 stays 1234.
            // Negative counters were already rejected by the helper.
            sb.Append($"{request.CounterValue:000}").Append(PartsSeparator);
            // Month, day and two-digit year, each written as two digits with no separators; the
            // time of day is dropped.
            sb.Append($"{request.CreatedDate:MMddyy}").Append(PartsSeparator);
            sb.Append(request.CertificateType.Code);

            // A null or empty postfix also leaves out the trailing separator. For example,
            // technician AB1, counter 7, type code X and postfix P give AB1-007-MMddyy-X-P, where
            // MMddyy is the formatted date.
            if (!string.IsNullOrEmpty(request.Postfix))
            {
                sb.Append(PartsSeparator).Append(request.Postfix);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Checks run in this order: technician ID, certificate type, counter. The first failure
        /// throws an ArgumentException carrying a message from ErrorMessages. A whitespace-only ID
        /// passes the empty check but trims to empty, so the regex reports it as invalid rather
        /// than missing.
        /// </summary>
        static string ValidateRequestAndGetTechnicianId(CertificateIdRequest request)
        {
            // validate technician id - only alphanumeric characters
            if (string.IsNullOrEmpty(request.TechnicianId))
            {
                throw new ArgumentException(ErrorMessages.TechnicianIdMissing);
            }

            // Trimming before the match allows surrounding whitespace, and the trimmed form is
            // what ends up in the ID.
            string technicianId = request.TechnicianId.Trim();

            if (!TechnicianIdCheckRegex.IsMatch(technicianId))
            {
                throw new ArgumentException(ErrorMessages.InvalidTechnicianId);
            }

            // validate certificate type
            if (request.CertificateType == null)
            {
                throw new ArgumentException(ErrorMessages.CertificateTypeNotFound);
            }

            // validate counter range
            if (request.CounterValue < 0)
            {
                throw new ArgumentException(ErrorMessages.CertificateIdCounterNegative);
            }

            return technicianId;
        }
    }
}
