/*
 * String helpers for formatting, splitting host and port or domain and user, scoring passwords,
 * and removing menu accelerators or HTML tags.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace CytaTro.Utils {
	public static class StringExtensions {
		#region private/const

		private const string COLON_STRING = ":";
		private const string ACCELERATOR_PATTERN = @"&(.?)";
		private const string ACCELERATOR_REPLACEMENT = "$1";
		private static readonly string HTML_TAG_REPLACEMENT = String.Empty;
		private const string HTML_TAG_PATTERN = @"<.*?>";

		#endregion private/const

		#region public methods
		
		public static string FormatWith(this string format, params object[] args) {
			if (format == null) {
				throw new ArgumentNullException("format");
			}
			return String.Format(format, args);
		}

		public static string FormatWith(this string format, IFormatProvider provider, params object[] args) {
			if (format == null) {
				throw new ArgumentNullException("format");
			}
			return String.Format(provider, format, args);
		}

		/// <summary>
		/// Counts colons: none returns the input, one returns the part before it ("host:8080" gives
		/// "host"), and more with "]:" returns the text between the first brackets ("[::1]:443"
		/// gives "::1").
		/// </summary>
		public static string GetHost(this string uri) {
			if (uri.Split(COLON_STRING.ToCharArray()).Length - 1 == 0) {
				return uri;
			} 
			if (uri.Split(COLON_STRING.ToCharArray()).Length - 1 == 1) {
				return uri.Split(COLON_STRING.ToCharArray())[0];
			} 
			if (uri.Contains("]:")) {
				int start = uri.IndexOf("[");
				int end = uri.IndexOf("]");

				if (start > -1 && end > -1) {
					return uri.Substring(start + 1, end - start - 1);
				} 
				return uri;
			} 
			return uri;
		}

		/// <summary>
		/// Mirrors GetHost: "host:8080" gives 8080, "[::1]:443" gives 443, and an unparsable or
		/// missing port gives defaultPort.
		/// </summary>
		public static int GetPort(this string uri, int defaultPort = -1) {
			if (uri.Split(COLON_STRING.ToCharArray()).Length - 1 == 0) {
				return defaultPort;
			} 
			if (uri.Split(COLON_STRING.ToCharArray()).Length - 1 == 1) {
				int port;
				if (Int32.TryParse(uri.Split(COLON_STRING.ToCharArray())[1], out port)) {
					return port;
				} 
				return defaultPort;
			} 
			if (uri.Contains("]:")) {
				int port;
				if (Int32.TryParse(uri.Split(new string[] { "]:" }, StringSplitOptions.None)[1], out port)) {
					return port;
				}
				return defaultPort;
			} 
			return defaultPort;
		}

		public static string GetUsernameFromString(this string username) {
			if (String.IsNullOrWhiteSpace(username)) {
				return username;
			}
			var index = username.IndexOf(@"\");
			if (index > -1 && index < username.Length) {
				return username.Substring(index + 1);
			}
			return username;
		}

		public static string GetDomainFromString(this string username) {
			if (username.Contains(@"\")) {
				return username.Split(@"\".ToCharArray())[0];
			}
			return String.Empty;
		}

		/// <summary>
		/// The score starts at the length, plus 10 above eight characters; e.g. "Passw0rd!x" scores
		/// 10+10, then +20 for a digit, +20 for a symbol and +20 for mixed case, which is 80.
		/// </summary>
		public static int GetPasswordStrength(this string password) {
			var strength = password.Length;
			if (password.Length > 8) {
				strength += 10;
			}
			//// numbers only is the weakest
			int test;
			// Only strings that fit in an Int32 count as numbers only; a twelve-digit string
			// overflows and goes on to the later checks.
			if (Int32.TryParse(password, out test)) {
				return strength;
			}
			//// contains numbers
			if (Regex.IsMatch(password, "([0-9])")) {
				strength += 20;
			}
			//// contains symbols
			if (Regex.IsMatch(password, @"[^a-zA-Z0-9]")) {
				strength += 20;
			}
			//// one type of letter
			if (password.ToLower() == password || password.ToUpper() == password) {
				return strength;
			}
			//// multiple letter types
			if (password.ToLower() != password) {
				strength += 20;
			}
			//// cap at 100
			if (strength > 100) {
				return 100;
			}
			return strength;
		}

		public static string AppendColon(this string inputString) {
			return inputString + COLON_STRING;
		}

		public static string StripAccelerator(this string inputString) {
			if (String.IsNullOrEmpty(inputString)) {
				return String.Empty;
			}
			// Removes each ampersand and keeps the character after it, so "&File" becomes "File"
			// and "&&" becomes a single "&".
			return Regex.Replace(inputString, ACCELERATOR_PATTERN, ACCELERATOR_REPLACEMENT);
		}

		public static string StripHtml(this string inputString) {
			// The lazy pattern removes each tag separately, and "." does not match a newline, so a
			// tag split across lines is kept.
			return Regex.Replace(inputString, HTML_TAG_PATTERN, HTML_TAG_REPLACEMENT);
		}

		#endregion
	}
}
