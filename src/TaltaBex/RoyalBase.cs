/*
 * Holds a stored object's properties as name-to-string pairs in KeyValueStore, with typed property
 * objects registered by name to read and write them. Save and UpdateSavedToDiskStatus snapshot the
 * store into LastSavedKeyValueStore, and IsModified compares the two. Tree navigation looks up
 * ParentID in the owning RoyalStore one level at a time, and GetDocument caches the first DallaRex
 * found above the object. Duplicate and copy routines write raw strings into another object's
 * store and then reinitialize its properties. The credential members branch on the concrete
 * subclass and its mode number, resolving credentials by ID or name through the store and, when
 * asked, raising a prompt event on the store. The constructor must create every dictionary before
 * any property object is built, and it calls InitializeProperties last.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TaltaBex
{
	public partial class RoyalBase
	{
        #region PLEASE DO NOT REMOVE THESE LINES!!!

        /// <summary>
        /// ObjectType returns this name. The constructor stores ObjectType under the
        /// "RoyalObjectType" key, and DuplicateObject uses it to ask the store for a new object of
        /// the same kind. Subclasses override the virtual accessors rather than these constants.
        /// </summary>
        public const string ObjectTypeName = "RoyalBase";
        public const string ObjectTypeFullName = "Base Object";
        public const string ObjectTypeShortName = "Base Object";

        #endregion PLEASE DO NOT REMOVE THESE LINES!!!

        #region Object Variables

        /// <summary>
        /// Typed property named "ParentID" with a default of Guid.Empty, which the tree functions
        /// treat as having no parent. The ParentID accessor below wraps it and also invalidates the
        /// cached documents.
        /// </summary>
        private RoyalProperty<Guid> _parentID;
        /// <summary>
        /// Cached result of GetDocument; null means it has not been looked up yet or no document
        /// was found. The ParentID setter and InitRequiredFileds reset it.
        /// </summary>
        private DallaRex _dallaRex;

        /// <summary>
        /// Store that owns this object, set once by the constructor. Parent lookups, ID cache
        /// updates, credential searches, object creation and the current user name all go through
        /// it.
        /// </summary>
        protected RoyalStore _royalStore = null;
        /// <summary>
        /// Current value of every property as a string, keyed by property name. IsModified looks up
        /// registered properties under their Name here. Save writes every entry, and the copy
        /// routines read and write entries directly.
        /// </summary>
        public Dictionary<string, string> KeyValueStore = null;

        /// <summary>
        /// Snapshot of KeyValueStore taken by UpdateSavedToDiskStatus. While it is empty, for
        /// example before the first save, IsModified reports true for any unskipped registered
        /// property that has an entry in KeyValueStore.
        /// </summary>
        public Dictionary<string, string> LastSavedKeyValueStore = null;
        /// <summary>
        /// Values staged by SetTemporaryValue and SetTemporaryValues. BeginTemporaryMode and
        /// EndTemporaryMode clear it only when their flag argument is true. Otherwise entries
        /// survive across temporary sessions.
        /// </summary>
        public Dictionary<string, string> TemporaryKeyValueStore = null;
        /// <summary>
        /// Every registered property by name, filled by RegisterProperty. The category, listing,
        /// reinitialize, by-name get and set, and IsModified routines all enumerate or index this
        /// dictionary.
        /// </summary>
        public Dictionary<string, RoyalPropertyBase> RegisteredProperties = null;
        /// <summary>
        /// Subset of RegisteredProperties for passwords. The by-name getter and setter check it
        /// first, so these properties are read and written through Value instead of the raw store
        /// string.
        /// </summary>
        public Dictionary<string, RoyalPasswordProperty> RegisteredPasswordProperties = null;

        #endregion Object Variables

        /// <summary>
        /// Maps the string ObjectSpecialUsage to the enum and back. "Template" pairs with
        /// DefaultSetting and the empty string pairs with None. Every other value uses the enum
        /// member name, so setting PluginOverride stores "PluginOverride" and reading that string
        /// returns PluginOverride.
        /// </summary>
        public ObjectSpecialUsages SpecialUsage
        {
            get {
                switch (ObjectSpecialUsage)
                {
                    case "Template":
                        return ObjectSpecialUsages.DefaultSetting;
                    case "":
                        return ObjectSpecialUsages.None;
                    default:
                        // Enum.Parse is case-sensitive here because ignoreCase is false. A stored
                        // string that does not match a member name exactly throws
                        // ArgumentException, and a null ObjectSpecialUsage reaches this branch and
                        // throws ArgumentNullException.
                        return (ObjectSpecialUsages)Enum.Parse(typeof(ObjectSpecialUsages), ObjectSpecialUsage, false);
                }
            }
            set
            {
                // Inverse of the getter, so every value set here reads back as the same enum
                // member. None is stored as an empty string rather than "None".
                switch (value)
                {
                    case ObjectSpecialUsages.None:
                        ObjectSpecialUsage = String.Empty;
                        break;
                    case ObjectSpecialUsages.DefaultSetting:
                        ObjectSpecialUsage = "Template";
                        break;
                    default:
                        ObjectSpecialUsage = value.ToString();
                        break;
                }
            }
        }

		#region Accessor Functions

        //
        // returns the document to which this root object belongs
        //
        public virtual DallaRex GetDocument()
        {
            // The document is cached after the first successful lookup. Anything that moves the
            // object in the tree must reset _dallaRex, as the ParentID setter does, or a
            // stale document is returned.
            if (_dallaRex == null)
            {
                // The parent chain is walked one GetParent lookup at a time. For an object in
                // folder F inside document D, the first lookup gives F, which is not a DallaRex,
                // so F.GetParent gives D. The loop stops there and D is cached. If the chain ends
                // without a DallaRex, nothing is cached and null is returned.
                RoyalFolder parentFolder = null;

                // get the parent
                parentFolder = GetParent();

                // A root object with no parent returns null. Because null is what the cache holds,
                // the lookup runs again on every call until the object gets a parent.
                if (parentFolder == null)
                {
                    _dallaRex = null;
                    return null;
                }

                // until a document is found
                while( parentFolder is DallaRex == false )
                {
                    // and the parent is not a document get the parent's parent
                    parentFolder = parentFolder.GetParent();

                    // stop if we have no more levels
                    if (parentFolder == null)
                        break;
                }

                // if no document found exit
                if (parentFolder != null)
                    _dallaRex = (DallaRex)parentFolder;
            }

            // return the document
            return _dallaRex;
        }

        /// <summary>
        /// Returns the store passed to the constructor. The credential members use it for lookups
        /// by ID and by name and for raising the credential prompt.
        /// </summary>
        public RoyalStore GetStore()
        {
            return _royalStore;
        }

        /// <summary>
        /// Holds whatever object a caller attaches. No member of this class reads or writes it.
        /// </summary>
        public object ObjectState { get; set; }

        /// <summary>
        /// The constructor calls this virtual property, so the "RoyalObjectType" entry receives the
        /// most-derived override even though the subclass constructor has not yet run.
        /// </summary>
        public virtual string ObjectType
		{
			get { return ObjectTypeName; }
		}

        /// <summary>
        /// ListInfoObjectType returns this value, so it is the type text shown in list rows.
        /// </summary>
        public virtual string ObjectTypeFull
        {
            get { return ObjectTypeFullName; }
        }

        public virtual string ObjectTypeShort
        {
            get { return ObjectTypeShortName; }
        }

        /// <summary>
        /// The base object has no hierarchy of its own, so it reports just its type name.
        /// </summary>
        public virtual string ObjectTypeHirachy
        {
            get { return ObjectTypeName; }
        }

        /// <summary>
        /// The base object sorts at 0. Subclasses override this to take a different position.
        /// </summary>
        public virtual int RoyalObjectTypeSortOrder
        {
            get { return 0; }
        }


        // get or set the parent ID
        public Guid ParentID {
            // Reads the typed property. Guid.Empty means the object has no parent, and
            // GetPrevObjectID and GetNextObjectID return Guid.Empty early in that case.
            get { return this._parentID.Value; }
            // Storing a new parent changes the document that GetDocument would find. The setter
            // therefore clears this object's cache first and, for a folder, the cache of every
            // object returned by GetChildren(true, IncludeTrashcan), because their cached
            // documents were found through this folder's old chain.
            set
            {
                this._parentID.Value = value;
                
                // reset the cached document
                _dallaRex = null;

                // reset the documents of all childs (if any)
                if (this is RoyalFolder)
                {
                    foreach (RoyalBase rb in (this as RoyalFolder).GetChildren(true, ObjectScopes.IncludeTrashcan))
                    {
                        rb._dallaRex = null;
                    }
                }
            }
        }

        /// <summary>
        /// Plain timestamp that callers set and read. No member of this class reads it.
        /// </summary>
        public DateTime StartTime
        {
            get;
            set;
        }

        public DateTime EndTime
        {
            get;
            set;
        }

        /// <summary>
        /// Only BeginTemporaryMode and EndTemporaryMode change this. It is a single flag, not a
        /// depth count, so an inner EndTemporaryMode call switches it off for any enclosing
        /// temporary session as well.
        /// </summary>
        public bool TemporaryMode
        {
            get;
            private set;
        }

		#endregion Accessor Functions

		#region Initializing Functions

		/// <summary>
		/// Creates the object's storage for the given store. All four dictionaries must exist
		/// before the property objects are built, because each property receives this object. The
		/// first store entry records the object type. ParentID, PermissionGroups and IsAdHoc are
		/// created next, and InitializeProperties runs last.
		/// </summary>
		public RoyalBase(RoyalStore royalStore)
		{
			_royalStore = royalStore;

			// allocate memory for the storage
			this.KeyValueStore = new Dictionary<string, string>();

			// set default values							
			this.KeyValueStore["RoyalObjectType"] = this.ObjectType;

			// These dictionaries are allocated before any RoyalProperty is constructed, so
			// registration and property defaults have somewhere to go.
			this.LastSavedKeyValueStore = new Dictionary<string, string>();
            this.TemporaryKeyValueStore = new Dictionary<string, string>();
            this.RegisteredProperties = new Dictionary<string, RoyalPropertyBase>();
            this.RegisteredPasswordProperties = new Dictionary<string, RoyalPasswordProperty>();

			// initialize register variables
            this._parentID = new RoyalProperty<Guid>(
                obj: this,
                name: "ParentID",
                allowsNull: false)
            {
                DefaultValue = Guid.Empty,
                Category = "Miscellaneous",
                FriendlyName = "Parent ID",
                SortOrder = 20
            };

            // Hidden property, so GetAllPropertyNames never lists it. GetAllCategories still
            // includes its category.
            _permissionGroups = new RoyalProperty<string>(this, "PermissionGroups", false)
            { 
                DefaultValue = string.Empty,
                IsHiddenProperty = true
            };

            // Hidden like PermissionGroups. It defaults to false, sits in the Miscellaneous
            // category and has sort order 99.
            _isAdHoc = new RoyalProperty<bool>(this, "IsAdHoc", false)
            {
                DefaultValue = false,
                Category = "Miscellaneous",
                SortOrder = 99,
                IsHiddenProperty = true
            };

			// Runs last, after every dictionary and the three properties above exist.
			InitializeProperties();
		}
        /// <summary>
        /// This sets the required fields for each set of information.  This is for the base object
        /// For each object get/set page for the first item put as baseobject.xxx(rest of statement) where xxx is
        /// the object type without the .cs  (example for folder the first line will be baseobject.InitRequiredFileds();
        /// </summary>
		public virtual void InitRequiredFileds()
		{
			// Gives a brand-new object its identity: a fresh Guid, an empty name, and creation and
			// modification stamps from the store's current user name. It also resets the cached
			// document and sets the position to 0. Subclasses call this before setting their own
			// required fields.
			this.ID = Guid.NewGuid();
			this.Name = string.Empty;
			// The chained assignment reads DateTime.Now once, so Created and Modified receive
			// exactly the same value.
			this.Created = this.Modified = DateTime.Now;
            this.CreatedBy = _royalStore.CurrentUserName;
            this.ModifiedBy = _royalStore.CurrentUserName;
            // Clears any cached document so the next GetDocument call walks the tree from the new
            // parent chain.
            this._dallaRex = null;
            this.PositionNr = 0;
		}

		#endregion Initializing Functions

        #region Key Value Store Functions

        /// <summary>
        /// Runs the getter with TemporaryMode switched on and returns its result. If the getter
        /// throws, the mode is switched off and the same exception is rethrown. The mode always
        /// ends without clearing TemporaryKeyValueStore, so staged values stay available for later
        /// calls.
        /// </summary>
        public T TemporaryGet<T>(Func<T> getterFunction)
        {
            T result = default(T);

            // this will make sure we do not accidentally take the db values
            // Call to Get() in our Getter function
            try
            {
                // begin temporary mode
                BeginTemporaryMode();

                // call function
                result = getterFunction();
            }
            catch (Exception)
            {
                // in either case return from temporary mode
                EndTemporaryMode();

                // A bare throw keeps the original exception and its stack trace instead of
                // starting a new trace here.
                throw;
            }

            // in either case return from temporary mode
            EndTemporaryMode();

            return result;
        }

        /// <summary>
        /// Same bracket as TemporaryGet for an action with no result: the mode is on during the
        /// call and off afterwards, whether the action returns or throws.
        /// </summary>
        public void TemporaryAction(Action action)
        {
            // this will make sure we do not accidentally take the db values
            // Call to Get() in our Getter function
            try
            {
                // begin temporary mode
                BeginTemporaryMode();

                // call function
                action();
            }
            catch (Exception)
            {
                // in either case return from temporary mode
                EndTemporaryMode();

                throw;
            }

            // in either case return from temporary mode
            EndTemporaryMode();
        }

        /// <summary>
        /// Switches the flag on. With initKeyValueStore true it also discards staged values, so
        /// only values set after this call remain. The default keeps values staged earlier.
        /// </summary>
        public void BeginTemporaryMode(bool initKeyValueStore = false)
        {
            TemporaryMode = true;

            if (initKeyValueStore)
            {
                TemporaryKeyValueStore.Clear();
            }
        }

        /// <summary>
        /// Switches the flag off. Staged values are discarded only when clearKeyValueStore is true.
        /// </summary>
        public void EndTemporaryMode(bool clearKeyValueStore = false)
        {
            TemporaryMode = false;

            if (clearKeyValueStore)
            {
                TemporaryKeyValueStore.Clear();
            }
        }

        /// <summary>
        /// Uses the indexer, so a repeated key replaces the earlier value instead of throwing. This
        /// works whether or not temporary mode is on.
        /// </summary>
        public void SetTemporaryValue(string key, string value)
        {
            TemporaryKeyValueStore[key] = value;
        }

        /// <summary>
        /// Copies every pair through SetTemporaryValue, so keys already staged are overwritten.
        /// Keys absent from keyValues are left as they were.
        /// </summary>
        public void SetTemporaryValues(Dictionary<string, string> keyValues)
        {
            foreach (string key in keyValues.Keys)
            {
                SetTemporaryValue(key, keyValues[key]);
            }
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for an absent key, so callers check
        /// KeyValueStoreContainsKey first when the key may be missing.
        /// </summary>
        public string KeyValueStoreGet(string key) {return KeyValueStore[key];}

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the key already exists. Use KeyValueStoreSet
        /// to overwrite.
        /// </summary>
        public void KeyValueStoreAdd(string key, string value) { KeyValueStore.Add(key,value); }
		/// <summary>
		/// Overwrites or adds a value. When the ID is replaced on an object that already has one,
		/// both strings are parsed as Guids and the store's object cache is re-keyed from the old
		/// ID to the new one before the new value is written. A string that is not a Guid throws
		/// FormatException before anything changes.
		/// </summary>
		public void KeyValueStoreSet(string key, string value)
		{
            if (key == "ID" && KeyValueStore.ContainsKey("ID"))
            {

                var oldId = Guid.Parse(KeyValueStore["ID"]);
                var newId = Guid.Parse(value);

                // This runs before the write below, so the old ID is still in KeyValueStore while
                // the cache is updated. Setting the first ID skips this step because the key does
                // not exist yet.
                _royalStore.RoyalObjectCacheUpdateID(oldId, newId);
            }

            KeyValueStore[key] = value;
        }
        public bool KeyValueStoreContainsKey(string key) { return KeyValueStore.ContainsKey(key); }
        /// <summary>
        /// Writes the ID string directly, so unlike KeyValueStoreSet it does not re-key the store's
        /// object cache. It then calls Reinitialize on the property registered as "ID"; if no such
        /// property is registered, the indexer throws KeyNotFoundException.
        /// </summary>
        public void KeyValueStoreChangeID(Guid id)
        {
            KeyValueStore["ID"] = id.ToString();

            // reinitialize id property
            RegisteredProperties["ID"].Reinitialize();
        }

        /// <summary>
        /// Returns the dictionary's live key collection, not a copy. Changing KeyValueStore while
        /// enumerating these keys throws InvalidOperationException.
        /// </summary>
        public Dictionary<string, string>.KeyCollection KeyValueStoreGetKeys() {
            return KeyValueStore.Keys; 
        }

        /// <summary>
        /// Adds the property under the given name. Dictionary.Add throws ArgumentException for a
        /// duplicate name. With isPassword true, the property must be a RoyalPasswordProperty, or
        /// the cast throws InvalidCastException after it has already been added to
        /// RegisteredProperties.
        /// </summary>
        public void RegisterProperty(
            RoyalPropertyBase property,
            string name,
            bool isPassword = false)
        {
            RegisteredProperties.Add(name,property);

            if (isPassword)
                RegisteredPasswordProperties.Add(name, (RoyalPasswordProperty)property);
        }
        
        /// <summary>
        /// Collects each distinct category once, in the order the dictionary enumerates the
        /// properties. Hidden properties count here, so a category whose only properties are hidden
        /// is still returned.
        /// </summary>
        public List<string> GetAllCategories()
        {
            var categories = new List<string>();

            foreach (var prop in RegisteredProperties.Values)
            {
                if ( !categories.Contains(prop.Category) )
                    categories.Add(prop.Category);
            }

            return categories;
        }

        /// <summary>
        /// Builds a PropertyInfo for each visible registered property. It optionally keeps only
        /// common fields and only one category, where the empty string means every category. For
        /// example, with categoryFilter "Miscellaneous", ParentID is kept and IsAdHoc is dropped
        /// because it is hidden. The survivors are sorted by PropertyInfo.CompareFunction.
        /// </summary>
        public List<PropertyInfo> GetAllPropertyNames(
            string categoryFilter = "",
            bool limitToCommonFields = false)
        {
            var props = new List<PropertyInfo>();

            foreach (var prop in RegisteredProperties.Values)
            {
                // limit to common fields (name, description, custom fields)
                if (limitToCommonFields && !prop.IsCommonField)
                    continue;

                // hide any property the property is flagged to be hidden
                if (prop.IsHiddenProperty)
                    continue;

                // get category
                // limit to a category
                // hide any parent category property that's not in the limited categories
                if (categoryFilter != "")
                {
                    // String inequality is ordinal, so the filter must match the category's case
                    // exactly.
                    if (prop.Category != categoryFilter)
                        continue;
                }

                props.Add(prop.GetPropertyInfo());
            }

            // Sorting happens after filtering, so the order depends only on the returned
            // properties and not on the dictionary order.
            props.Sort(PropertyInfo.CompareFunction);

            return props;
        }

        /// <summary>
        /// Calls Reinitialize on every registered property. The copy routines call this after
        /// writing raw strings into KeyValueStore, bypassing the property setters.
        /// </summary>
        public void ReInitializeAllProperties()
        {
            foreach (RoyalPropertyBase rp in RegisteredProperties.Values)
            {
                rp.Reinitialize();
            }
        }

        /// <summary>
        /// This is used to determine if a value is specified for this record.  Where the GetPropertyValueByName
        /// can get a value from the parent object.  This is used sometimes to determine if a setting is specified
        /// where the GetPropertyValueByName will always get something.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string GetPropertyIsThereAValueByName(string name)
        {
            // Returns the property's own IsThereAValue string rather than a value that may come
            // from a parent object. An unregistered name throws KeyNotFoundException.
            return RegisteredProperties[name].IsThereAValue;
        }

        /// <summary>
        /// Password properties are read through Value. All others return their raw store string
        /// through GetKVStoreValue. A name that is in neither dictionary throws
        /// KeyNotFoundException from the RegisteredProperties indexer.
        /// </summary>
        public string GetPropertyValueByName(string name)
        {
            // passwords need special care, because they might already be processed/protected
            if (RegisteredPasswordProperties.ContainsKey(name))
            {
                // grab value from property and grab specific value
                // e.g. protected for protected value, or original value otherwise
                return RegisteredPasswordProperties[name].Value;
            }

            return RegisteredProperties[name].GetKVStoreValue();
        }

        /// <summary>
        /// Validates the string with the property's CheckIfStringIsValidValue first, and returns
        /// false with nothing changed if it fails. Valid passwords go through the Value setter and
        /// all others through SetKVStoreValue. An unregistered name throws KeyNotFoundException
        /// instead of returning false.
        /// </summary>
        public bool SetPropertyValueByName(string name, string value)
        {
            // check if value is a valid value by running the set method on a temp property
            // if this fails to set the value return false
            if (RegisteredProperties[name].CheckIfStringIsValidValue(value))
            {
                // passwords need special care, because they might already be processed/protected
                if (RegisteredPasswordProperties.ContainsKey(name))
                {
                    // simply set the property value, not store value
                    RegisteredPasswordProperties[name].Value = value;
                    
                    return true;
                }   

                RegisteredProperties[name].SetKVStoreValue(value);

                return true;
            }
            
            return false;
        }

		#endregion Key Value Store Functions

        #region FileIO Functions


		// this is called when this Object is to be saved to the disk. save any
		// values stored in this object into the document for later
		// writing to the disk
		internal virtual void Save(List<DocumentKeyValuePair> kvpList)
		{
			// Appends one pair per store entry, each tagged with this object's ID as a string. An
			// object with three entries adds three pairs. The caller's list is not cleared, so
			// several objects can be saved into the same list.
			foreach (KeyValuePair<string, string> kvp in KeyValueStore)
			{
                kvpList.Add(new DocumentKeyValuePair() { ObjectID = ID.ToString(), Key = kvp.Key, Value = kvp.Value });
            }
		}

		// this is called when the file is written to the disk,
        // this informs the object that it has been written to the disk, 
        // it must be able to determine from now on which fields are the same
        // or different from the data on the disk
		public virtual void UpdateSavedToDiskStatus()
		{
			// clear the status
			ClearSavedToDiskStatus();

			// save all previously modified flags
			foreach (KeyValuePair<string, string> kvp in KeyValueStore)
			{
				// The ClearSavedToDiskStatus call before this loop is required. Without it, Add
				// would throw ArgumentException on the second save for any key already in the
				// snapshot.
				LastSavedKeyValueStore.Add(kvp.Key, kvp.Value);
            }
		}

		public void ClearSavedToDiskStatus()
		{
			// After this runs, IsModified treats every unskipped registered property that has an
			// entry in KeyValueStore as changed until the next UpdateSavedToDiskStatus.
			LastSavedKeyValueStore.Clear();
		}

		public bool IsModified()
		{
			// Leaves out properties flagged SkipIsModifiedCheck.
			return IsModified(false);
		}
        
		/// <summary>
		/// Checks only registered properties that have an entry in KeyValueStore. It reports true
		/// on the first one that is missing from the snapshot or differs from it by ordinal string
		/// comparison. For example, a saved Name of "A" and a current Name of "B" returns true.
		/// Store keys with no registered property are never compared.
		/// </summary>
		public virtual bool IsModified(bool includeSkippedProperties)
		{
            foreach(RoyalPropertyBase rpProp in RegisteredProperties.Values)
            {
                if (includeSkippedProperties || rpProp.SkipIsModifiedCheck == false)
                {
                    if (KeyValueStore.ContainsKey(rpProp.Name))
                    {
                        if (LastSavedKeyValueStore.ContainsKey(rpProp.Name) == false)
                        {
                            return true;
                        }
                        if (LastSavedKeyValueStore[rpProp.Name] != KeyValueStore[rpProp.Name])
                        {
                            return true;
                        }
                    }
                }

            }

            return false;
		}

		/// <summary>
		/// Counts every store entry, including the "RoyalObjectType" entry the constructor adds.
		/// </summary>
		public int GetNumberOfAttributes()
		{
			return KeyValueStore.Count;
		}

        #endregion FileIO Functions

		#region Capabilities

        /// <summary>
        /// Among the capability members in this region, the base object answers false for every one
        /// except CanRename. Subclasses override the ones that apply to them.
        /// </summary>
        public virtual bool HasChildren
        {
            get { return false; }
        }
        public virtual bool HasSibling
        {
            get { return false; }
        }

        /// <summary>
        /// Rebuilds the image list on every read. The result is true when CustomImageList yields
        /// entries, or when that list is empty and CustomImage is non-empty, as GetCustomImages
        /// decides.
        /// </summary>
        public bool HasCustomImage
        {
            get
            {
                return (GetCustomImages().Count > 0);
            }
        }

        public virtual bool CanAddConnection
        {
            get { return false; }
        }

        public virtual bool CanAddFolder
        {
            get { return false; }
        }

        public virtual bool CanAddConfigElement
        {
            get { return false; }
        }
        public virtual bool CanAdvancedEdit
        {
            get { return false; }
        }
		public virtual bool CanConnect
		{
			get { return false; }
		}
		public virtual bool CanDelete
		{
            get { return false; }
		}
		public virtual bool CanDuplicate
		{
			get { return false; }
		}
        public virtual bool CanEdit
		{
            get { return false; }
		}
        public virtual bool CanHaveChildren
		{
            get { return false; }
		}
        /// <summary>
        /// Renaming is the only capability the base object allows by default.
        /// </summary>
        public virtual bool CanRename
        {
            get { return true; }
        }
        public virtual bool CanSort
        {
            get { return false; }
        }
		/// <summary>
		/// Unlike the other capabilities this is a method, so overrides can compute the answer on
		/// each call.
		/// </summary>
		public virtual bool CanRefresh()
		{
			return false;
        }

        /// <summary>
        /// IsInTrash returns false for an object whose IsTrash is true, so the trashcan itself
        /// never counts as being in the trash.
        /// </summary>
        public virtual bool IsTrash
        {
            get { return false; }
        }
        /// <summary>
        /// Unlike the other capability members this is settable, and the base stores whatever value
        /// callers assign.
        /// </summary>
        public virtual bool IsConnected
        {
            get;
            set;
        }

        /// <summary>
        /// Reads through SpecialUsage, so a stored "Template" gives true, and an unparseable
        /// ObjectSpecialUsage string throws here as well.
        /// </summary>
        public virtual bool IsDefaultSetting
        {
            get { 
                return SpecialUsage == ObjectSpecialUsages.DefaultSetting;
            }
        }

        public virtual bool IsPluginOverride
        {
            get
            {
                return SpecialUsage == ObjectSpecialUsages.PluginOverride;
            }
        }

        /// <summary>
        /// A folder answers from its own IsDynamic. Any other object answers from its immediate
        /// parent only, not from grandparents, and false when it has no parent. The parent case
        /// performs two store lookups.
        /// </summary>
        public bool IsDynamicObject
        {
            get
            {
                if (this is RoyalFolder)
                    return (this as RoyalFolder).IsDynamic;
                if (GetParent() != null)
                    return GetParent().IsDynamic;
                return false;
            }
        }

		#endregion Capabilities

		#region Tree Functions

		/// <summary>
		/// Returns the ID of the sibling just before this object, in the order GetChildren(false,
		/// IncludeTrashcan) gives. For siblings A, B, C, calling it on B returns A and calling it
		/// on A returns Guid.Empty. A parentless object also gets Guid.Empty.
		/// </summary>
		public Guid GetPrevObjectID()
		{
            // get a list of child "brothers" incl. me
			if (this.ParentID != Guid.Empty)
			{

				// When ParentID is not empty it is expected to resolve to a folder, because
				// GetParent's result is dereferenced without a null check.
				List<RoyalBase> RoyalChildrenList = GetParent().GetChildren(false, ObjectScopes.IncludeTrashcan);
				Guid LastRoyalIDSeen = Guid.Empty;

				foreach (RoyalBase Child in RoyalChildrenList)
				{
					if (Child.ID == this.ID)
					{
						return LastRoyalIDSeen;
					}

					LastRoyalIDSeen = Child.ID;
				}
			}
			return Guid.Empty;
		}

		/// <summary>
		/// Sets a flag when this object is reached and returns the next child. For siblings A, B,
		/// C, calling it on B returns C. Calling it on C ends the loop and returns Guid.Empty.
		/// </summary>
		public Guid GetNextObjectID()
		{
            // get a list of child "brothers" incl. me
			if (this.ParentID != Guid.Empty)
			{
				List<RoyalBase> RoyalChildrenList = GetParent().GetChildren(false, ObjectScopes.IncludeTrashcan);
				bool LastRoyalIDWasSeen = false;

				foreach (RoyalBase Child in RoyalChildrenList)
				{
					if (LastRoyalIDWasSeen)
						return Child.ID;
					if (Child.ID == this.ID)
					{
						LastRoyalIDWasSeen = true;
					}
				}
			}
			return Guid.Empty;
		}

		// return the parent
		public RoyalFolder GetParent()
		{
            // Looks the parent up by ID with the trashcan included, so objects inside the trashcan
            // still find their parent. The cast throws InvalidCastException if the ID names an
            // object that is not a RoyalFolder.
            return (RoyalFolder)this._royalStore.GetObjectByID(this._parentID.Value, ObjectScopes.IncludeTrashcan);
		}

		// check if the parent is the folder or a descendant of the folder
		public bool IsInFolder(RoyalFolder folder)
		{
			RoyalBase cur = this;
			RoyalFolder parent = null;

			while ((parent = cur.GetParent()) != null)
			{
				cur = parent;
				if (folder == cur)
				{
                    return(true);
				}
			}
			return(false);
		}

		// Determine if this object is in the trash can.
		public bool IsInTrash()
		{
			// Requires the object to belong to a document, because GetDocument's result is
			// dereferenced directly to reach the Trashcan folder.
			if (IsTrash) return false;
			return(IsInFolder(GetDocument().Trashcan));
		}

		/// <summary>
		/// Lists ancestors from nearest to farthest. For an object in F inside D the result is [F,
		/// D], and a root object gets an empty list.
		/// </summary>
		public List<RoyalFolder> GetParentsRecursive()
		{
			List<RoyalFolder> TempList = new List<RoyalFolder>();

			RoyalBase cur = this;
			RoyalFolder parent = null;

			while ((parent = cur.GetParent()) != null)
			{
				TempList.Add(parent);
				cur = parent;
			}
			return (TempList);
		}

		#endregion Tree Functions

		#region Object/Thread Operations

        //
        // duplicates the current object by creating a new one and copying all keys to it
        //
        public virtual RoyalBase DuplicateObject(bool inculdeContainingObjects = true)
        {
            // Creates a new object of the same type through the store and copies all properties
            // except ID, ParentID and ObjectSpecialUsage. It then gives the copy a fresh identity,
            // with no parent, and stamps its creation time and creator. Callers must still place
            // the result in the tree.
            RoyalBase newObject = this._royalStore.CreateNewRoyalObjectByName(this.ObjectType);
            CopyAllPropertiesToObject(ref newObject);
            // This must follow the copy, because copying would otherwise leave the source's
            // modification stamps on the duplicate. The Created and CreatedBy assignments below
            // override the copied values in the same way.
            newObject.GiveNewIdentity();
            newObject.Created = DateTime.Now;
            // Takes the creator from CurrentUser.Login, whereas InitRequiredFileds uses
            // CurrentUserName.
            newObject.CreatedBy = this._royalStore.CurrentUser.Login;
            return (newObject);
        }

        //
        // this copies all properies and ovewrites existing ones in the target object
        // It is called when a object is dragged onto another one.
        // In this case we want to copy all the settings but the system operations.
        //
        public void CopyAllPropertiesToObject(ref RoyalBase targetObject)
        {
            // Overwrites or adds every source key in the target, except the three skipped below,
            // so the target keeps its own identity, tree position and special usage. Keys that
            // exist only in the target are left untouched. Afterwards every target property is
            // reinitialized because the strings were written directly.
            foreach (var kvp in this.KeyValueStore)
            {
                if (kvp.Key == "ID")
                    continue;
                if (kvp.Key == "ParentID")
                    continue;
                if (kvp.Key == "ObjectSpecialUsage")
                    continue;

                if (targetObject.KeyValueStore.ContainsKey(kvp.Key))
                {
                    targetObject.KeyValueStore[kvp.Key] = kvp.Value;
                }
                else
                {
                    targetObject.KeyValueStore.Add(kvp.Key, kvp.Value);
                }
            }

            targetObject.ReInitializeAllProperties();
        }

        // this copies all properies and ovewrites existing ones in the target object
        // It is called when a object is merged with ones on another one. (The whole document)
        // In this case we want to copy all the settings
        public void CopyAllPropertiesToObjectForMerge(ref RoyalBase targetObject)
        {
            // Same as CopyAllPropertiesToObject but skips only ID, so ParentID and
            // ObjectSpecialUsage are copied too and the target takes the source's parent and
            // special usage.
            foreach (var kvp in this.KeyValueStore)
            {
                if (kvp.Key == "ID")
                    continue;

                if (targetObject.KeyValueStore.ContainsKey(kvp.Key))
                {
                    targetObject.KeyValueStore[kvp.Key] = kvp.Value;
                }
                else
                {
                    targetObject.KeyValueStore.Add(kvp.Key, kvp.Value);
                }
            }

            targetObject.ReInitializeAllProperties();
        }

        /// <summary>
        /// Assigning ParentID through the property runs its setter, which clears the cached
        /// document of this object and, for a folder, of its descendants. Clearing
        /// ObjectSpecialUsage means a duplicate of a template is not itself a template.
        /// </summary>
        private void GiveNewIdentity()
        {
            this.ID = Guid.NewGuid();
            this.ParentID = Guid.Empty;
            this.ObjectSpecialUsage = String.Empty;
            this.Modified = DateTime.Now;
            this.ModifiedBy = this._royalStore.CurrentUser.Login;
        }

        //
        // this fills in all fields in a list view row
        //
        internal virtual void FillInDisplayRowDataForList(ref DisplayRow NewRow)
        {
            // Copies display values into the row, using the ListInfo hooks for type-specific text
            // and the Effective members for resolved credentials and tasks. Each Effective member
            // may perform store lookups, so filling a row can trigger several.
            NewRow.Name = this.Name;
            NewRow.URI = this.ListInfoURIString;
            NewRow.Description = Description;
            NewRow.ObjectType = this.ListInfoObjectType;
            NewRow.Connected = this.ListInfoConnectedState;
            // A parentless object gets empty ParentFolder and Path. Each conditional calls
            // GetParent twice, so these two lines can perform four store lookups.
            NewRow.ParentFolder = (this.GetParent() == null) ? String.Empty : this.GetParent().Name;
            // Path comes from the parent, so it excludes the object's own name. An object in F
            // inside root D gets "D/F".
            NewRow.Path = (this.GetParent() == null) ? String.Empty : this.GetParent().ListInfoPath;
            NewRow.UserName = this.EffectiveUsername;
            NewRow.Password = this.EffectiveHasPassword;
            NewRow.AutomaticLogon = this.ListInfoAutomaticLogon;
            NewRow.ConnectTask = this.EffectiveConnectTaskName;
            NewRow.DisconnectTask = this.EffectiveDisconnectTaskName;
            NewRow.UseConnectTaskFromParent = this.ListInfoUseConnectTaskFromParent;
            NewRow.UseDisconnectTaskFromParent = this.ListInfoUseDisconnectTaskFromParent;
            NewRow.UseCredentialFromParent = this.ListInfoUseCredentialFromParent;
            NewRow.IsDefault = this.ListInfoIsDefault;
            NewRow.IsTemplate = this.ListInfoIsTemplate;
            NewRow.HasCustomIcon = this.ListInfoHasCustomIcon;
            NewRow.Plugin = this.ListInfoPluginId;

            NewRow.CustomField1 = this.CustomField1;
            NewRow.CustomField2 = this.CustomField2;
            NewRow.CustomField3 = this.CustomField3;
            NewRow.CustomField4 = this.CustomField4;
            NewRow.CustomField5 = this.CustomField5;
            NewRow.CustomField6 = this.CustomField6;
            NewRow.CustomField7 = this.CustomField7;
            NewRow.CustomField8 = this.CustomField8;
            NewRow.CustomField9 = this.CustomField9;
            NewRow.CustomField10 = this.CustomField10;

            NewRow.CreatedBy = this.CreatedBy;
            NewRow.Created = this.Created;
            NewRow.ModifiedBy = this.ModifiedBy;
            NewRow.Modified = this.Modified;
            NewRow.ID = this.ID.ToString();
        }

        // these functions are used to gather information for the list control
        // base object implementations return empty strings
        protected virtual string ListInfoURIString { get { return String.Empty; } }
        /// <summary>
        /// These hooks return empty text in the base object. Subclasses override those that apply
        /// to them.
        /// </summary>
        protected virtual string ListInfoConnectedState { get { return String.Empty; } }
        protected virtual string ListInfoDisconnectTask { get { return String.Empty; } }
        protected virtual string ListInfoConnectTask { get { return String.Empty; } }

        protected virtual string ListInfoAutomaticLogon { get { return String.Empty; } }

        /// <summary>
        /// EffectiveHasPassword reads this hook on the object itself for custom credentials and on
        /// a resolved RoyalCredential otherwise, so the overrides decide what the list shows.
        /// </summary>
        protected virtual string ListInfoPassword { get { return String.Empty; } }
        protected virtual string ListInfoUserName { get { return String.Empty; } }
        /// <summary>
        /// Defaults to ObjectTypeFull, which is the only non-empty text hook apart from
        /// ListInfoHasCustomIcon.
        /// </summary>
        protected virtual string ListInfoObjectType { get { return this.ObjectTypeFull; } }
        protected virtual string ListInfoUseCredentialFromParent { get { return string.Empty; } }
        protected virtual string ListInfoUseConnectTaskFromParent { get { return String.Empty; } }
        protected virtual string ListInfoUseDisconnectTaskFromParent { get { return String.Empty; } }
        protected virtual string ListInfoIsDefault { get { return String.Empty; } }
        protected virtual string ListInfoIsTemplate { get { return String.Empty; } }
        /// <summary>
        /// Derived from HasCustomImage, so this rebuilds the image list on each read.
        /// </summary>
        protected virtual string ListInfoHasCustomIcon { get { return (HasCustomImage) ? "Yes" : "No"; } }
        protected virtual string ListInfoPluginId { get { return String.Empty; } }
        // the three functions will evaluate from GUI values into a hirachy for list view
        public string ListInfoPath { get {
            if (this.GetParent() != null)
            {
                return this.GetParent().ListInfoPath + "/" + this.Name;
            }
            else
            {
                return this.Name;
            }
        } }

        /// <summary>
        /// Resolves the credential to use. Unless a search name is passed, it branches on the
        /// concrete type and its mode number. The numbers differ by type: RoyalObject and
        /// RoyalCommandTask use 2, 3 and 4 for custom, by ID and by name, while
        /// RoyalKeySequenceTask and RoyalManagementEndpoint use 1, 2 and 3. A name search collects
        /// matching RoyalCredential objects and may raise a prompt through the store. Whatever
        /// resolves nothing falls through to the empty result built at the start.
        /// </summary>
        public CredentialInfo GetEffectiveCredential(
            bool forceCallback = false, 
            string CredentialSearchName = "")
        {
            // Default result, returned at the end when no branch returns earlier, such as an
            // unknown mode or a credential ID that is not found.
            var cregentialInfo = new CredentialInfo(String.Empty, String.Empty, String.Empty, String.Empty, false);
            var eventArgs = new RoyalEventArgs(this);
            // SelectedCredential starts as Guid.Empty, so if a prompt handler leaves it unchanged,
            // the custom branch builds a credential from SelectedUsername and SelectedPassword.
            eventArgs.SelectedCredential = Guid.Empty;
            eventArgs.CredentialIDs = new List<Guid>();

            // A non-empty CredentialSearchName skips the mode dispatch entirely and goes straight
            // to the name search.
            if (CredentialSearchName == String.Empty)
            {
                if (this is RoyalObject)
                {
                    RoyalObject currentObject = (RoyalObject)this;

                    switch (currentObject.CredentialMode)
                    {
                        // Only the RoyalObject custom case includes the key file and passphrase,
                        // and it returns immediately. The task and endpoint custom cases assign
                        // the default result and break instead.
                        case 2: // Custom Credential
                            {
                                // get data out of object and return it
                                return new CredentialInfo(
                                    currentObject.CredentialUsername,
                                    currentObject.CredentialPassword,
                                    currentObject.CredentialKeyFile,
                                    currentObject.CredentialPassphrase,
                                    false);
                            }
                        // The lookup excludes the trashcan, so a credential that has been moved to
                        // the trashcan is not found, and the method then returns the empty
                        // default.
                        case 3: // RoyalCredential
                            {
                                // get the credential object via ID, if there is already a valid Id specified
                                if (GetStore().GetObjectByID(currentObject.CredentialId, ObjectScopes.ExcludeTrashcan) is RoyalCredential)
                                {
                                    var currentCredential = GetStore().GetObjectByID(currentObject.CredentialId, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                    return new CredentialInfo(currentCredential);
                                }

                                break;
                            }
                        // Only sets the search name here. The search itself runs after the type
                        // dispatch, using the same code for every type.
                        case 4: // Credential Name Search
                            {
                                // jump out of switch to do the name search
                                CredentialSearchName = currentObject.CredentialName;

                                break;
                            }
                    }
                }
                else if (this is RoyalCommandTask)
                {
                    RoyalCommandTask currentTask = (RoyalCommandTask)this;

                    switch (currentTask.CredentialMode)
                    {
                        case 2: // Custom Credential
                            {
                                // get data out of object and return it
                                cregentialInfo = new CredentialInfo(
                                    currentTask.CredentialUsername,
                                    currentTask.CredentialPassword,
                                    String.Empty,
                                    String.Empty,
                                    false);

                                // Breaking keeps this credential in the default result. Because
                                // the search name is still empty, the search is skipped and this
                                // value is returned at the end.
                                break;
                            }
                        case 3: // RoyalCredential
                            {
                                // get the credential object via ID, if there is already a valid Id specified
                                if (GetStore().GetObjectByID(currentTask.CredentialId, ObjectScopes.ExcludeTrashcan) is RoyalCredential)
                                {
                                    var currentCredential = GetStore().GetObjectByID(currentTask.CredentialId, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                    return new CredentialInfo(currentCredential);
                                }

                                break;
                            }
                        case 4: // Credential Name Search
                            {
                                // jump out of switch to do the name search
                                CredentialSearchName = currentTask.CredentialName;

                                break;
                            }
                    }
                }
                else if (this is RoyalKeySequenceTask)
                {
                    RoyalKeySequenceTask currentTask = (RoyalKeySequenceTask)this;

                    switch (currentTask.CredentialMode)
                    {
                        // RoyalKeySequenceTask numbers its modes one lower than RoyalObject and
                        // RoyalCommandTask: 1 is custom, 2 is by ID and 3 is by name.
                        case 1: // Custom Credential
                            {
                                // get data out of object and return it
                                cregentialInfo = new CredentialInfo(
                                    currentTask.CredentialUsername,
                                    currentTask.CredentialPassword,
                                    String.Empty,
                                    String.Empty,
                                    false);

                                break;
                            }
                        case 2: // RoyalCredential
                            {
                                // get the credential object via ID, if there is already a valid Id specified
                                if (GetStore().GetObjectByID(currentTask.CredentialId, ObjectScopes.ExcludeTrashcan) is RoyalCredential)
                                {
                                    var currentCredential = GetStore().GetObjectByID(currentTask.CredentialId, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                    return new CredentialInfo(currentCredential);
                                }

                                break;
                            }
                        case 3: // Credential Name Search
                            {
                                // jump out of switch to do the name search
                                CredentialSearchName = currentTask.CredentialName;

                                break;
                            }
                    }
                }
                else if (this is RoyalManagementEndpoint)
                {
                    RoyalManagementEndpoint currentEndpoint = (RoyalManagementEndpoint)this;

                    // Reads the RoyalServer credential fields, using the same 1, 2 and 3 numbering
                    // as RoyalKeySequenceTask.
                    switch (currentEndpoint.RoyalServerCredentialMode)
                    {
                        case 1: // Custom Credential
                            {
                                // get data out of object and return it
                                cregentialInfo = new CredentialInfo(
                                    currentEndpoint.RoyalServerUsername,
                                    currentEndpoint.RoyalServerPassword,
                                    String.Empty,
                                    String.Empty,
                                    false);

                                break;
                            }
                        case 2: // RoyalCredential
                            {
                                // get the credential object via ID, if there is already a valid Id specified
                                if (GetStore().GetObjectByID(currentEndpoint.RoyalServerCredentialID, ObjectScopes.ExcludeTrashcan) is RoyalCredential)
                                {
                                    var currentCredential = GetStore().GetObjectByID(currentEndpoint.RoyalServerCredentialID, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                    return new CredentialInfo(currentCredential);
                                }

                                break;
                            }
                        case 3: // Credential Name Search
                            {
                                // jump out of switch to do the name search
                                CredentialSearchName = currentEndpoint.RoyalServerCredentialName;

                                break;
                            }
                    }
                }
            }

            // if there is still something in the search name
            // then search, otherwise skip this step(used for the potential callback)
            if (CredentialSearchName != String.Empty)
            {
                // Name matches may be of any object type, so the loop below keeps only
                // RoyalCredential objects.
                List<RoyalBase> credResults;

                // get a list of all objects searched by that name, but only credentials
                credResults = GetStore().GetObjectsByName(CredentialSearchName, ObjectScopes.ExcludeTrashcan);
                List<RoyalCredential> cReturnResults = new List<RoyalCredential>();
                foreach (RoyalBase rStoreObject in credResults)
                {
                    if (rStoreObject is RoyalCredential)
                    {
                        cReturnResults.Add(rStoreObject as RoyalCredential);
                    }
                }

                // No match raises the prompt with NoCredFound and an empty ID list, so the handler
                // can only pick an ID it finds some other way or supply a username and password.
                if (cReturnResults.Count == 0)
                {
                    // nothing found, ask for a credential
                    eventArgs.PromptReason = PromptReasons.NoCredFound;
                    GetStore().RaiseMultipleCredentials(eventArgs);

                    // Handling after the prompt is the same in all three branches. Cancel returns
                    // a result whose fifth argument is true. A selected ID returns that credential
                    // if it still exists outside the trashcan. Otherwise the typed username and
                    // password are used.
                    if (eventArgs.Cancel == false)
                    {
                        if (eventArgs.SelectedCredential != Guid.Empty)
                        {
                            // returned an existing credential
                            var currentCredential = GetStore().GetObjectByID(eventArgs.SelectedCredential, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                            // If the selected ID no longer resolves to a credential, execution
                            // falls to the final return of the default result.
                            if (currentCredential != null)
                            {
                                return new CredentialInfo(currentCredential);
                            }
                        }
                        else
                        {
                            // returned a new custom credential
                            return new CredentialInfo(
                                eventArgs.SelectedUsername,
                                eventArgs.SelectedPassword,
                                string.Empty,
                                string.Empty,
                                false);
                        }
                    }
                    else
                    {
                        // This cancel result is the only kind in this method whose fifth
                        // constructor argument is true.
                        return new CredentialInfo(
                            String.Empty,
                            String.Empty,
                            String.Empty,
                            String.Empty,
                            true);
                    }
                }
                else if (cReturnResults.Count == 1)
                {
                    // found only one, should we ask the user even with just one or just use it?
                    if (forceCallback)
                    {
                        // forced worked the same in this context as multiple results
                        eventArgs.PromptReason = PromptReasons.Forced;

                        // populate credential list
                        foreach (RoyalCredential rc in cReturnResults)
                        {
                            // With forceCallback the single match is still offered through the
                            // prompt, flagged as Forced. For example, one credential named "x"
                            // with forceCallback false is returned without any prompt.
                            eventArgs.CredentialIDs.Add(rc.ID);
                        }

                        GetStore().RaiseMultipleCredentials(eventArgs);

                        if (eventArgs.Cancel == false)
                        {
                            if (eventArgs.SelectedCredential != Guid.Empty)
                            {
                                // returned an existing credential
                                var currentCredential = GetStore().GetObjectByID(eventArgs.SelectedCredential, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                if (currentCredential != null)
                                {
                                    return new CredentialInfo(currentCredential);
                                }
                            }
                            else
                            {
                                // returned a new custom credential
                                return new CredentialInfo(
                                    eventArgs.SelectedUsername,
                                    eventArgs.SelectedPassword,
                                    string.Empty,
                                    string.Empty,
                                    false);
                            }
                        }
                        else
                        {
                            return new CredentialInfo(
                                String.Empty,
                                String.Empty,
                                String.Empty,
                                String.Empty,
                                true);
                        }
                    }
                    else
                    {
                        // no callback
                        // use the only credential found
                        RoyalCredential returnCred = cReturnResults[0];

                        // Uses the single match directly without raising any event.
                        if (returnCred != null)
                        {
                            return new CredentialInfo(returnCred);
                        }
                    }
                }
                else
                {
                    // callback for choice too
                    eventArgs.PromptReason = PromptReasons.MultipleCredsFound;

                    // populate credential list
                    foreach (RoyalCredential rc in cReturnResults)
                    {
                        // Two or more matches are all offered, with the MultipleCredsFound reason.
                        eventArgs.CredentialIDs.Add(rc.ID);
                    }

                    GetStore().RaiseMultipleCredentials(eventArgs);

                    if (eventArgs.Cancel == false)
                    {
                        if (eventArgs.SelectedCredential != Guid.Empty)
                        {
                            // returned an existing credential
                            var currentCredential = GetStore().GetObjectByID(eventArgs.SelectedCredential, ObjectScopes.ExcludeTrashcan)  as RoyalCredential;

                            if (currentCredential != null)
                            {
                                return new CredentialInfo(currentCredential);
                            }
                        }
                        else
                        {
                            // returned a new custom credential
                            return new CredentialInfo(
                                eventArgs.SelectedUsername,
                                eventArgs.SelectedPassword,
                                string.Empty,
                                string.Empty,
                                false);
                        }
                    }
                    else
                    {
                        return new CredentialInfo(
                            String.Empty,
                            String.Empty,
                            String.Empty,
                            String.Empty,
                            true);
                    }
                }
            }

            // Reached when no branch returned earlier: an unknown mode or type, a custom task
            // credential, or a selected ID that did not resolve.
            return cregentialInfo;
        }

        // for displaying in the GUI, what is the compiled username?
        public string EffectiveUsername
        {
            // Follows the same type and mode dispatch as GetEffectiveCredential but never prompts.
            // A name search takes the first RoyalCredential the store returns, even when there are
            // several, and an unresolved credential gives an empty string.
            get
            {
                if (this is RoyalObject)
                {
                    RoyalObject currentObject = (RoyalObject)this;

                    switch (currentObject.CredentialMode)
                    {
                        case 2: // Custom Credential
                            {
                                return currentObject.CredentialUsername;
                            }
                        case 3: // RoyalCredential
                            {
                                var credentialObject = GetStore().GetObjectByID(currentObject.CredentialId, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                if (credentialObject != null)
                                {
                                    return credentialObject.UserName;
                                }
                                else
                                {
                                    // no user
                                    return String.Empty;
                                }
                            }
                        case 4: // Credential Name Search
                            {
                                // OfType skips same-named objects that are not credentials, and
                                // FirstOrDefault gives null when there is no credential, which
                                // leads to the empty result below.
                                var credentialObject = GetStore().GetObjectsByName(currentObject.CredentialName, ObjectScopes.ExcludeTrashcan).OfType<RoyalCredential>().FirstOrDefault();

                                if (credentialObject != null)
                                {
                                    return credentialObject.UserName;
                                }
                                else
                                {
                                    // no user
                                    return String.Empty;
                                }
                            }
                    }
                }
                else if (this is RoyalCommandTask)
                {
                    RoyalCommandTask currentTask = (RoyalCommandTask)this;

                    switch (currentTask.CredentialMode)
                    {
                        case 2: // Custom Credential
                            {
                                return currentTask.CredentialUsername;
                            }
                        case 3: // RoyalCredential
                            {
                                var credentialObject = GetStore().GetObjectByID(currentTask.CredentialId, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                if (credentialObject != null)
                                {
                                    return credentialObject.UserName;
                                }
                                else
                                {
                                    // no user
                                    return String.Empty;
                                }
                            }
                        case 4: // Credential Name Search
                            {
                                var credentialObject = GetStore().GetObjectsByName(currentTask.CredentialName, ObjectScopes.ExcludeTrashcan).OfType<RoyalCredential>().FirstOrDefault();

                                if (credentialObject != null)
                                {
                                    return credentialObject.UserName;
                                }
                                else
                                {
                                    // no user
                                    return String.Empty;
                                }
                            }
                    }
                }
                else if (this is RoyalKeySequenceTask)
                {
                    RoyalKeySequenceTask currentTask = (RoyalKeySequenceTask)this;

                    switch (currentTask.CredentialMode)
                    {
                        case 1: // Custom Credential
                            {
                                return currentTask.CredentialUsername;
                            }
                        case 2: // RoyalCredential
                            {
                                var credentialObject = GetStore().GetObjectByID(currentTask.CredentialId, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                if (credentialObject != null)
                                {
                                    return credentialObject.UserName;
                                }
                                else
                                {
                                    // no user
                                    return String.Empty;
                                }
                            }
                        case 3: // Credential Name Search
                            {
                                var credentialObject = GetStore().GetObjectsByName(currentTask.CredentialName, ObjectScopes.ExcludeTrashcan).OfType<RoyalCredential>().FirstOrDefault();

                                if (credentialObject != null)
                                {
                                    return credentialObject.UserName;
                                }
                                else
                                {
                                    // no user
                                    return String.Empty;
                                }
                            }
                    }
                }
                else if (this is RoyalManagementEndpoint)
                {
                    RoyalManagementEndpoint currentEndpoint = (RoyalManagementEndpoint)this;

                    switch (currentEndpoint.RoyalServerCredentialMode)
                    {
                        case 1: // Custom Credential
                            {
                                return currentEndpoint.RoyalServerUsername;
                            }
                        case 2: // RoyalCredential
                            {
                                var credentialObject = GetStore().GetObjectByID(currentEndpoint.RoyalServerCredentialID, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                if (credentialObject != null)
                                {
                                    return credentialObject.UserName;
                                }
                                else
                                {
                                    // no user
                                    return String.Empty;
                                }
                            }
                        case 3: // Credential Name Search
                            {
                                var credentialObject = GetStore().GetObjectsByName(currentEndpoint.RoyalServerCredentialName, ObjectScopes.ExcludeTrashcan).OfType<RoyalCredential>().FirstOrDefault();

                                if (credentialObject != null)
                                {
                                    return credentialObject.UserName;
                                }
                                else
                                {
                                    // no user
                                    return String.Empty;
                                }
                            }
                    }
                }

                return String.Empty;
            }
        }

        // for displaying in the GUI, does the compiled credential have a password?
        public string EffectiveHasPassword
        {
            // Returns display text rather than a bool. Custom credentials use this object's own
            // ListInfoPassword, resolved credentials use theirs, and "No" is returned when nothing
            // resolves or the type or mode is not handled.
            get
            {
                if (this is RoyalObject)
                {
                    RoyalObject currentObject = (RoyalObject)this;

                    switch (currentObject.CredentialMode)
                    {
                        case 2: // Custom Credential
                            {
                                return currentObject.ListInfoPassword;
                            }
                        case 3: // RoyalCredential
                            {
                                var credentialObject = GetStore().GetObjectByID(currentObject.CredentialId, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                if (credentialObject != null)
                                {
                                    return credentialObject.ListInfoPassword;
                                }
                                else
                                {
                                    // no password
                                    return "No";
                                }
                            }
                        case 4: // Credential Name Search
                            {
                                var credentialObject = GetStore().GetObjectsByName(currentObject.CredentialName, ObjectScopes.ExcludeTrashcan).OfType<RoyalCredential>().FirstOrDefault();

                                if (credentialObject != null)
                                {
                                    return credentialObject.ListInfoPassword;
                                }
                                else
                                {
                                    // no password
                                    return "No";
                                }
                            }
                    }
                }
                else if (this is RoyalCommandTask)
                {
                    RoyalCommandTask currentTask = (RoyalCommandTask)this;

                    switch (currentTask.CredentialMode)
                    {
                        case 2: // Custom Credential
                            {
                                return currentTask.ListInfoPassword;
                            }
                        case 3: // RoyalCredential
                            {
                                var credentialObject = GetStore().GetObjectByID(currentTask.CredentialId, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                if (credentialObject != null)
                                {
                                    return credentialObject.ListInfoPassword;
                                }
                                else
                                {
                                    // no password
                                    return "No";
                                }
                            }
                        case 4: // Credential Name Search
                            {
                                var credentialObject = GetStore().GetObjectsByName(currentTask.CredentialName, ObjectScopes.ExcludeTrashcan).OfType<RoyalCredential>().FirstOrDefault();

                                if (credentialObject != null)
                                {
                                    return credentialObject.ListInfoPassword;
                                }
                                else
                                {
                                    // no password
                                    return "No";
                                }
                            }
                    }
                }
                else if (this is RoyalKeySequenceTask)
                {
                    RoyalKeySequenceTask currentTask = (RoyalKeySequenceTask)this;

                    switch (currentTask.CredentialMode)
                    {
                        case 1: // Custom Credential
                            {
                                return currentTask.ListInfoPassword;
                            }
                        case 2: // RoyalCredential
                            {
                                var credentialObject = GetStore().GetObjectByID(currentTask.CredentialId, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                if (credentialObject != null)
                                {
                                    return credentialObject.ListInfoPassword;
                                }
                                else
                                {
                                    // no password
                                    return "No";
                                }
                            }
                        case 3: // Credential Name Search
                            {
                                var credentialObject = GetStore().GetObjectsByName(currentTask.CredentialName, ObjectScopes.ExcludeTrashcan).OfType<RoyalCredential>().FirstOrDefault();

                                if (credentialObject != null)
                                {
                                    return credentialObject.ListInfoPassword;
                                }
                                else
                                {
                                    // no password
                                    return "No";
                                }
                            }
                    }
                }
                else if (this is RoyalManagementEndpoint)
                {
                    RoyalManagementEndpoint currentEndpoint = (RoyalManagementEndpoint)this;

                    switch (currentEndpoint.RoyalServerCredentialMode)
                    {
                        case 1: // Custom Credential
                            {
                                return currentEndpoint.ListInfoPassword;
                            }
                        case 2: // RoyalCredential
                            {
                                var credentialObject = GetStore().GetObjectByID(currentEndpoint.RoyalServerCredentialID, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                if (credentialObject != null)
                                {
                                    return credentialObject.ListInfoPassword;
                                }

                                // no password
                                return "No";
                            }
                        case 3: // Credential Name Search
                            {
                                var credentialObject = GetStore().GetObjectsByName(currentEndpoint.RoyalServerCredentialName, ObjectScopes.ExcludeTrashcan).OfType<RoyalCredential>().FirstOrDefault();

                                if (credentialObject != null)
                                {
                                    return credentialObject.ListInfoPassword;
                                }
                                else
                                {
                                    // no password
                                    return "No";
                                }
                            }
                    }
                }

                return "No";
            }
        }

        // for runtime, how to get the password, should already be decrypted?
        public string EffectivePassword
        {
            // Returns the password of the same credential EffectiveUsername would pick, taking the
            // first match for a name search and never prompting. It returns the empty string when
            // nothing resolves.
            get
            {
                if (this is RoyalObject)
                {
                    RoyalObject currentObject = (RoyalObject)this;

                    switch (currentObject.CredentialMode)
                    {
                        case 2: // Custom Credential
                            {
                                return currentObject.CredentialPassword;
                            }
                        case 3: // RoyalCredential
                            {
                                var credentialObject = GetStore().GetObjectByID(currentObject.CredentialId, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                if (credentialObject != null)
                                {
                                    return credentialObject.Password;
                                }
                                else
                                {
                                    // no password
                                    return String.Empty;
                                }
                            }
                        case 4: // Credential Name Search
                            {
                                var credentialObject = GetStore().GetObjectsByName(currentObject.CredentialName, ObjectScopes.ExcludeTrashcan).OfType<RoyalCredential>().FirstOrDefault();

                                if (credentialObject != null)
                                {
                                    return credentialObject.Password;
                                }
                                else
                                {
                                    // no password
                                    return String.Empty;
                                }
                            }
                    }
                }
                else if (this is RoyalCommandTask)
                {
                    RoyalCommandTask currentTask = (RoyalCommandTask)this;

                    switch (currentTask.CredentialMode)
                    {
                        case 2: // Custom Credential
                            {
                                return currentTask.CredentialPassword;
                            }
                        case 3: // RoyalCredential
                            {
                                var credentialObject = GetStore().GetObjectByID(currentTask.CredentialId, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                if (credentialObject != null)
                                {
                                    return credentialObject.Password;
                                }
                                else
                                {
                                    // no password
                                    return String.Empty;
                                }
                            }
                        case 4: // Credential Name Search
                            {
                                var credentialObject = GetStore().GetObjectsByName(currentTask.CredentialName, ObjectScopes.ExcludeTrashcan).OfType<RoyalCredential>().FirstOrDefault();

                                if (credentialObject != null)
                                {
                                    return credentialObject.Password;
                                }
                                else
                                {
                                    // no password
                                    return String.Empty;
                                }
                            }
                    }
                }
                else if (this is RoyalKeySequenceTask)
                {
                    RoyalKeySequenceTask currentTask = (RoyalKeySequenceTask)this;

                    switch (currentTask.CredentialMode)
                    {
                        case 1: // Custom Credential
                            {
                                return currentTask.CredentialPassword;
                            }
                        case 2: // RoyalCredential
                            {
                                var credentialObject = GetStore().GetObjectByID(currentTask.CredentialId, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                if (credentialObject != null)
                                {
                                    return credentialObject.Password;
                                }
                                else
                                {
                                    // no password
                                    return String.Empty;
                                }
                            }
                        case 3: // Credential Name Search
                            {
                                var credentialObject = GetStore().GetObjectsByName(currentTask.CredentialName, ObjectScopes.ExcludeTrashcan).OfType<RoyalCredential>().FirstOrDefault();

                                if (credentialObject != null)
                                {
                                    return credentialObject.Password;
                                }
                                else
                                {
                                    // no password
                                    return String.Empty;
                                }
                            }
                    }
                }
                else if (this is RoyalManagementEndpoint)
                {
                    RoyalManagementEndpoint currentEndpoint = (RoyalManagementEndpoint)this;

                    switch (currentEndpoint.RoyalServerCredentialMode)
                    {
                        case 1: // Custom Credential
                            {
                                return currentEndpoint.RoyalServerPassword;
                            }
                        case 2: // RoyalCredential
                            {
                                var credentialObject = GetStore().GetObjectByID(currentEndpoint.RoyalServerCredentialID, ObjectScopes.ExcludeTrashcan) as RoyalCredential;

                                if (credentialObject != null)
                                {
                                    return credentialObject.Password;
                                }

                                // no password
                                return String.Empty;
                            }
                        case 3: // Credential Name Search
                            {
                                var credentialObject = GetStore().GetObjectsByName(currentEndpoint.RoyalServerCredentialName, ObjectScopes.ExcludeTrashcan).OfType<RoyalCredential>().FirstOrDefault();

                                if (credentialObject != null)
                                {
                                    return credentialObject.Password;
                                }
                                else
                                {
                                    // no password
                                    return String.Empty;
                                }
                            }
                    }
                }

                return String.Empty;
            }
        }

        // for displaying in the GUI, what is the compiled connecttask name?
        public string EffectiveConnectTaskName
        {
            // Only RoyalObject has a connect task. The ID is looked up outside the trashcan and
            // must be a RoyalTask, so a missing, trashed or non-task ID shows as an empty name.
            get
            {
                if (this is RoyalObject)
                {
                    RoyalObject currentObject = (RoyalObject)this;

                    var taskObject = GetStore().GetObjectByID(currentObject.PreConnectTaskId, ObjectScopes.ExcludeTrashcan) as RoyalTask;

                    if (taskObject != null)
                    {
                        return taskObject.Name;
                    }
                    else
                    {
                        // no task
                        return String.Empty;
                    }
                }

                return String.Empty;
            }
        }

        // for displaying in the GUI, what is the compiled disconnecttask name?
        public string EffectiveDisconnectTaskName
        {
            // Mirrors EffectiveConnectTaskName using PostDisconnectTaskId.
            get
            {
                if (this is RoyalObject)
                {
                    RoyalObject currentObject = (RoyalObject)this;

                    var taskObject = GetStore().GetObjectByID(currentObject.PostDisconnectTaskId, ObjectScopes.ExcludeTrashcan) as RoyalTask;

                    if (taskObject != null)
                    {
                        return taskObject.Name;
                    }
                    else
                    {
                        // no task
                        return String.Empty;
                    }
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// Parses CustomImageList. Only when it yields nothing is the single CustomImage value
        /// added as a size-16 image, so an empty list with CustomImage set gives one entry of size
        /// 16.
        /// </summary>
        public List<RoyalCustomImage> GetCustomImages()
        {
            var list = RoyalCustomImage.CustomImageListFromStringArray(CustomImageList);

            if (CustomImageList.Length <= 0 && !string.IsNullOrEmpty(CustomImage))
                list.Add(new RoyalCustomImage(CustomImage, 16));

            return list;
        }

        /// <summary>
        /// Returns the first image whose size matches exactly and never scales. With images of
        /// sizes 16 and 32, asking for 24 gives null.
        /// </summary>
        public RoyalCustomImage GetCustomImage(int size = 16)
        {
            var list = GetCustomImages();
            RoyalCustomImage image = null;

            if (list != null && list.Count() > 0)
                image = list.FirstOrDefault(i => i.Size == size);

            return image;
        }

        public void SetCustomImages(IEnumerable<RoyalCustomImage> imageList)
        {
            // The serialized list is always replaced. CustomImage is then kept in step with the
            // size-16 entry, or cleared when the list has no entries.
            CustomImageList = RoyalCustomImage.CustomImageListToStringArray(imageList);

            if (imageList != null && imageList.Count() > 0)
            {
                var image = imageList.FirstOrDefault(i => i.Size == 16);
                // When the list has entries but none of size 16, CustomImage keeps its previous
                // value. GetCustomImages ignores it in that case because the list is not empty.
                if (image != null)
                {
                    CustomImage = image.ImageData;
                }
            }
            else
                CustomImage = string.Empty;
        }

        /// <summary>
        /// A null image produces an empty list, which clears both CustomImageList and CustomImage
        /// through SetCustomImages.
        /// </summary>
        public void SetCustomImage(RoyalCustomImage image)
        {
            var list = new List<RoyalCustomImage>();

            if (image != null)
                list.Add(image);

            SetCustomImages(list);
        }

        public void SetCustomImage(string imageData)
        {
            // Wraps the data as a size-16 image, so SetCustomImages also copies it into
            // CustomImage.
            var image = new RoyalCustomImage(imageData, 16);
            SetCustomImage(image);
        }

		#endregion Object/Thread Operations
	}
}
