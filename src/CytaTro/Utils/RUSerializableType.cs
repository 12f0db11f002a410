using System;
using System.Xml.Serialization;

namespace CytaTro.Utils {
	/// <summary>
	/// Only FullName is written, and Type.GetType resolves it only for types in mscorlib or the
	/// calling assembly; otherwise type becomes null on read.
	/// </summary>
	public class RUSerializableType {
		[XmlIgnore]
		public Type type;

		[XmlText]
		public string TypeString { 
			get {
				if (type == null) {
					return null;
				}
				return type.FullName;
			} set {
				if (value == null) {
					type = null;
					return;
				}
				type = Type.GetType(value);
			}
		}

		public RUSerializableType() {
			type = null;
		}

		public RUSerializableType(Type t) {
			type = t;
		}

		//Allows Column.Type = typeof(x);
		//Doesn't work with var stype = typeof(x);
		public static implicit operator Type(RUSerializableType stype) {
			// A null wrapper throws NullReferenceException.
			return stype.type;
		}

		//allows RUSerializableType stype = typeof(x);
		public static implicit operator RUSerializableType(Type t) {
			return new RUSerializableType(t);
		}

		///overloading equality operators
		public static bool operator ==(RUSerializableType a, RUSerializableType b) {
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(a, b)) {
				return true;
			}

			//// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null)) {
				return false;
			}

			return a.type == b.type;
		}

		public static bool operator !=(RUSerializableType a, RUSerializableType b) {
			return !(a == b);
		}

		/// <summary>
		/// A null type hashes as 0, so two null types, which Equals treats as equal, hash alike.
		/// </summary>
		public override int GetHashCode() {
			if (type == null) {
				return 0;
			}
			return type.GetHashCode();
		}

		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}

			var p = obj as RUSerializableType;
			if ((object)p == null) {
				return false;
			}

			return (this.type == p.type);
		}

		public bool Equals(RUSerializableType p) {
			if ((object)p == null) {
				return false;
			}

			return (this.type == p.type);
		}
	}
}
