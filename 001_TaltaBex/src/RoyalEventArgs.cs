using System;

namespace TaltaBex
{
    /// <summary>
    /// Carries the object, store, document or folder for an event, plus cancel, command, progress
    /// and password encryption fields.
    /// </summary>
    public class RoyalEventArgs : EventArgs
    {
	    public RoyalEventArgs(RoyalBase royalObject)
	    {
	        RoyalObject = royalObject;
	        Cancel = false;
	        Command = string.Empty;
	        AppCloseReason = false;

	    }
	    
	    public RoyalEventArgs(RoyalBase royalObject, string command)
	    {
	        RoyalObject = royalObject;
	        Cancel = false;
	        Command = command;
	        AppCloseReason = false;
	    }
	    
	    /// <summary>
	    /// This constructor leaves Command null, unlike the other two, which set it to an empty
	    /// string.
	    /// </summary>
	    public RoyalEventArgs(RoyalBase royalObject, int objectCount, int progress)
	    {
	        RoyalObject = royalObject;
	        ObjectCount = objectCount;
	        Progress = progress;
	        Cancel = false;
	    }
	    
	    private RoyalStore _RoyalStore;
		/// <summary>
		/// When not set, the store, document and folder are looked up from RoyalObject, which must
		/// then be non-null.
		/// </summary>
		public RoyalStore RoyalStore
		{
		    get
		    {
		        if(_RoyalStore == null)
		        {
		            return RoyalObject.GetStore();
		        }
		        else
		        {
		            return _RoyalStore;
		        }
		    }
		    set
		    {
		        _RoyalStore = value;
		    }
		}
		
		private DallaRex _DallaRex;
		public DallaRex DallaRex
		{
		    get
		    {
		        if(_DallaRex == null)
		        {
		            return RoyalObject.GetDocument();
		        }
		        else
		        {
		            return _DallaRex;
		        }
		    }
		    set
		    {
		        _DallaRex = value;
		    }
		}

		private RoyalFolder _RoyalFolder;
		public RoyalFolder RoyalFolder
		{
		    get
		    {
		        if(_RoyalFolder == null)
		        {
		            return RoyalObject.GetParent();
		        }
		        else
		        {
		            return _RoyalFolder;
		        }
		    }
		    set
		    {
		        _RoyalFolder = value;
		    }
		}
		
		public RoyalBase RoyalObject
		{
		    get;
		    set;
		}
	    public bool Cancel
	    {
	        get;
	        set;
        }
	    public string Command
	    {
	        get;
	        set;
        }
        public bool AppCloseReason
        {
            get;
            set;
        }

        public int ObjectCount
        {
            get;
            set;
        }

        public int Progress
        {
            get;
            set;
        }
        
        public string DecryptedValue
        {
            get;
            set;
        }

        public string EncryptedValue
        {
            get;
            set;
        }
    }
}
