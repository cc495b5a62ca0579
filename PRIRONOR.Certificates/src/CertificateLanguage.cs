namespace PRIRONOR.Certificates
{
    /// <summary>
    /// Certificate languages, by their three-letter codes.
    /// </summary>
    public enum CertificateLanguage
    {
        ENU,
        CHS,
        CHT,
        CSY,
        DAN,
        DEU,
        DEA,
        DES,
        ESN,
        ESM,
        ESO,
        FRA,
        FRC,
        FRS,
        FRB,
        HRV,
        HUN,
        ITA,
        ITS,
        JPN,
        KOR,
        NLD,
        NLB,
        PLK,
        PTB,
        RUS,
        SKY,
        SLV,
        SVE,
        THA,
        TRK,
        NOR,
        ARA,
        BUL,
        EST,
        GRC,
        IDN,
        FIN,
        LVA,
        LTU,
        ROU,
        VNM
    }
}
