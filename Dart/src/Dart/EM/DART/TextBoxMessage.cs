/*
 * Holds a message text with a processed flag and a record count.
 */
namespace Dart.EM.DART
{
    public class TextBoxMessage
    {
        public string Message { get; set; }
        public bool Processed { get; set; }
        public int RecordCount { get; set; }
    }
}
