/*
 * A string-to-string dictionary that serializes to XML as one child element per entry, with the
 * key as the element name and the value as its text. Keys are checked against an XML-name pattern
 * on Add and on the indexer setter so that WriteXml can use them as element names. ReadXml
 * reverses WriteXml: it steps into the wrapper element, calls ReadEntry for each child until the
 * wrapper's end tag, then consumes that tag. The other members forward to an inner Dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Metadata
{
    public class PropertyBag : IDictionary<string, string>, IXmlSerializable
    {
        readonly Dictionary<string, string> _dictionary = new Dictionary<string, string>();

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException(nameof(reader));

            // IsEmptyElement must be read before Read moves past the wrapper. An empty wrapper
            // such as <bag/> has no end tag, so the method returns without calling ReadEndElement.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            // The loop stops when the reader sits on the wrapper's end tag. MoveToContent skips
            // whitespace and comments between entries, so NodeType shows either the next entry or
            // that end tag.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                // Read entry handles consuming end element (it has to to figure out if it was last one)
                ReadEntry(reader);

                reader.MoveToContent();
            }

            reader.ReadEndElement();
        }

        /// <summary>
        /// Consumes one entry starting at its start tag. It remembers the element name, stores text
        /// under that name, and returns after consuming the entry's end tag. For example,
        /// &lt;Color&gt;red&lt;/Color&gt; sets this["Color"] to "red" and leaves the reader just
        /// past &lt;/Color&gt;.
        /// </summary>
        private void ReadEntry(XmlReader reader)
        {
            string key = null;

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // For an entry with no text node no value is stored, so an empty element
                        // is dropped on reading; <key /> has no end tag, so it ends the entry here.
                        key = reader.Name;
                        if (reader.IsEmptyElement)
                        {
                            reader.Read();
                            return;
                        }
                        break;
                    case XmlNodeType.Text:
                        // Text with no element name before it means the reader was not positioned
                        // on an entry.
                        if (string.IsNullOrEmpty(key))
                        {
                            throw new InvalidOperationException(ErrorMessages.PropertyBagIncorrectXml);
                        }
                        // Uses the indexer, so a repeated element overwrites the earlier value
                        // instead of throwing as Add would. The indexer also re-checks the name.
                        this[key] = reader.Value;
                        break;
                    case XmlNodeType.EndElement:
                        reader.ReadEndElement();
                        return;
                }
            } while (reader.Read());
        }

        public void WriteXml(XmlWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException(nameof(writer));

            // Writes only the entries. The wrapper element around them is written by
            // XmlSerializer, which ReadXml expects to find on reading.
            foreach (var pair in this)
            {
                writer.WriteStartElement(pair.Key);
                writer.WriteString(pair.Value);
                writer.WriteEndElement();
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(KeyValuePair<string, string> item)
        {
            // A null key makes Regex.IsMatch throw ArgumentNullException, and a duplicate key
            // makes the inner Add throw.
            VerifyKey(item.Key);

            ((IDictionary<string, string>)_dictionary).Add(item);
        }

        public void Clear()
        {
            _dictionary.Clear();
        }

        public bool Contains(KeyValuePair<string, string> item)
        {
            return ((IDictionary<string, string>)_dictionary).Contains(item);
        }

        public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
        {
            ((IDictionary<string, string>)_dictionary).CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<string, string> item)
        {
            return ((IDictionary<string, string>)_dictionary).Remove(item);
        }

        public int Count => _dictionary.Count;

        public bool IsReadOnly => ((IDictionary<string, string>)_dictionary).IsReadOnly;

        public bool ContainsKey(string key)
        {
            return _dictionary.ContainsKey(key);
        }

        public void Add(string key, string value)
        {
            // A null or empty key throws ArgumentNullException before the regex check. A duplicate
            // key makes Dictionary.Add throw ArgumentException.
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(nameof(key));
            }

            VerifyKey(key);

            _dictionary.Add(key, value);
        }

        /// <summary>
        /// For example, "item_1" and "_x.y-z" pass, while "1item" and "a b" fail.
        /// </summary>
        static readonly Regex XmlNameRegex = new Regex(@"^[a-zA-Z_][a-zA-Z0-9\._-]*$");
        static void VerifyKey(string key)
        {
            if (!XmlNameRegex.IsMatch(key))
            {
                throw new ArgumentException(ErrorMessages.PropertyBagIncorrectKey);
            }
        }

        public bool Remove(string key)
        {
            return _dictionary.Remove(key);
        }

        public bool TryGetValue(string key, out string value)
        {
            // Here a null or empty key throws, whereas ContainsKey and Remove just return false
            // for an empty key.
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(nameof(key));
            }

            return _dictionary.TryGetValue(key, out value);
        }

        public string this[string key]
        {
            // A missing key throws KeyNotFoundException from the inner Dictionary.
            get => _dictionary[key];
            set
            {
                // The setter checks the key, then adds the entry or overwrites an existing one.
                VerifyKey(key);
                _dictionary[key] = value;
            }
        }

        public ICollection<string> Keys => _dictionary.Keys;

        public ICollection<string> Values => _dictionary.Values;
    }
}
