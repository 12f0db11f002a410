/*
 * Reads named public static fields from a type through reflection, and returns an empty string
 * instead of throwing when the field is missing or unreadable.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace CytaTro.Utils {
	public static class TypeExtensions {
		public static string RoyalObjectTypeName(this Type type) {
			string typeName = String.Empty;
			try{
				// A missing field makes GetField return null, and a null value fails in ToString;
				// both are caught, and the empty string is kept.
				typeName = type.GetField("ObjectTypeName").GetValue(null).ToString();
			} catch (Exception) { }
			return typeName;
		}

		public static string RoyalObjectTypeShortName(this Type type) {
			string typeName = String.Empty;
			try{
				typeName = type.GetField("ObjectTypeShortName").GetValue(null).ToString();
			} catch (Exception) { }
			return typeName;
		}

		public static string RoyalObjectTypeFullName(this Type type) {
			string typeName = String.Empty;
			try{
				typeName = type.GetField("ObjectTypeFullName").GetValue(null).ToString();
			} catch (Exception) { }
			return typeName;
		}
	}
}
