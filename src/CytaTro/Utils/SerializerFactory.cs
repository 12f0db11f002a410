/*
 * Keeps one XmlSerializer per type so that repeated dictionary reads and writes reuse it instead
 * of building a new one each time.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace CytaTro.Utils {
	public class SerializerFactory {
		private static readonly Hashtable cache = new Hashtable();

		public static XmlSerializer Create(Type t) {
			// A fast check without the lock; Hashtable allows one writer alongside many readers.
			XmlSerializer s = (XmlSerializer)cache[t];
			if (s != null) {
				return s;
			}
			lock (cache) {
				// Checked again under the lock so that two threads racing on the same type store
				// only one serializer.
				s = (XmlSerializer)cache[t];
				if (s != null) {
					return s;
				}

				// Lets object values that hold string arrays be serialized.
				Type[] extraTypes = new Type[] { typeof(string[]), };
				XmlSerializer newS = new XmlSerializer(t, extraTypes);
				cache[t] = newS;
				return newS;
			}
		}
	}
}
