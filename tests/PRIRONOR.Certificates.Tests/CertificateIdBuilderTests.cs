/*
 * Checks that CertificateIdBuilder.Instance joins the technician id, counter, created date and
 * certificate type code, plus an optional postfix, into a hyphen-separated id. It also checks that
 * the builder rejects a null request, an empty or malformed technician id, a missing type and a
 * negative counter with ArgumentException, each with its own message. Every request starts from
 * the Request helper with one field changed.
 */
using System;
using Xunit;

namespace PRIRONOR.Certificates.Tests
{
    public class CertificateIdBuilderTests
    {
        /// <summary>
        /// The default technician id " AB1 " has spaces on both sides, and the expected ids show
        /// those spaces trimmed away.
        /// </summary>
        private static CertificateIdRequest Request(string technicianId = " AB1 ", int counter = 7, string postfix = null) =>
            new CertificateIdRequest
            {
                TechnicianId = technicianId,
                CounterValue = counter,
                CreatedDate = new DateTime(2024, 3, 5),
                CertificateType = CertificateTypes.Provider.GetByType("CAL"),
                Postfix = postfix
            };

        [Fact]
        public void BuildsIdFromTechnicianCounterDateAndType()
        {
            // The counter 7 is padded to 007, and the date 5 March 2024 becomes 030524, that is
            // month, day and two-digit year.
            Assert.Equal("AB1-007-030524-CAL", CertificateIdBuilder.Instance.BuildCertificateId(Request()));
            // 1234 is longer than three digits and is kept whole; the postfix R2 is added after
            // the type code with its own hyphen.
            Assert.Equal("AB1-1234-030524-CAL-R2", CertificateIdBuilder.Instance.BuildCertificateId(Request(counter: 1234, postfix: "R2")));
        }

        [Fact]
        public void RefusesInvalidRequests()
        {
            var builder = CertificateIdBuilder.Instance;
            Assert.Throws<ArgumentNullException>(() => builder.BuildCertificateId(null));

            var e = Assert.Throws<ArgumentException>(() => builder.BuildCertificateId(Request(technicianId: "")));
            Assert.Equal("You must supply a technician ID to create a certificate.", e.Message);
            // A space inside the id makes it invalid, even though spaces at the ends are trimmed.
            e = Assert.Throws<ArgumentException>(() => builder.BuildCertificateId(Request(technicianId: "A B")));
            Assert.StartsWith("The technician ID provided is invalid.", e.Message);
            // An id of spaces only is also rejected; here only the exception type is checked, not
            // which message it carries.
            Assert.Throws<ArgumentException>(() => builder.BuildCertificateId(Request(technicianId: "   ")));

            var noType = Request();
            noType.CertificateType = null;
            e = Assert.Throws<ArgumentException>(() => builder.BuildCertificateId(noType));
            // A null type gives the same message that CertificateTypeNotFoundException carries in
            // the catalogue tests.
            Assert.Equal("The requested certificate type cannot be found in the repository.", e.Message);

            e = Assert.Throws<ArgumentException>(() => builder.BuildCertificateId(Request(counter: -1)));
            Assert.Equal("Certificate ID counter value cannot be negative.", e.Message);
        }
    }
}
