using System;

namespace PRIRONOR.Certificates
{
    /// <summary>
    /// Certificate ID request
    /// </summary>
    public class CertificateIdRequest
    {
        /// <summary>
        /// Technician's ID
        /// </summary>
        public string TechnicianId { get; set; }

        /// <summary>
        /// Counter for the day for the provided technician.
        /// </summary>
        public int CounterValue { get; set; }

        /// <summary>
        /// Date/it when certificate is created.
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Certificate type.
        /// </summary>
        public ICertificateType CertificateType { get; set; }

        /// <summary>
        /// Optional postfix.
        /// </summary>
        public string Postfix { get; set; }
    }
}
