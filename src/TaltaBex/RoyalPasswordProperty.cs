/*
 * String setting whose reads and writes pass through the store's decryption and encryption events,
 * and handlers may replace the value in the event arguments. When inheritance is on and a parent
 * exists, a read decodes the parent's property text and raises no decryption.
 */
using System;
using System.Runtime.InteropServices;

namespace TaltaBex
{
	public partial class RoyalPasswordProperty : RoyalProperty<string>
	{	
		#region Construction

		public RoyalPasswordProperty(RoyalBase hostingObject, string name)
			: base(hostingObject, name, true)
		{
			this._propertyInfo.IsPasswordProperty = true;
		}

		public RoyalPasswordProperty(RoyalBase obj, string name, RoyalProperty<bool> parent)
			: base(obj, name, parent, true)
		{
			this._propertyInfo.IsPasswordProperty = true;
		}
		#endregion


		#region Public Accessors
		public override string Value
		{
			get
			{
				if (this.InheritFromParent && this._hostingObject.ParentID != System.Guid.Empty)
				{
					return DecodeKVString(this._hostingObject.GetParent().GetPropertyValueByName(_propertyInfo.Name));
				}
				else
				{
					RoyalEventArgs e = new RoyalEventArgs(this._hostingObject);
					e.EncryptedValue = base.Value;
					e.DecryptedValue = base.Value;
					// Both fields start as the stored text, so if no handler changes
					// DecryptedValue the stored text is returned unchanged.
					this._hostingObject.GetStore().RaiseDecryptionRequested(e);
					return e.DecryptedValue;
				}
			}

			set
			{
				RoyalEventArgs e = new RoyalEventArgs(this._hostingObject);
				e.DecryptedValue = value;
				e.EncryptedValue = value;
				this._hostingObject.GetStore().RaiseEncryptionRequested(e);
				// A handler that sets Cancel leaves the stored value as it was.
				if (!e.Cancel)
				{
					base.Value = e.EncryptedValue;
				}
			}
		}
		#endregion
	}
}
