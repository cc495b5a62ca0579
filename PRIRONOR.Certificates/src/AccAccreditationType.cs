namespace PRIRONOR.Certificates
{
    /// <summary>
    /// Accreditation of a certificate type; samples take their parent's.
    /// </summary>
    public class AccAccreditationType
    {
        /// <summary>
        /// Creates new instance.
        /// </summary>
        /// <param name="name">Accreditation name.</param>
        public AccAccreditationType(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Accreditation name.
        /// </summary>
        public string Name { get; }
    }
}
