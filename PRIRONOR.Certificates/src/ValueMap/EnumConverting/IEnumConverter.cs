namespace PRIRONOR.ValueMap.EnumConverting
{
    /// <summary>
    /// Converts an enum to and from its string representation.
    /// </summary>
    public interface IEnumConverter<T> where T : struct
    {
        /// <summary>
        /// Converts a member name (ignores case) to the enum value.
        /// </summary>
        /// <exception cref="System.ArgumentException">The string names no member.</exception>
        T ConvertToEnum(string value);

        /// <summary>
        /// Converts the enum value to its name.
        /// </summary>
        /// <exception cref="System.ArgumentException">The value is no member.</exception>
        string ConvertToString(T value);
    }
}
