/*
 * Holds the search criteria for SDS documents, and can build them from a dictionary whose keys are
 * property names. The request runner turns each non-empty string, each set date and a non-null
 * Canceled into a query filter. Criteria that are null or empty are left out of the query.
 */
using System;
using System.Collections.Generic;

namespace Dart.Models
{
    public class DocumentFilterModel 
    {
        public string DeviceModel { get; set; }
        public string DeviceSerialNo { get; set; }
        public string DeviceManufacturer { get; set; }
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string TechnicianId { get; set; }
        public string ServiceProviderId { get; set; }
        public string DocumentType { get; set; }
        public string Language { get; set; }
        /// <summary>
        /// Null applies no cancel filter, true selects canceled documents, and false selects
        /// documents that are not canceled.
        /// </summary>
        public bool? Canceled { get; set; }

        /// <summary>
        /// CreatedFrom and CreatedTo become inclusive lower and upper bounds on the report date in
        /// the query.
        /// </summary>
        public DateTime? CreatedFrom { get; set; }
        public DateTime? CreatedTo { get; set; }

        /// <summary>
        /// Keys that match no property are ignored, and properties with no key stay null. For
        /// example, {"Canceled":"false","CustomerId":"42"} sets only those two properties.
        /// </summary>
        public static DocumentFilterModel FromPropertyDictionary(Dictionary<string, string> properties)
        {
            var result = new DocumentFilterModel();

            foreach (var property in properties)
            {
                switch (property.Key)
                {
                default:
                    break;
                case nameof(result.Canceled): // Keys match the model's property names
                    // bool.Parse accepts only "true" or "false" without regard to case and
                    // surrounding spaces. Any other text throws, which aborts the whole
                    // conversion.
                    result.Canceled = bool.Parse(property.Value);
                    break;
                case nameof(result.CreatedFrom):
                    // DateTime.Parse uses the current culture and throws on text it cannot read.
                    result.CreatedFrom = DateTime.Parse(property.Value);
                    break;
                case nameof(result.CreatedTo):
                    result.CreatedTo = DateTime.Parse(property.Value);
                    break;
                case nameof(result.CustomerId):
                    result.CustomerId = property.Value;
                    break;
                case nameof(result.CustomerName):
                    result.CustomerName = property.Value;
                    break;
                case nameof(result.DeviceManufacturer):
                    result.DeviceManufacturer = property.Value;
                    break;
                case nameof(result.DeviceModel):
                    result.DeviceModel = property.Value;
                    break;
                case nameof(result.DeviceSerialNo):
                    result.DeviceSerialNo = property.Value;
                    break;
                case nameof(result.DocumentType):
                    result.DocumentType = property.Value;
                    break;
                case nameof(result.Language):
                    result.Language = property.Value;
                    break;
                case nameof(result.ServiceProviderId):
                    result.ServiceProviderId = property.Value;
                    break;
                case nameof(result.TechnicianId):
                    result.TechnicianId = property.Value;
                    break;
                }
            }

            return result;
        }
    }
}
