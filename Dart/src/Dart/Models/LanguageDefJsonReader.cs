/*
 * Reads the language list from the embedded resource "Dart.languages.json" and keeps it for the
 * lifetime of the reader instance. Because the container registers this reader as transient, each
 * resolved reader reads the resource again on its first GetLanguages call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace DaRT.Models
{
    public class LanguageDefJsonReader : ILanguageDefReader
    {
        private readonly Lazy<IEnumerable<LanguageDef>> _languages;

        public LanguageDefJsonReader()
        {
            // Lazy defers the read until the first GetLanguages call and runs it once even when
            // called from several threads. If the read throws, later calls throw the same
            // exception.
            _languages = new Lazy<IEnumerable<LanguageDef>>(ReadLanguages);
        }

        private static IEnumerable<LanguageDef> ReadLanguages()
        {
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Dart.languages.json"))
            {
                // A missing resource stream raises InvalidOperationException on the first
                // GetLanguages call.
                if (stream == null)
                    throw new InvalidOperationException();

                using (var reader = new StreamReader(stream))
                {
                    return JsonConvert.DeserializeObject<LanguageDef[]>(reader.ReadToEnd());
                }
            }
        }

        public IEnumerable<LanguageDef> GetLanguages()
        {
            return _languages.Value;
        }
    }
}
