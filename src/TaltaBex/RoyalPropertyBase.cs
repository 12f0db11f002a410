using System;


namespace TaltaBex
{
	/// <summary>
	/// RoyalPropertyBase - base class for the Properties of a RoyalObject
	/// </summary>
	/// <remarks>
	/// Base for one typed setting stored as a string in its host's key-value store; metadata lives
	/// in a shared PropertyInfo.
	/// </remarks>
	public partial class RoyalPropertyBase {
		#region Constants

		/// <summary>
		/// NullDate - a date which is used internally instead of a NULL date
		/// </summary>
		public static DateTime NullDate { get { return new DateTime(1900, 1, 1, 0, 0, 0); } }

		/// <summary>
		/// NullGuid - a invalid Guid instead of a NULL Guid
		/// </summary>
		public static Guid NullGuid { get { return Guid.Empty; } }

		/// <summary>
		/// NullNumber - an internal number instead of a NULL number
		/// </summary>
		public static byte NullNumber { get { return 0; } }
		#endregion


		#region Protected Members

		/// <summary>
		/// The owning object whose key/value store holds the string form of this property.
		/// </summary>
		protected RoyalBase _hostingObject;
		protected bool _isInitialized;
		protected PropertyInfo _propertyInfo;
		protected bool _isHiddenProperty;
		protected bool _isModified;
		protected bool _skipIsModifiedCheck;

		#endregion


		#region Public Methods

		public PropertyInfo GetPropertyInfo()
		{
			return this._propertyInfo;
		}
		#endregion


		#region Public Accessors
		public string Key { get; set; }
		public string Name { get { return _propertyInfo.Name; } set { _propertyInfo.Name = value; } }
		public string FriendlyName { get { return _propertyInfo.FriendlyName; } set { _propertyInfo.FriendlyName = value; } }
		public int SortOrder { get { return _propertyInfo.SortOrder; } set { _propertyInfo.SortOrder = value; } }
		public string Category { get { return _propertyInfo.Category; } set { _propertyInfo.Category = value; } }
		public bool IsCommonField { get { return _propertyInfo.IsCommonField; } set { _propertyInfo.IsCommonField = value; } }
		public bool IsHiddenProperty { get { return _propertyInfo.IsHiddenProperty; } set { _propertyInfo.IsHiddenProperty = value; } }
		public bool IsCredential { get; set; }
		public bool IsModified { get { return _isModified; } }
		public bool SkipIsModifiedCheck { get { return _skipIsModifiedCheck; } set { _skipIsModifiedCheck = value; } }
		#endregion


		#region Construction and Destruction

		/// <summary>
		/// Constructor for a RoyalProperty which has to reference the hosting RoyalObject and the name of the Property
		/// </summary>
		/// <param name="hostingObject"></param>
		/// <param name="name"></param>
		protected RoyalPropertyBase(RoyalBase hostingObject, string name, bool isPassword = false)
		{
			// PropertyInfo must exist before the accessors below are used, since Name, Category
			// and the others forward to it.
			this._propertyInfo = new PropertyInfo();
			this._propertyInfo.Name = name;
			this._hostingObject = hostingObject;
			this._isInitialized = false;
			this._isModified = false;
			this._skipIsModifiedCheck = false;
			this.IsCredential = isPassword;

			// Register us at our hosting object
			this._hostingObject.RegisterProperty(this, name, isPassword);
		}
		#endregion


		#region Abstract Members
		/// <summary>
		/// Base versions throw unless a derived class overrides them;
		/// RoyalProperty&lt;ValueType&gt; does.
		/// </summary>
		public virtual string GetKVStoreValue()
		{
			return string.Empty;
		}

		public virtual void SetKVStoreValue(string value)
		{
			throw new Exception("Function must be implemented in derived class if used");
		}

		public virtual void ForcedSetKVStoreValue(string value)
		{
			throw new Exception("Function must be implemented in derived class if used");
		}

		public virtual bool CheckIfStringIsValidValue(string value)
		{
			throw new Exception("Function must be implemented in derived class if used");
		}

		/// <summary>
		/// Clearing _isInitialized forces the next read to decode the value again from the
		/// key/value store.
		/// </summary>
		public virtual void Reinitialize()
		{
			this._isInitialized = false;
			this._isModified = false;
		}

		public virtual string IsThereAValue
		{
			get
			{
				return "No";
			}
		}
		#endregion
	}
}
