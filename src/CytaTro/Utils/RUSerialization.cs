/*
 * Converts objects to and from XML strings with XmlSerializer, going through UTF-8 bytes in a
 * memory stream.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace CytaTro.Utils {
	public static class RUSerialization {
		public static T Deserialize<T>(string xml) {
			var xs = new XmlSerializer(typeof(T));
			// The string is turned into UTF-8 bytes, and the StreamReader reads them back as
			// UTF-8.
			byte[] enc = Encoding.UTF8.GetBytes(xml);

			using (MemoryStream ms = new MemoryStream(enc))
			using (var streamReader = new StreamReader(ms)) {
				return (T)xs.Deserialize(streamReader);
			}
		}

		public static string Serialize<T>(T obj) {
			using (var streamWriter = new StreamWriter(new MemoryStream(), Encoding.UTF8)) {
				var xmlSerializer = new XmlSerializer(typeof(T));
				xmlSerializer.Serialize(streamWriter, obj);
				// The bytes are read from the memory stream while the writer is still open, then
				// decoded and trimmed of surrounding whitespace.
				var bytes = ((MemoryStream)streamWriter.BaseStream).ToArray();
				return Encoding.UTF8.GetString(bytes, 0, bytes.Length).Trim();
			}
		}
	}
}
