namespace PRIRONOR.ValueMap.EnumConverting
{
    /// <summary>
    /// Case of the strings an enum converter gives.
    /// </summary>
    public enum StringCase
    {
        Upper
    }
}
