/*
 * Contract for supplying the list of available languages.
 */
using System.Collections.Generic;

namespace DaRT.Models
{
    public interface ILanguageDefReader
    {
        IEnumerable<LanguageDef> GetLanguages();
    }
}
