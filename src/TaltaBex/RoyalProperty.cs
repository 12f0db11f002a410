using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Globalization;

namespace TaltaBex
{
	/// <summary>
	/// Basic class for a RoyalProperty, a template for all other RoyalPropertyTypes
	/// </summary>
	/// <remarks>
	/// Typed setting that decodes lazily from the host's key-value store, can take its value from
	/// the parent folder and substitutes variables in strings.
	/// </remarks>
	/// <typeparam name="ValueType"></typeparam>
	public partial class RoyalProperty<ValueType> : RoyalPropertyBase
	{
		#region Public Accessors

		/// <summary>
		/// Returns or sets the default value for the RoyalProperty
		/// </summary>
		public ValueType DefaultValue
		{
			// gets the DefaultValue
			get
			{
				if (!this._defaultValueSet)
				{
					return default(ValueType);
				}
				else
				{
					return this._defaultValue;
				}
			}

			// sets the DefaultValue
			set
			{
				// Assigning the default overwrites the current in-memory value, so it should only
				// be set during initialization.
				this._defaultValueSet = true;
				this._defaultValue = value;
				this._value = value;
			}
		}

		#endregion


		#region Protected Methods

		/// <summary>
		/// Helper function for translating the a string into a ValueType
		/// When adding new ValueTypes, you need to add their decoding here, too.
		/// </summary>
		protected ValueType DecodeKVString(string kvString)
		{
			try
			{
				// Dispatch uses the property's value type, so a reference type with no default
				// set (null _value) decodes too.
				switch (typeof(ValueType).ToString())
				{
					case "System.Double":
						if (kvString == string.Empty)
						{
							// Empty text decodes to NullNumber (0), so an empty string and "0"
							// read back the same.
							return (ValueType)Convert.ChangeType(NullNumber, _value.GetType());
						}
						return (ValueType)((object)double.Parse(TEMPORARY_FIX_ForSwedishCultureInfoBugInMonoFramework(kvString), CultureInfo.InvariantCulture));
					case "System.Single":
						if (kvString == string.Empty)
						{
							return (ValueType)Convert.ChangeType(NullNumber, _value.GetType());
						}
						return (ValueType)((object)float.Parse(TEMPORARY_FIX_ForSwedishCultureInfoBugInMonoFramework(kvString), CultureInfo.InvariantCulture));
					case "System.Decimal":
						if (kvString == string.Empty)
						{
							return (ValueType)Convert.ChangeType(NullNumber, _value.GetType());
						}
						return (ValueType)((object)decimal.Parse(TEMPORARY_FIX_ForSwedishCultureInfoBugInMonoFramework(kvString), CultureInfo.InvariantCulture));
					case "System.Byte":
						if (kvString == string.Empty)
						{
							return (ValueType)((object)NullNumber);
						}
						return (ValueType)((object)byte.Parse(kvString));
					case "System.Int16":
					case "System.Int32":
					case "System.Int64":
						if (kvString == string.Empty)
						{
							return (ValueType)Convert.ChangeType(NullNumber, _value.GetType());
						}
						// Parsed as long and converted to the property's type, so values outside
						// that type's range throw.
						return (ValueType)Convert.ChangeType(long.Parse(TEMPORARY_FIX_ForSwedishCultureInfoBugInMonoFramework(kvString)), _value.GetType());
					case "System.Guid":
						if (kvString == string.Empty)
						{
							return (ValueType)((object)Guid.Empty);
						}
						return (ValueType)((object)new Guid(kvString));
					case "System.String":
						return (ValueType)((object)kvString);
					case "System.DateTime":
						if (kvString == string.Empty)
						{
							return (ValueType)((object)NullDate);
						}
						return (ValueType)((object)DateTime.Parse(kvString, CultureInfo.InvariantCulture));
					case "System.Boolean":
						// Anything other than "true" in any letter case decodes as false,
						// including an empty string.
						return (ValueType)((kvString.ToLower() == "true") ? (object)true : ((object)false));
					case "System.String[]":
						return (ValueType)((object)DecodeStringToStringArray(kvString));
					case "System.Byte[]":
						return (ValueType)((object)DecodeStringToByteArray(kvString));
					case "TaltaBex.RoyalStore+SortArgument":
						return (ValueType)((object)new RoyalStore.SortArgument(kvString));
					default:
						if (this._value.GetType().IsEnum)
						{
							try
							{
								// A name or number that Enum.Parse rejects falls through to the
								// exception below.
								return (ValueType)Enum.Parse(this._value.GetType(), kvString);
							}
							catch (Exception)
							{
							}
						}
						throw new Exception(string.Format("Yet unhandled type found {0}", this._value.GetType().ToString()));
				}
			}
			catch (Exception z)
			{
				throw z;
			}
		}

		private string TEMPORARY_FIX_ForSwedishCultureInfoBugInMonoFramework(string kvString)
		{
			// Replaces a leading U+2212 minus sign with an ASCII '-' so numeric parsing accepts
			// it; other characters are left alone.
			if ((!String.IsNullOrWhiteSpace(kvString)) && (kvString.Length >= 1) && (kvString[0] == (char)0x2212))
			{
				char[] charArray = kvString.ToCharArray();
				charArray[0] = '-';
				return new String(charArray);
			}

			return kvString;
		}

		/// <summary>
		/// Check a if a string contains a valid kvString for the ValueType of
		/// the property.
		/// </summary>
		public override bool CheckIfStringIsValidValue(string value)
		{
			// A value is valid exactly when DecodeKVString would not throw for the current value
			// type.
			try
			{
				DecodeKVString(value);
			}
			catch
			{
				return false;
			}

			return true;
		}


		/// <summary>
		/// Helper function for translating the value of the property into a string 
		/// which will be saved in the KVPairs of the RoyalObject
		/// </summary>
		private string ConvertValueToString(ValueType value)
		{
			if (value == null)
			{
				return string.Empty;
			}

			switch (value.GetType().ToString())
			{
				// Written as they are parsed, in the invariant culture.
				case "System.Single":
					return ((float)(object)value).ToString(CultureInfo.InvariantCulture);
				case "System.Double":
					return ((double)(object)value).ToString(CultureInfo.InvariantCulture);
				case "System.Decimal":
					return ((decimal)(object)value).ToString(CultureInfo.InvariantCulture);
				case "System.Int16":
					return value.ToString();
				case "System.Int32":
					return value.ToString();
				case "System.Int64":
					return value.ToString();
				case "System.Byte":
					return value.ToString();
				case "System.Guid":
					return value.ToString();
				case "System.String":
					return (string)(object)value;
				case "System.DateTime":
					DateTime time = (DateTime)(object)value;
					return time.ToString(CultureInfo.InvariantCulture);
				case "System.Boolean":
					return value.ToString();
				case "System.String[]":
					return EncodeStringArrayToString((string[])(object)value);
				case "System.Byte[]":
					return EncodeByteArrayToString((byte[])(object)value);
				case "TaltaBex.RoyalStore+SortArgument":
					return ((RoyalStore.SortArgument)(object)value).ToString();
				default:
					if (value.GetType().IsEnum)
					{
						try
						{
							// Enums are stored as their integer value, while decoding accepts the
							// integer or the name through Enum.Parse.
							return ((int)(object)value).ToString();
						}
						catch (Exception)
						{
						}
					}
					throw new Exception(string.Format("Yet unhandled type found {0}", this._value.GetType().ToString()));            
			}      
		}
		
		/// <summary>
		/// Encodes a string Array to a kv string
		/// </summary>
		/// <param name="sa"></param>
		/// <returns></returns>
		private string EncodeStringArrayToString(string[] sa)
		{
			// Each element adds its length plus 3 for the "};{" separator, for example {"ab","c"}
			// gives 2+3+1+3 = 9.
			int capacity = 0;
			foreach (string s in sa)
			{
				capacity += s.Length;
				capacity += 3;
			}

			StringBuilder stringBuilder = new StringBuilder(capacity);
			stringBuilder.Append("{");
			bool isFirstElement = true;
			foreach (string x in sa)
			{
				// The separator goes before every element but the first, even after an empty
				// first element.
				if (!isFirstElement)
				{
					stringBuilder.Append("};{");
				}
				isFirstElement = false;

				// Backslashes are escaped before braces so that the escape added for '{' is not
				// doubled.
				stringBuilder.Append(x.Replace("\\", "\\\\").Replace("{", "\\{"));
            }

			// Always true because of the opening brace: {"a","b"} encodes as "{a};{b}" and an
			// empty array as "{}".
			if (stringBuilder.Length != 0)
			{
				stringBuilder.Append("}");
			}

			return stringBuilder.ToString();
		}
		
		/// <summary>
		/// Decodes a kv string to a string[]
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		private string[] DecodeStringToStringArray(string s)
		{
			if (s == null)
			{
				return null;
			}
			else if (s.Length < 2)
			{
				// Strings shorter than 2 characters, including an empty one, decode to null rather
				// than an empty array.
				return null;
			}
			else
			{
				// Strips the outer braces; "{}", as an empty array is written, decodes to an
				// empty array.
				s = s.Substring(1, s.Length - 2);
				if (s.Length == 0)
				{
					return new string[0];
				}
				string[] sa = s.Split(new string[] { "};{" }, StringSplitOptions.None);

				for (int i = 0; i < sa.Length; i++)
				{
					sa[i] = sa[i].Replace("\\{", "{").Replace("\\\\", "\\");
				}
				return sa;
			}
		}

		/// <summary>
		/// Encodes a byte[] to a kv string
		/// </summary>
		/// <param name="ba"></param>
		/// <returns></returns>
		private string EncodeByteArrayToString(byte[] ba)
		{
			StringBuilder stringBuilder = new StringBuilder(ba.Length * 4);
			for (int i = 0; i < ba.Length; i++)
			{
				if (stringBuilder.Length != 0)
				{
					stringBuilder.Append(";");
				}

				stringBuilder.Append(ba[i].ToString());
            }

			return stringBuilder.ToString();
		}
		
		/// <summary>
		/// Decodes a kv string to a byte[]
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		private byte[] DecodeStringToByteArray(string s)
		{
			// An empty string is an empty array, as the encoding writes it.
			if (s.Length == 0)
			{
				return new byte[0];
			}
			string[] sa = s.Split(new Char[] { ';' });
			byte[] ba = new byte[sa.Length];
            for (int i = 0; i < ba.Length; i++)
			{
				try
				{
					// Entries that do not parse are stored as 0; values 256 and above wrap when
					// cast to byte.
					ba[i] = (byte)int.Parse(sa[i]);
				}
				catch (Exception)
				{
					ba[i] = 0;
				}
			}
			return ba;
		}
		#endregion

		#region Public Accessors for the Property
		/// <summary>
		/// Retuns a string if there's a value set locally, or if InheritFromParent is true if there's 
		/// value set by the parent
		/// </summary>
		public override string IsThereAValue
		{
			get
			{
				// With inheritance active the answer comes from the parent, when it is found,
				// ignoring any locally stored value.
				if (this.InheritFromParent && this._hostingObject.ParentID != Guid.Empty && this._hostingObject.GetParent() != null)
				{
					return this._hostingObject.GetParent().GetPropertyIsThereAValueByName(_propertyInfo.Name);
				}
				else if (this._hostingObject.KeyValueStoreContainsKey(_propertyInfo.Name) && (this._hostingObject.KeyValueStoreGet(_propertyInfo.Name).Length > 0))
				{
					return "Yes";
				}
				else
				{
					return "No";
				}
			}
		}

		/// <summary>
		/// The Value Property which can be accessed includes the InheritFromParent logic.
		/// </summary>
		public virtual ValueType Value
		{
			get
			{
				// In normal mode the result is cached in _value after the first read; temporary
				// mode reads the temporary store on every access.
				if (!this._hostingObject.TemporaryMode)
				{
					GetValueInKVStoreDefault();
				// Replacements are applied in list order to the returned text; the cached value
				// keeps the stored text, so each read follows the list of the moment.
				if( _hostingObject.VariableList != null && _value != null && _value.GetType().ToString() == "System.String")
				{
				    string valueAsString = (String)((object)_value);
				    if(valueAsString.Contains('$'))
				    {
				        foreach( KeyValuePair<string,string> keyValuePair in _hostingObject.VariableList )
				        {
				            valueAsString = valueAsString.Replace(keyValuePair.Key,keyValuePair.Value);
				        }  
  				        return (ValueType)((object)valueAsString);
				    }
				}
					return this._value;
				}
				else
				{
					//Temporary mode
					ValueType result = default(ValueType);
					if (this.InheritFromParent)
					{
						if (this._hostingObject.TemporaryKeyValueStore.ContainsKey(_propertyInfo.Name))
						{
							result = DecodeKVString(this._hostingObject.TemporaryKeyValueStore[_propertyInfo.Name]);
						}
						else if (this._hostingObject.ParentID != System.Guid.Empty)
						{
							// With inheritance in temporary mode, a temporary override still beats
							// the parent's value.
							result = DecodeKVString(this._hostingObject.GetParent().GetPropertyValueByName(_propertyInfo.Name));
						}
					}
					else if (this._hostingObject.TemporaryKeyValueStore.ContainsKey(_propertyInfo.Name))
					{
						result = DecodeKVString(this._hostingObject.TemporaryKeyValueStore[_propertyInfo.Name]);
					}
					else
					{
						GetValueInKVStoreDefault();
						result = this._value;
					}
					return result;
				}
			}

			set
			{
				if (!this._hostingObject.TemporaryMode)
				{
					// Unchanged values are not written back, so IsModified and the Modified
					// timestamp stay as they are.
					if (!this._isInitialized || (this._value == null || !this._value.Equals(value)))
					{
						string stringValue = ConvertValueToString(value);
						StoreValueInKVStore(stringValue);
						this._value = value;
					}
				}
				else
				{
					string stringValue = ConvertValueToString(value);
					// Temporary writes only touch the temporary store; the stored value and the
					// modified flag are unchanged.
					this._hostingObject.TemporaryKeyValueStore[_propertyInfo.Name] = stringValue;
				}
			}
		}

		private void GetValueInKVStoreDefault()
		{
			if (this._hostingObject == null || this._propertyInfo == null)
				return;

			if (!this._isInitialized)
			{
				if (this._hostingObject.KeyValueStoreContainsKey(_propertyInfo.Name))
				{
					this._value = DecodeKVString(this._hostingObject.KeyValueStoreGet(_propertyInfo.Name));
				}
				else
				{
					this._value = this.DefaultValue;
				}
				this._isInitialized = true;
			}

			// The parent's value is decoded on every read while inheritance is on, replacing the
			// cached value only until the next read, which decodes the local value again.
			if (this.InheritFromParent)
			{
				RoyalFolder parentFolder = this._hostingObject.GetParent();
				if (this._hostingObject.ParentID != System.Guid.Empty && parentFolder != null)
				{
					this._value = DecodeKVString(parentFolder.GetPropertyValueByName(_propertyInfo.Name));
					this._isInitialized = false;
				}
			}
		}

		private void StoreValueInKVStore(string stringValue)
		{
			this._hostingObject.KeyValueStoreSet(_propertyInfo.Name, stringValue);
			// A value is modified when it differs from the last saved value or has never been
			// saved.
			if (this._hostingObject.LastSavedKeyValueStore.ContainsKey(_propertyInfo.Name))
			{
				if (stringValue != this._hostingObject.LastSavedKeyValueStore[_propertyInfo.Name])
				{
					this._isModified = true;
				}
				else
				{
					this._isModified = false;
				}
			}
			else
			{
				this._isModified = true;
			}

			// Update Modified Date & Time - skip updating it for the property "Modified" and "IsExpanded"
			// and "PositionNr": placing and renumbering write it, which is no change of the object itself.
			if (this.Name != "Modified" && this.Name != "IsExpanded" && this.Name != "PositionNr")
			{
				// Skipping "Modified" prevents this write from recursing into itself through the
				// Modified property.
				this._hostingObject.Modified = DateTime.Now;
			}
		}

		public bool InheritFromParent
		{
			get
			{
				if (this._inheritFromParent == null)
				{
					return false;
				}
				return this._inheritFromParent.Value;
			}

			set
			{
				// Properties created without an inherit property ignore this setter, and the
				// getter keeps returning false.
				if (this._inheritFromParent != null)
				{
					this._inheritFromParent.Value = value;
				}
			}
		}

		#endregion


		#region Private Members
		private bool _defaultValueSet;
		private ValueType _defaultValue;
		private ValueType _value;
		private RoyalProperty<bool> _inheritFromParent;
		#endregion


		#region Construction

		/// <summary>
		/// Simple Constructor of the Property with no InheritFromParent Property
		/// </summary>
		/// <param name="hostingObject"></param>
		/// <param name="name"></param>
		public RoyalProperty(RoyalBase hostingObject, string name, bool isPassword = false) : base(hostingObject, name, isPassword)
		{
			this._defaultValueSet = false;
		}


		/// <summary>
		/// Constructor of the Property with a specified Boolean Property for the InheritFromParent functionality
		/// </summary>
		/// <param name="hostingObject"></param>
		/// <param name="name"></param>
		/// <param name="inheritformParentProperty"></param>
		public RoyalProperty(RoyalBase hostingObject, string name, RoyalProperty<bool> inheritformParentProperty, bool isPassword = false) : base(hostingObject, name, isPassword)
		{
			this._defaultValueSet = false;
			this._inheritFromParent = inheritformParentProperty;
		}

		/// <summary>
		/// Answers the named arguments of the generated code; allowsNull is not used.
		/// </summary>
		public RoyalProperty(RoyalBase obj, string name, bool allowsNull, RoyalProperty<bool> parent = null) : this(obj, name, parent)
		{
		}
		#endregion

		#region Public Methods

		public override string GetKVStoreValue()
		{
			return ConvertValueToString(this.Value);
		}

		public override void ForcedSetKVStoreValue(string value)
		{
			this.StoreValueInKVStore(value);
			// Writes whether or not the value changed, then forces the next read to decode the new
			// string.
			this._isInitialized = false;
		}

		public override void SetKVStoreValue(string value)
		{
			// This compares the encoded form of the cached value, so an equal string skips the
			// store write and the modified-flag update.
			if (!this._isInitialized || (this._value == null || ConvertValueToString(this._value) != value))
			{
				this.StoreValueInKVStore(value);
			}

			this._isInitialized = false;
		}
		#endregion
	}
}
