/*
 * A Dictionary that XmlSerializer can read and write. Each entry is stored as an item element
 * holding key and value elements, and a cached serializer for the entry's type handles each key
 * and value.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CytaTro.Utils {
	[XmlRoot("dictionary")]
	public class RUSerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable {
		public RUSerializableDictionary() { }

		public RUSerializableDictionary(Dictionary<TKey, TValue> dictionary) : base(dictionary) { }

		public XmlSchema GetSchema() { return null; }

		/// <summary>
		/// The reader starts on the dictionary's own element; an empty element is consumed and
		/// leaves the dictionary unchanged.
		/// </summary>
		public void ReadXml(XmlReader reader) {
			var keySerializer = SerializerFactory.Create(typeof(TKey));
			var valueSerializer = SerializerFactory.Create(typeof(TValue));

			var wasEmpty = reader.IsEmptyElement;
			reader.Read();
			if (wasEmpty) {
				return;
			}

			// Items are read until the closing tag of the dictionary's element; a repeated key
			// makes Add throw.
			while (reader.NodeType != XmlNodeType.EndElement) {
				reader.ReadStartElement("item");

				reader.ReadStartElement("key");
				var key = (TKey)keySerializer.Deserialize(reader);
				reader.ReadEndElement();

				reader.ReadStartElement("value");
				var value = (TValue)valueSerializer.Deserialize(reader);
				reader.ReadEndElement();

				this.Add(key, value);
				reader.ReadEndElement();
				// Skips whitespace between items so that the loop test sees the next element or
				// the closing tag.
				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}

		/// <summary>
		/// Writes only the items; the caller writes the enclosing element.
		/// </summary>
		public void WriteXml(XmlWriter writer) {
			var keySerializer = SerializerFactory.Create(typeof(TKey));
			var valueSerializer = SerializerFactory.Create(typeof(TValue));

			foreach (TKey key in Keys) {
				writer.WriteStartElement("item");

				writer.WriteStartElement("key");
				keySerializer.Serialize(writer, key);
				writer.WriteEndElement();

				writer.WriteStartElement("value");
				TValue value = this[key];
				valueSerializer.Serialize(writer, value);
				writer.WriteEndElement();

				writer.WriteEndElement();
			}
		}
	}
}
