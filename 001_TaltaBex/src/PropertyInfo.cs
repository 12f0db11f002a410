using System;

namespace TaltaBex
{
    /// <summary>
    /// Display metadata for a property; CompareFunction orders by category, then sort order, then
    /// common field, then friendly name.
    /// </summary>
    public class PropertyInfo
    {
        protected string _friendlyName;

	    public static int CompareFunction(PropertyInfo x, PropertyInfo y)
	    {
		    // A null entry sorts before any non-null entry.
		    if (x == null) 
		    {
			    if (y == null)
			    {
				    return 0; //both null
			    }
			    else
			    {
				    return -1; //x is null y is not
			    }
		    }
		    else //x is not null
		    {
			    if (y == null) //y is null
			    {
				    return 1; //x is not null, y is
			    }
		    }
		
		    int rc = x.Category.CompareTo(y.Category);
		
		    if(rc == 0 )
		    {
			    rc = x.SortOrder.CompareTo(y.SortOrder);
			    if(rc == 0 )
			    {
				    rc = x.IsCommonField.CompareTo(y.IsCommonField);
				    if(rc == 0 )
				    {				    
					    rc = x.FriendlyName.CompareTo(y.FriendlyName); 				
				    }
			    }
		    }	
		    return rc;
	    }

	    public PropertyInfo()
	    {
	        Name = string.Empty;
	        _friendlyName = string.Empty;
	        Category = "General";
	        SortOrder = 0;
	        IsCommonField = false;
	        IsHiddenProperty = false;
	    }
	    
	    public string Name
	    {
	        get;
	        set;
	    }
	    
	    public string FriendlyName 
	    {
	        get
	        { 
	            // An empty friendly name falls back to Name.
	            if(_friendlyName == string.Empty) 
	            {
	                return Name;
	            }
	            else
	            {
	                return _friendlyName;
	            }
	        }
	        set
	        {
				_friendlyName = value;
	        }
	    }
	    
	    public string Category
	    {
	        get;
	        set;
	    }
	    
	    public int SortOrder
	    {
	        get;
	        set;
	    }
	    
	    public bool IsCommonField
		{
			get;
			set;
		}
	    
	    public bool IsHiddenProperty
		{
			get;
			set;
		}
    }
}
