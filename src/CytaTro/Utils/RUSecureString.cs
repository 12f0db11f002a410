using System.Security;
using System.Xml.Serialization;

namespace CytaTro.Utils {
	/// <summary>
	/// Declares a class that has no members of its own.
	/// </summary>
	public class RUSecureString {
	}
}
