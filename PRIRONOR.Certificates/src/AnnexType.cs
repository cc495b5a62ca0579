namespace PRIRONOR.Certificates
{
    /// <summary>
    /// The kind of annex a certificate type is.
    /// </summary>
    public enum AnnexType
    {
        /// <summary>
        /// The type is no annex.
        /// </summary>
        None,
        Uncertainty
    }
}
