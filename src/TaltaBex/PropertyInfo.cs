using System;
using System.Reflection;

namespace TaltaBex
{
	/// <summary>
	/// Display metadata for a property; CompareFunction orders by category, then sort order, then
	/// common field, then friendly name.
	/// </summary>
	public partial class PropertyInfo
	{
		protected string _friendlyName;

		#region Construction and Destruction

		/// <summary>
		/// Orders by Category, then SortOrder, then IsCommonField with false first, then
		/// FriendlyName. A null sorts before any non-null value.
		/// </summary>
		public static int CompareFunction(PropertyInfo x, PropertyInfo y)
		{
			if (x == null)
			{
				if (y == null)
				{
					// Both are null, so they are equel
					return 0;
				}
				// Y is greater
				return -1;
			}
			else
			{
				// X is not null
				if (y == null)
				{
					// X is greater
					return 1;
				}
				// No null value, probe if we are in the same category
				int result = x.Category.CompareTo(y.Category);

				if (result == 0)
				{
					// Same category, probe if we have the same order
					result = x.SortOrder.CompareTo(y.SortOrder);
					if (result == 0)
					{
						// Same sort order too, probe wether they are common or not
						result = x.IsCommonField.CompareTo(y.IsCommonField);
						if (result == 0)
						{
							// Both are same, so compare the name
							return x.FriendlyName.CompareTo(y.FriendlyName);
						}
					}
				}
				return result;
			}
		}

		public PropertyInfo()
		{
			this.Name = String.Empty;
			this._friendlyName = String.Empty;
			this.Category = "General";
			this.SortOrder = 0;
			this.IsCommonField = false;
			this.IsHiddenProperty = false;
			this.IsPasswordProperty = false;
		}
		#endregion


		#region Public Accessors

		public string Name { get; set; }
		/// <summary>
		/// An empty friendly name falls back to Name, so setting it to String.Empty reverts to the
		/// key.
		/// </summary>
		public string FriendlyName { get { return (_friendlyName == String.Empty ? Name : _friendlyName); } set { _friendlyName = value; } }
		public string Category { get; set; }
		public int SortOrder { get; set; }
		public bool IsCommonField { get; set; }
		public bool IsHiddenProperty { get; set; }
		public bool IsPasswordProperty { get; set; }
		#endregion

	}
}
