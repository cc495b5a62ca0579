/*
 * One language entry, read from the "code" and "description" keys of a JSON object.
 */
using Newtonsoft.Json;

namespace DaRT.Models
{
    public class LanguageDef
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
