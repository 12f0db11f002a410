using System;

namespace TaltaBex
{
    /// <summary>
    /// A string setting whose stored form is the encrypted text; plain text passes through the
    /// store's encryption events.
    /// </summary>
    public class RoyalPasswordProperty : RoyalProperty<string>
    {
        public RoyalPasswordProperty(RoyalBase hostingObject, string name) : base(hostingObject, name, true)
        {            
        }
        
        public RoyalPasswordProperty(RoyalBase hostingObject, string name, RoyalProperty<bool> inheritformParentProperty) : base(hostingObject, name, inheritformParentProperty, true)
        {
        }

        public override string Value 
		{
			get
			{	        
                // An inherited value returns the parent's stored string as it is, without raising
                // a decryption request.
                if(InheritFromParent == true && _hostingObject.ParentID != Guid.Empty )
                {
                    return DecodeKVString(_hostingObject.GetParent().GetPropertyValueByName(_propertyInfo.Name));
                }
                else
                {
                    RoyalEventArgs eventArgs = new RoyalEventArgs(_hostingObject);
                    eventArgs.EncryptedValue = base.Value;
                    eventArgs.DecryptedValue = string.Empty;
                    _hostingObject.GetStore().RaiseDecryptionRequested(eventArgs);
                    // If no handler fills DecryptedValue, an empty string is returned.
                    return eventArgs.DecryptedValue;
                }
			}
			set
			{        
                RoyalEventArgs eventArgs = new RoyalEventArgs(_hostingObject);
                eventArgs.DecryptedValue = value;
                eventArgs.EncryptedValue = string.Empty;
                _hostingObject.GetStore().RaiseEncryptionRequested(eventArgs);  
                
                // A cancelled encryption leaves the stored value unchanged.
                if(eventArgs.Cancel == false)
                {
                    base.Value = eventArgs.EncryptedValue;
                }
			}
		}   
    }
}
