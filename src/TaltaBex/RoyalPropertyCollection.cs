/*
 * Collection holding a private list of RoyalPropertyBase entries; the parameterless constructor
 * starts it as an empty list.
 */
using System.Collections.Generic;
using System.Security.Cryptography;

namespace TaltaBex
{
	public partial class RoyalPropertyCollection
	{
		#region Private Accessors

		private List<RoyalPropertyBase> Properties { get; set; }
		#endregion


		#region Construction and Destruction

		public RoyalPropertyCollection()
		{
			this.Properties = new List<RoyalPropertyBase>();
		}
		#endregion
	}
}
