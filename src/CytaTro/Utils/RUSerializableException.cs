/*
 * Stores the data of an exception as plain properties that can be serialized. FromException builds
 * a chain of these from an exception and its inner exceptions.
 */
using System;

namespace CytaTro.Utils {
	public class RUSerializableException {
		public string OriginalExceptionTypeName { get; set; }
		public string Message { get; set; }
		public RUSerializableException InnerException { get; set; }
		public string HelpLink { get; set; }
		public string Source { get; set; }
		public string StackTrace { get; set; }

		//// required for serialization
		public RUSerializableException() : this(string.Empty, null) { }

		public RUSerializableException(string message) : this(message, null) { }

		public RUSerializableException(string message, RUSerializableException innerException) {
			// A new instance records its own type name; FromException overwrites it with the real
			// exception's type.
			OriginalExceptionTypeName = typeof(RUSerializableException).FullName;
			Message = message;
			InnerException = innerException;
		}

		public override string ToString() {
			// The inner exception is formatted through its own ToString, so the whole chain
			// appears nested.
			return string.Format("[SerializableException: OriginalExceptionTypeName={0}, Message={1}, InnerException={2}, HelpLink={3}, Source={4}, StackTrace={5}]", OriginalExceptionTypeName, Message, InnerException, HelpLink, Source, StackTrace);
		}

		/// <summary>
		/// Returns null for null input, which also ends the recursion through InnerException. It
		/// copies the type name, message and stack trace.
		/// </summary>
		public static RUSerializableException FromException(Exception originalException) {
			if (originalException == null) {
				return null;
			}
			var serializableException = new RUSerializableException() {
				OriginalExceptionTypeName = originalException.GetType().FullName,
				Message = originalException.Message,
				InnerException = FromException(originalException.InnerException),
				StackTrace = originalException.StackTrace
			};
			return serializableException;
		}
	}
}
