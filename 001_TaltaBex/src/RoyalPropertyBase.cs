using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace TaltaBex
{
    /// <summary>
    /// Base for one typed setting stored as a string in its host's key-value store; metadata lives
    /// in a shared PropertyInfo.
    /// </summary>
    public class RoyalPropertyBase
    {
        protected RoyalBase _hostingObject;
        protected bool _isInitialized;

		protected PropertyInfo _propertyInfo;
        protected bool _isHiddenProperty;
        protected bool _isModified;
        protected bool _skipIsModifiedCheck;

        public static DateTime NullDate
        {
            get
            {
                return new DateTime(1900, 1, 1, 0, 0, 0);
            }
        }

        public static Guid NullGuid
        {
            get
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Empty numeric strings decode to this zero, converted to the property's numeric type.
        /// </summary>
        public static byte NullNumber
        {
            get
            {
                return 0;
            }
        }

        public PropertyInfo GetPropertyInfo()
        {
            return _propertyInfo;
        }
		
		public string Name
		{
			get
			{
				return _propertyInfo.Name;
			}			
			set
			{
				_propertyInfo.Name = value;
			}
		}
		
		public string FriendlyName
		{
			get
			{
				return _propertyInfo.FriendlyName;
			}			
			set
			{
				_propertyInfo.FriendlyName = value;
			}
		}
		
		public int SortOrder
		{
			get
			{
				return _propertyInfo.SortOrder;
			}			
			set
			{
				_propertyInfo.SortOrder = value;
			}
		}
		
		public string Category
		{
			get
			{
				return _propertyInfo.Category;
			}			
			set
			{
				_propertyInfo.Category = value;
			}
		}

        public bool IsCommonField
        {
            get
            {
                return _propertyInfo.IsCommonField;
            }
            set
            {
                _propertyInfo.IsCommonField = value;
            }
        }
		
		public bool IsHiddenProperty
		{
			get
			{
				return _propertyInfo.IsHiddenProperty;
			}
			set
			{
				_propertyInfo.IsHiddenProperty = value;
			}
		}

        public bool IsCredential
        {
            get;
            set;
        }

        public bool IsModified
        {
            get
            {
                return _isModified;
            }
        }

        public bool SkipIsModifiedCheck
        {
            get
            {
                return _skipIsModifiedCheck;
            }
            set
            {
                _skipIsModifiedCheck = value;
            }
        }

        /// <summary>
        /// Registers with the host during construction, so the host sees the property before any
        /// derived constructor or initializer runs.
        /// </summary>
        protected RoyalPropertyBase(RoyalBase hostingObject, string name, bool isCredential = false)
        {
			_propertyInfo = new PropertyInfo();
					
            _hostingObject = hostingObject;
            _isInitialized = false;
            _isModified = false;
            _skipIsModifiedCheck = false;
			_propertyInfo.Name = name;
            IsCredential = isCredential;
            // The name must be set before registering, since the host receives it here.
            _hostingObject.RegisterProperty(this, name, isCredential);            
        }

        public virtual string GetKVStoreValue()
        {
            return string.Empty;
        }

        /// <summary>
        /// Derived classes override these; calling the base versions throws.
        /// </summary>
        public virtual void SetKVStoreValue(string value)
        {
            throw new System.Exception("Function must be implemented in derived class if used");
        }
        
        public virtual void ForcedSetKVStoreValue(string value)
        {
            throw new System.Exception("Function must be implemented in derived class if used");
        }
        
        public virtual bool CheckIfStringIsValidValue(string value)
        {
            throw new System.Exception("Function must be implemented in derived class if used");
        }
        
		/// <summary>
		/// Forces the next Value read to reload from the key-value store and clears the modified
		/// flag.
		/// </summary>
		public virtual void Reinitialize()
		{
	        _isInitialized = false;
            _isModified = false;
		}
    }

	/// <summary>
	/// Typed setting that decodes lazily from the host's key-value store, can take its value from
	/// the parent folder and substitutes variables in strings.
	/// </summary>
	public class RoyalProperty<ValueType> : RoyalPropertyBase
	{
		private bool _defaultValueSet;
	    private ValueType _defaultValue;
	    private ValueType _value;
	    private RoyalProperty<bool> _inheritFromParent;
		
		public ValueType DefaultValue
		{
			get
			{     
				if( _defaultValueSet == false )
				{
					return default(ValueType);
				}

                return _defaultValue;
			}			
			// Setting the default also overwrites the cached value, so DecodeKVString can switch
			// on its runtime type afterwards.
			set
			{
				_defaultValueSet = true;
                _defaultValue = value;
				_value = value;
			}
		}
		
		/// <summary>
		/// Chooses the parser from the runtime type of the cached value, so a null cached value (a
		/// string or array with no default) throws here.
		/// </summary>
		protected ValueType DecodeKVString(string kvString)
		{
			try 
			{
				switch(_value.GetType().ToString())
				{
				case "System.Single"    :
				case "System.Double"    :
				case "System.Decimal"   :
				case "System.Byte"      :
				case "System.Int16"     : 
				case "System.Int32"     : 
				// Every numeric type except the empty case is parsed as int, so the cast only
				// succeeds when ValueType is int; for the others the cast throws.
				case "System.Int64"     : if(kvString == string.Empty)
                                          {
                                              return (ValueType)Convert.ChangeType(NullNumber, _value.GetType());
                                          }
                                          else
                                          {
                                              return (ValueType)(object)int.Parse(kvString);
                                          }
				case "System.Guid"      : if(kvString == string.Empty) 
                                          {
                                              return (ValueType)(object)new Guid();
                                          }
                                          else
                                          {
                                              return (ValueType)(object)new Guid(kvString);
                                          }
				case "System.String"    : return (ValueType)(object)kvString;
				case "System.DateTime"  : if(kvString==string.Empty)
                                          {
                                              return (ValueType)(object)NullDate;
                                          }
                                          else
                                          {
				                              return (ValueType)(object)DateTime.Parse(kvString, CultureInfo.InvariantCulture);
                                          }
				// Any text other than "true" in any letter case decodes as false, including an
				// empty string.
				case "System.Boolean"   : return (ValueType)(object)(kvString.ToLower() == "true");
				case "System.String[]"  : return (ValueType)(object)DecodeStringToStringArray(kvString);
				case "System.Byte[]"    : return (ValueType)(object)DecodeStringToByteArray(kvString);
				case "TaltaBex.RoyalStore+SortArgument": return (ValueType)(object)(new TaltaBex.RoyalStore.SortArgument(kvString));
				default: throw new System.Exception(string.Format("Yet unhandled type found {0}", _value.GetType().ToString()));
				}	
			}	
			catch(Exception e)
			{
				Console.WriteLine(e.ToString());
				throw e;
			}		
		} 	

        /// <summary>
        /// A string is valid exactly when DecodeKVString accepts it for this property's type.
        /// </summary>
        public override bool CheckIfStringIsValidValue(string value)
        {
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
        /// Inverse of DecodeKVString; DateTime uses the invariant culture so it parses back with
        /// DateTime.Parse in either direction.
        /// </summary>
        private string ConvertValueToString( ValueType value )
        {
			switch(value.GetType().ToString())
			{
			case "System.Single"   : return ((float)(object)value).ToString();
			case "System.Double"   : return ((double)(object)value).ToString();
			case "System.Decimal"  : return ((decimal)(object)value).ToString();
			case "System.Int16"    : return ((Int16)(object)value).ToString();
			case "System.Int32"    : return ((Int32)(object)value).ToString();
			case "System.Int64"    : return ((Int64)(object)value).ToString();
			case "System.Byte"     : return ((byte)(object)value).ToString();
			case "System.Guid"     : return ((Guid)(object)value).ToString();
			case "System.String"   : return ((String)(object)value).ToString();
			case "System.DateTime" : return ((DateTime)(object)value).ToString(CultureInfo.InvariantCulture);
			case "System.Boolean"  : return ((Boolean)(object)value).ToString();
			case "System.String[]" : return EncodeStringArrayToString((string[])(object)value);
			case "System.Byte[]"   : return EncodeByteArrayToString((byte[])(object)value);
			case "TaltaBex.RoyalStore+SortArgument": return ((RoyalStore.SortArgument)(object)value).ToString();
			default: throw new System.Exception(string.Format("Yet unhandled type found {0}", _value.GetType().ToString()));
			}	
        }
        
        /// <summary>
        /// Writes each item as {item} joined by ";", escaping backslash as \\ and "{" as \{; for
        /// example ["a","b{"] becomes {a};{b\{}.
        /// </summary>
        private string EncodeStringArrayToString( string[] sa )
        {
            //analyze the length of the string
            int nTotalStringLength = 0;
            foreach(string s in sa)
            {
                nTotalStringLength += s.Length;
                nTotalStringLength += 3; //3 characters per string are saved for special chars;
            }

            StringBuilder sb = new StringBuilder(nTotalStringLength); 

            sb.Append("{");   
            foreach(string s in sa)
            {
                // Only the opening brace is in the builder before the first item, so the separator
                // is skipped for it.
                if(sb.Length != 1)
                {
                    sb.Append("};{");    
                }

                sb.Append(s.Replace("\\","\\\\").Replace("{","\\{"));
            }         
            
            // Always true after the opening brace, so the closing brace is always added; an empty
            // array gives "{}".
            if(sb.Length != 0)
            {
                sb.Append("}");
            }
            
            return sb.ToString();
        }
        
        /// <summary>
        /// Strips the outer braces and splits on "};{"; strings shorter than two characters give
        /// null.
        /// </summary>
        private string[] DecodeStringToStringArray( string s )
        {
            if(s == null)
            {
                return null;
            }

            if(s.Length < 2)
            {
                return null;
            }
            
            s = s.Substring(1,s.Length-2);
            // "{}" decodes to one empty string rather than an empty array.
            string[] ssa = s.Split(new string[]{"};{"},StringSplitOptions.None);

            for( int i=0; i<ssa.Length; i++ )
            {
                ssa[i] = ssa[i].Replace("\\{","{").Replace("\\\\","\\");
            }
            
            return ssa;
        }
        
        /// <summary>
        /// Joins the decimal byte values with ";", for example {1,20,255} becomes "1;20;255".
        /// </summary>
        private string EncodeByteArrayToString( byte[] ba )
        {
            //analyze the length of the string
            int nTotalStringLength = 0;
            foreach(byte b in ba)
            {
                nTotalStringLength += 4;
            }

            StringBuilder sb = new StringBuilder(nTotalStringLength); 

            for( int i=0; i<ba.Length;i++ )
            {
                if(sb.Length != 0)
                {
                    sb.Append(";");    
                }

                sb.Append(ba[i].ToString());
            }         
            
            return sb.ToString();
        }
        
        /// <summary>
        /// Entries that do not parse become 0; an empty string gives a one-element array holding 0.
        /// </summary>
        private byte[] DecodeStringToByteArray( string s )
        {
            string[] ssa = s.Split(new char[]{';'});
            
            byte[] ba = new byte[ssa.Length];
            for( int i=0; i<ba.Length;i++ )
            {
                try
                {
                    ba[i] = (byte)int.Parse(ssa[i]);
                }
                catch(Exception)
                {
                    ba[i] = 0;
                }
            }
            return ba;
        }
     
                
		/// <summary>
		/// The first read loads from the store or the default; inheritance and variable
		/// substitution then apply on every read.
		/// </summary>
		public virtual ValueType Value 
		{
			get
			{
                if(_isInitialized == false)
                {					
					if(_hostingObject.KeyValueStore.ContainsKey(_propertyInfo.Name) == true)
					{
						_value = DecodeKVString(_hostingObject.KeyValueStore[_propertyInfo.Name]);
					}
					else
					{
                        _value = DefaultValue;
					}
					_isInitialized = true;
				}
                
                if(InheritFromParent == true && _hostingObject.ParentID != Guid.Empty )
                {
                    // With inheritance on and a parent present, the parent's stored string
                    // replaces the cached value on each read.
                    _value = DecodeKVString(_hostingObject.GetParent().GetPropertyValueByName(_propertyInfo.Name));
                }
			
				// Replacements are applied in list order and the result overwrites the cached
				// value, so later reads see the substituted text.
				if( _hostingObject.VariableList != null && _value.GetType().ToString() == "System.String")
				{
				    string valueAsString = (String)((object)_value);
				    if(valueAsString.Contains('$'))
				    {
				        foreach( KeyValuePair<string,string> keyValuePair in _hostingObject.VariableList )
				        {
				            valueAsString = valueAsString.Replace(keyValuePair.Key,keyValuePair.Value);
				        }  
  				        _value = (ValueType)((object)valueAsString);
				    }
				}
  				
				return _value;
			}
			set
			{        
                // Writes go to the store only when the value changed, when nothing is cached yet,
                // or when the cached value is null.
                if( _isInitialized == false || _value == null || _value.Equals(value) == false)
                {
                    string stringValue = ConvertValueToString(value);
                    StoreValueInKVStore(stringValue);
                       				
                    _value = value;
                }
			}
		}

        /// <summary>
        /// The setting counts as modified when its string differs from the last saved store or is
        /// missing from it.
        /// </summary>
        private void StoreValueInKVStore( string stringValue )
        {
            _hostingObject.KeyValueStore[_propertyInfo.Name] = stringValue;

            if (_hostingObject.LastSavedKeyValueStore.ContainsKey(_propertyInfo.Name) == true)
            {
                if (stringValue != _hostingObject.LastSavedKeyValueStore[_propertyInfo.Name])
                {
                    _isModified = true;
                }
                else
                {
                    _isModified = false;
                }
            }
            else
            {
                _isModified = true;
            }

            // These two names do not bump the host's Modified time; this also stops the Modified
            // property from triggering itself.
            if (Name != "Modified" && Name != "IsExpanded")
            {
                _hostingObject.Modified = DateTime.Now;
            }        
        }

        /// <summary>
        /// Without a linked flag property inheritance stays off, and setting it is ignored.
        /// </summary>
        public bool InheritFromParent
        {
            get
            {
                return (_inheritFromParent == null)?false:_inheritFromParent.Value;
            }
            set
            {
                if(_inheritFromParent != null)
                {
                    _inheritFromParent.Value = value;
                }
            }
        }
        
        public RoyalProperty( RoyalBase hostingObject, string name, bool isCredential=false ) : 
                           base(hostingObject,name,isCredential)
                           
        {
            _defaultValueSet = false;
        }        

        public RoyalProperty(RoyalBase hostingObject, string name, RoyalProperty<bool> inheritformParentProperty, bool isCredential = false) :
                           base(hostingObject, name, isCredential)
                           
        {
            _defaultValueSet = false;
            _inheritFromParent = inheritformParentProperty;
        }

		#region RoyalPropertyBase overrides
        public override string GetKVStoreValue()
        {
            return ConvertValueToString( Value );
        }
        
        /// <summary>
        /// Stores even an unchanged string and drops the cache, so the next read decodes it again.
        /// </summary>
        public override void ForcedSetKVStoreValue(string value)
        {
            StoreValueInKVStore( value );
            _isInitialized = false;
        }

		public override void SetKVStoreValue(string value)
        {        
            // The cache is dropped even when the store is not written.
            if( _isInitialized == false || _value == null || ConvertValueToString(_value) != value )
            {
                StoreValueInKVStore( value );
            }
            _isInitialized = false;
        }

        #endregion

    }   
}
