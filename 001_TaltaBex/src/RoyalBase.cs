using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TaltaBex
{
    /// <summary>
    /// Class describes common fields for all objects in Roylal. Use when a non-special object is required
    /// </summary>
    public class RoyalBase
    {
        // update UpdateSpecialUsageMenu() in main form when adding new special usage constants here!
        public const string SpecialUsageTemplate = "Template";

        public const string ObjectTypeName = "RoyalBase";

        private RoyalProperty<Guid> _ID;

        private RoyalProperty<string> _name;
        private RoyalProperty<string> _description;
        
        private RoyalProperty<string> _customField1;
        private RoyalProperty<string> _customField2;
        private RoyalProperty<string> _customField3;
        private RoyalProperty<string> _customField4;
        private RoyalProperty<string> _customField5;
        private RoyalProperty<string> _customField6;
        private RoyalProperty<string> _customField7;
        private RoyalProperty<string> _customField8;
        private RoyalProperty<string> _customField9;
        private RoyalProperty<string> _customField10;

        private RoyalProperty<string> _notes;
        private RoyalProperty<DateTime> _created;
        private RoyalProperty<DateTime> _modified;
        private RoyalProperty<string> _createdBy;
        private RoyalProperty<string> _modifiedBy;
        private RoyalProperty<string> _objectSpecialUsage;

        private RoyalProperty<bool> _isAdHoc;

        public DateTime StartTime;
        public DateTime EndTime;

        private RoyalProperty<Guid> _parentID;
        private RoyalProperty<int> _positionNr;

        private RoyalProperty<string> _permissionGroups;

        protected RoyalStore _royalStore;

        private bool _IsDeleted = false;

        private UserPermission _userPermission;

        /// <summary>
        /// Is Adhoc object and an not 
        /// </summary>
        public bool IsAdHoc
        {
            get
            {
                return _isAdHoc.Value;
            }
            set
            {
                _isAdHoc.Value = value;
            }
        }

        public Guid ID
        {
            get
            {
                return _ID.Value;
            }
            set
            {
                _ID.Value = value;
            }
        }

        public string Name
        {
            get
            {
                return _name.Value;
            }
            set
            {
                _name.Value = value;
            }
        }

        public string Description
        {
            get
            {
                return _description.Value;
            }
            set
            {
                _description.Value = value;
            }
        }

        public string CustomField1
        {
            get { return _customField1.Value; }
            set { _customField1.Value = value; }
        }

        public string CustomField2
        {
            get { return _customField2.Value; }
            set { _customField2.Value = value; }
        }

        public string CustomField3
        {
            get { return _customField3.Value; }
            set { _customField3.Value = value; }
        }

        public string CustomField4
        {
            get { return _customField4.Value; }
            set { _customField4.Value = value; }
        }

        public string CustomField5
        {
            get { return _customField5.Value; }
            set { _customField5.Value = value; }
        }

        public string CustomField6
        {
            get { return _customField6.Value; }
            set { _customField6.Value = value; }
        }

        public string CustomField7
        {
            get { return _customField7.Value; }
            set { _customField7.Value = value; }
        }

        public string CustomField8
        {
            get { return _customField8.Value; }
            set { _customField8.Value = value; }
        }

        public string CustomField9
        {
            get { return _customField9.Value; }
            set { _customField9.Value = value; }
        }

        public string CustomField10
        {
            get { return _customField10.Value; }
            set { _customField10.Value = value; }
        }

        public string Notes
        {
            get { return _notes.Value; }
            set { _notes.Value = value; }
        }

        public DateTime Created
        {
            get { return _created.Value; }
            set { _created.Value = value; }
        }

        public DateTime Modified
        {
            get { return _modified.Value; }
            set { _modified.Value = value; }
        }

        public string CreatedBy
        {
            get { return _createdBy.Value; }
            set { _createdBy.Value = value; }
        }

        public string ModifiedBy
        {
            get { return _modifiedBy.Value; }
            set { _modifiedBy.Value = value; }
        }

        public string ObjectSpecialUsage
        {
            get
            {
                return _objectSpecialUsage.Value;
            }
            set
            {
                _objectSpecialUsage.Value = value;
            }
        }

        public Guid ParentID
        {
            get { return _parentID.Value; }
            set { 
                // Changing the parent can place this object under a different document, so the
                // cached document below is dropped.
                _parentID.Value = value; 
                // kill reference to document so it gets re-evaluated if neccassary
                _dallaRex = null; 
                // if folder clear from all childs
                if (this is RoyalFolder)
                {
                    // A folder's children resolve their document through this folder, so their
                    // cached document goes stale too when it moves.
                    RoyalFolder curFolder = (RoyalFolder)this;
                    List<RoyalBase> children = curFolder.GetChildren(true);
                    foreach (RoyalBase child in children)
                    { 
                        // Clearing only the cache forces the next GetDocument call to walk the
                        // parent chain again.
                        child._dallaRex = null;
                    }
                }
            }
        }

        public int PositionNr
        {
            get { return _positionNr.Value; }
            set { _positionNr.Value = value; }
        }

        public string PermissionGroups
        {
            get { return _permissionGroups.Value; }
            set { _permissionGroups.Value = value; }
        }


        /// <summary>
        /// sets diefaut values for all required fields on RoyalObject. must be used when creating a new object to ensure all the required fields are set
        /// </summary>
        public virtual void InitRequiredFileds()
        {
            // Uses _royalStore.CurrentUserName, while DuplicateObject and GiveNewIdentity use
            // CurrentUser.Login.
            ID = Guid.NewGuid();
            Name = string.Empty;
            // Both timestamps come from one DateTime.Now call, so a new object starts with Created
            // equal to Modified.
            Created = Modified = DateTime.Now;
            CreatedBy = ModifiedBy = _royalStore.CurrentUserName;
            _dallaRex = null;
            PositionNr = 0;

        }

        /// <summary>
        /// Inits Fields from various templates
        /// </summary>
        public virtual void InitFieldsFromTemplate()
        {
            
        }

        public virtual RoyalBase Clone()
        {
            // The base clone copies no field values; it only builds an empty object that shares
            // the same store.
            return new RoyalBase(_royalStore);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="royalStore"></param>
        public RoyalBase(RoyalStore royalStore)
        {
            // make sure we always have a store available
            _royalStore = royalStore;

            KeyValueStore = new Dictionary<string, string>();
            // The type tag is written before any property exists, so every saved object carries
            // its type in its key/value rows.
            KeyValueStore["RoyalObjectType"] = this.ObjectType;
            LastSavedKeyValueStore = new Dictionary<string, string>();

            RegisteredProperties    = new Dictionary<string,RoyalPropertyBase>();
            RegisteredPasswordProperties = new Dictionary<string, RoyalPasswordProperty>();

            // preset all property objects with default values
            _ID = new RoyalProperty<Guid>(this,"ID", false) {
                DefaultValue = Guid.Empty, 
                Category="Miscellaneous", 
                FriendlyName="Object ID", 
                SortOrder=10
            };

            _name = new RoyalProperty<string>(this, "Name", false)
            {
                DefaultValue = string.Empty,
                Category = "General",
                FriendlyName = "Name",
                SortOrder = 10,
                IsCommonField = true
            };
        
            _description = new RoyalProperty<string>(this, "Description", false)
            {
                DefaultValue = string.Empty,
                Category = "General",
                FriendlyName = "Description" ,
                SortOrder=20,
                IsCommonField=true
            };
        
            _customField1 = new RoyalProperty<string>(this, "CustomField1", false)
            {
                DefaultValue = string.Empty,
                Category = "Custom Fields",
                FriendlyName = "Custom Field 1",
                SortOrder = 10,
                IsCommonField = true
            };

            _customField2 = new RoyalProperty<string>(this, "CustomField2", false)
            {
                DefaultValue = string.Empty,
                Category = "Custom Fields",
                FriendlyName = "Custom Field 2",
                SortOrder = 20,
                IsCommonField = true
            };

            _customField3 = new RoyalProperty<string>(this, "CustomField3", false)
            {
                DefaultValue = string.Empty,
                Category = "Custom Fields",
                FriendlyName = "Custom Field 3" ,
                SortOrder=30,
                IsCommonField=true
            };

            _customField4 = new RoyalProperty<string>(this, "CustomField4", false)
            {
                DefaultValue = string.Empty,
                Category = "Custom Fields",
                FriendlyName = "Custom Field 4",
                SortOrder = 40,
                IsCommonField = true
            };

            _customField5 = new RoyalProperty<string>(this, "CustomField5", false)
            {
                DefaultValue = string.Empty,
                Category = "Custom Fields",
                FriendlyName = "Custom Field 5",
                SortOrder = 50,
                IsCommonField = true
            };

            _customField6 = new RoyalProperty<string>(this, "CustomField6", false)
            {
                DefaultValue = string.Empty,
                Category = "Custom Fields",
                FriendlyName = "Custom Field 6",
                SortOrder = 60,
                IsCommonField = true
            };

            _customField7 = new RoyalProperty<string>(this, "CustomField7", false)
            {
                DefaultValue = string.Empty,
                Category = "Custom Fields",
                FriendlyName = "Custom Field 7",
                SortOrder = 70,
                IsCommonField = true
            };

            _customField8 = new RoyalProperty<string>(this, "CustomField8", false)
            {
                DefaultValue = string.Empty,
                Category = "Custom Fields",
                FriendlyName = "Custom Field 8",
                SortOrder = 80,
                IsCommonField = true
            };

            _customField9 = new RoyalProperty<string>(this, "CustomField9", false)
            {
                DefaultValue = string.Empty,
                Category = "Custom Fields",
                FriendlyName = "Custom Field 9",
                SortOrder = 90,
                IsCommonField = true
            };

            _customField10 = new RoyalProperty<string>(this, "CustomField10", false)
            {
                DefaultValue = string.Empty,
                Category = "Custom Fields",
                FriendlyName = "Custom Field 10" ,
                SortOrder=100,
                IsCommonField=true
            };

            _notes = new RoyalProperty<string>(this, "Notes", false)
            {
                DefaultValue = string.Empty,
                Category = "Notes",
                FriendlyName = "Notes",
                SortOrder = 10,
                IsHiddenProperty = true
            };
        
            _created = new RoyalProperty<DateTime>(this, "Created", false)
            {
                DefaultValue = DateTime.Now,
                Category = "Changes",
                FriendlyName = "Created" ,
                SortOrder=10
            };
        
            _modified = new RoyalProperty<DateTime>(this, "Modified", false)
            {
                DefaultValue = DateTime.Now,
                Category = "Changes", 
                FriendlyName = "Modified" ,
                SortOrder=30,
                SkipIsModifiedCheck=true
            };
        
            _createdBy = new RoyalProperty<string>(this, "CreatedBy", false)
            {
                DefaultValue = string.Empty,
                Category = "Changes", 
                FriendlyName = "Created by" ,
                SortOrder=20
            };
        
            _modifiedBy = new RoyalProperty<string>(this, "ModifiedBy", false)
            {
                DefaultValue = string.Empty,
                Category = "Changes", 
                FriendlyName = "Modified by",
                SortOrder = 40,
                SkipIsModifiedCheck = true
            };
        
            _parentID = new RoyalProperty<Guid>(this, "ParentID", false)
            {
                DefaultValue = Guid.Empty,
                Category = "Miscellaneous", 
                FriendlyName = "Parent ID",
                SortOrder=20
            };
        
            _positionNr = new RoyalProperty<int>(this, "PositionNr", false)
            {
                DefaultValue = 0,
                IsHiddenProperty = true
            };

            _objectSpecialUsage = new RoyalProperty<string>(this, "ObjectSpecialUsage", false)
            {
                DefaultValue = string.Empty,
                IsHiddenProperty = true
            };

            _permissionGroups = new RoyalProperty<string>(this, "PermissionGroups", false)
            { 
                IsHiddenProperty = true
            };

            _isAdHoc = new RoyalProperty<bool>(this, "IsAdHoc", false)
            {
                DefaultValue = false,
                Category = "Miscellaneous",
                SortOrder = 99,
                IsHiddenProperty = true
            };

            // initialize the object
            InitializeProperties();
        }

        public void Delete()
        {
            _IsDeleted = true;
        }

        public bool IsDeleted
        {
            get { return _IsDeleted; }
        }

        public virtual string ObjectType
        {
            get { return ObjectTypeName; }
        }

        public virtual string ObjectTypeHirachy
        {
            get { return ObjectTypeName; }
        }

        public RoyalStore GetStore()
        {
            return _royalStore; 
        }

        public virtual int RoyalObjectTypeSortOrder
        {
            get { return 0; }
        }


        /// <summary>
        /// Effective user permission for current user on userbase
        /// </summary>
        public bool CurrentUserHasAdminPermission
        {
            get
            {
                return (_userPermission == UserPermission.AdminLevel);
            }
        }

        public bool CurrentUserHasUserPermission
        {
            get
            {
                return ((_userPermission == UserPermission.AdminLevel) || _userPermission == UserPermission.UserLevel);
            }
        }

        public UserPermission CurrentUserUserPermission
        {
            get
            {
                return _userPermission;
            }
        }

        /// <summary>
        /// Effective user permission Calculator 
        /// </summary>
        public void CalculateEffectiveUserPermission()
        {
            // RoyalAdmin has Full permission on everything
            if (_royalStore.CurrentUser.Level == UserPermissionLevel.RoyalAdmin)
            {
                // RoyalAdmin returns before any group is looked at, so no deny group can restrict
                // it.
                _userPermission = UserPermission.AdminLevel;
                return;
            }

            // Collects only the current user's groups that this object lists; groups on the object
            // that the user does not belong to have no effect.
            List<PermissionGroup> effectivePermissionList = new List<PermissionGroup>();

            foreach (PermissionGroup grp in _royalStore.CurrentUser.Groups)
            {
                // This is a substring match on the stored group list, so the group ID only has to
                // appear somewhere in PermissionGroups. If PermissionGroups is null, this call
                // throws.
                if (PermissionGroups.Contains(grp.ID.ToString()))
                {
                    effectivePermissionList.Add(grp);
                }
            }

            // Explizit Denied has priority
            if (effectivePermissionList.Any(obj => obj.Type == PermissionGroupType.DeniedAccess))
            {
                _userPermission = UserPermission.Denied;
                return;
            }
            
            // Admin User has Admin Permission everywhere
            if(_royalStore.CurrentUser.Level == UserPermissionLevel.Admin)
            {
                _userPermission = UserPermission.AdminLevel;
                return;
            }

            if (effectivePermissionList.Any(obj => obj.Type == PermissionGroupType.AdminAccess))
            {
                _userPermission = UserPermission.AdminLevel;
                return;
            }
            
            // no explicit permission for the current user -> user level
            _userPermission = UserPermission.UserLevel;
        }

        #region Reflection for simplified Dynamic Editor
        public void RegisterProperty(RoyalPropertyBase property, string name, bool isPassword = false)
        {
            // Dictionary.Add throws on a duplicate name, so each property name may be registered
            // only once per object.
            RegisteredProperties.Add(name, property);
            if (isPassword)
            {
                // A property flagged as a password must be a RoyalPasswordProperty, or this cast
                // throws; it is then reachable from both dictionaries.
                RegisteredPasswordProperties.Add(name, (RoyalPasswordProperty)property);
            }
        }

        public List<string> GetAllCategories()
        {
            List<string> listy = new List<string>();
            foreach(RoyalPropertyBase curProp in RegisteredProperties.Values)
            {
                if (!listy.Contains(curProp.Category))
                {
                    listy.Add(curProp.Category);
                }
            }
            return listy;
        }

        public List<PropertyInfo> GetAllPropertyNames(string categoryFilter="", bool limitToCommonFields = false)
        {
            List<PropertyInfo> listy = new List<PropertyInfo>();

            foreach (RoyalPropertyBase curProp in RegisteredProperties.Values)
            {
                if ((limitToCommonFields == false) || curProp.IsCommonField)
                {
                    if (curProp.IsHiddenProperty == false)
                    {
                        if ((categoryFilter == "") || (curProp.Category == categoryFilter))
                        {
                            listy.Add(curProp.GetPropertyInfo());
                        }
                    }
                }
            }
            listy.Sort(PropertyInfo.CompareFunction);
            return listy;
        }

        public void ReInitializeAllProperties()
        {
            foreach(RoyalPropertyBase curProp in RegisteredProperties.Values)
            {
                curProp.Reinitialize();
            }
        }

        public string GetPropertyValueByName(string name)
        {
            // Password properties are read through their Value rather than the raw key/value
            // entry.
            if (RegisteredPasswordProperties.ContainsKey(name))
            {
                return RegisteredPasswordProperties[name].Value;
            }
            return RegisteredProperties[name].GetKVStoreValue();
        }

        public bool SetPropertyValueByName(string name, string value)
        {
            // The string is validated against the registered property first; an unknown name
            // throws KeyNotFoundException, and an invalid value returns false without changing
            // anything.
            if (RegisteredProperties[name].CheckIfStringIsValidValue(value))
            {
                if (RegisteredPasswordProperties.ContainsKey(name))
                {
                    // Password values go through the password property's setter, not straight into
                    // the key/value store.
                    RegisteredPasswordProperties[name].Value = value;
                    return true;
                }
                else
                {
                    RegisteredProperties[name].SetKVStoreValue(value);
                    return true;
                }
            }
            return false;
        }
        #endregion


        /// <summary>
        /// convert all properties of a royBase derived object into Key Valye pairs and save them to an datatble for sqlite
        /// </summary>
        /// <param name="dt"></param>
        public virtual void Save(DataTable dt)
        {
            //loop over all properties and create a
            DataRow theRow;

            // Writes one row per stored key, each tagged with this object's ID, so an object with
            // N keys adds N rows. The table must already have ObjectID, Key and Value columns.
            foreach(KeyValuePair<string, string> kvp in KeyValueStore)
            {
                theRow = dt.NewRow();
                theRow["ObjectID"] = ID.ToString();
                theRow["Key"] = kvp.Key;
                theRow["Value"] = kvp.Value;
                dt.Rows.Add(theRow);
            }
        }


        public Dictionary<string, string> KeyValueStore;
        public Dictionary<string, string> LastSavedKeyValueStore;
        public Dictionary<string, RoyalPropertyBase> RegisteredProperties;
        public Dictionary<string, RoyalPasswordProperty> RegisteredPasswordProperties;

        public virtual void UpdateSavedToDiskStatus()
        {
            // Takes a fresh copy rather than sharing the reference; otherwise later edits would
            // show up in the saved snapshot and IsModified would never see a change.
            LastSavedKeyValueStore = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> kvp in KeyValueStore)
            {
                LastSavedKeyValueStore.Add(kvp.Key, kvp.Value);
            }

        }

        public bool IsModified(){
            return IsModified(false);
        }
        
        public virtual bool IsModified(bool includeSkippedProperties)
        {
            foreach (RoyalPropertyBase curProp in RegisteredProperties.Values)
            {
                // Modified and ModifiedBy are skipped by default, so only touching the change
                // stamps does not mark the object dirty.
                if (includeSkippedProperties || !curProp.SkipIsModifiedCheck)
                {
                    // A registered property with no entry in the store counts as unchanged. A key
                    // that is in the store but missing from the snapshot counts as modified.
                    if (KeyValueStore.ContainsKey(curProp.Name))
                    {
                        if (LastSavedKeyValueStore.ContainsKey(curProp.Name) == false)
                        {
                            return true;
                        }
                        else
                        {
                            if (LastSavedKeyValueStore[curProp.Name] != KeyValueStore[curProp.Name])
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        public int GetNumberOfAttributes()
        {
            return this.KeyValueStore.Count;
        }

        public virtual bool HasChildren
        {
            get { return false; }
        }
        public virtual bool HasSibling
        {
            get { return false; }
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
        public virtual bool CanRename
        {
            get { return true; }
        }
        public virtual bool CanSort
        {
            get { return false; }
        }
        public virtual bool IsTrash
        {
            get { return false; }
        }
        public virtual bool IsConnected { get; set; }

        public virtual bool CanRefresh()
        {
            return false;
        }
        public virtual bool IsTemplate
        {
            get {
                // An object counts as a template only when its special usage exactly equals
                // SpecialUsageTemplate.
                if (ObjectSpecialUsage == SpecialUsageTemplate)
                {
                    return true;
                }
                return false; 
            }
        }

        //
        // Contextmenu and treee related Methods
        //


        /// <summary>
        /// Returns guid of an object connected as a sibling - directly above the current object or guid.empty 
        /// </summary>
        /// <returns></returns>
        public Guid GetPrevObjectID()
        {
            // Top-level objects with an empty ParentID have no siblings and return Guid.Empty. The
            // parent must resolve to a RoyalFolder, or the cast in GetParent throws.
            if (ParentID != Guid.Empty)
            {
                RoyalFolder Parentfolder = GetParent();
                List<RoyalBase> siblingList = Parentfolder.GetChildren(false);
                Guid lastID = Guid.Empty;

                foreach (RoyalBase Object in siblingList)
                {
                    if (Object.ID == this.ID)
                    {
                        // The first child has no previous sibling, so Guid.Empty comes back. If
                        // this object is not in the list at all, the loop ends and Guid.Empty
                        // comes back as well.
                        return lastID;
                    }
                    else
                    {
                        lastID = Object.ID;
                    }
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Returns guid of an object connected as a sibling - directly below the current object or guid.empty 
        /// </summary>
        /// <returns></returns>
        public Guid GetNextObjectID()
        {
            bool found = false;

            if (ParentID != Guid.Empty)
            {
                RoyalFolder folder = GetParent();
                List<RoyalBase> children = folder.GetChildren(false);

                foreach (RoyalBase b in children)
                {
                    // Returns the sibling right after this one; the last child gets Guid.Empty.
                    if (found)
                    {
                        return b.ID;
                    }
                    else
                    {
                        if (b.ID == this.ID)
                        {
                            found = true;
                        }
                    }
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Return the parent Folder of the object
        /// </summary>
        /// <returns>The parent folder</returns>
        public RoyalFolder GetParent()
        {
            // The cast throws if the parent ID resolves to an object that is not a folder.
            return (RoyalFolder)_royalStore.GetObjectByID(_parentID.Value);
        }

        /// <summary>
        /// Duplicate an object - the new object is an exact copy but not saved so far
        /// </summary>
        public virtual RoyalBase DuplicateObject()
        {
            // Creates a new object of the same runtime type by its type name, so subclasses get a
            // duplicate of their own kind.
            RoyalBase newObj = _royalStore.CreateNewRoyalObjectByName(ObjectType);

            // The values are copied first and the identity is reset after, so the copied values
            // cannot overwrite the new ID, parent and usage.
            CopyAllPropertiesToObject(ref newObj);
            newObj.GiveNewIdentity();

            // also set created time and user:
            newObj.Created = DateTime.Now;
            // Created is reset because the copy brought over the source's creation stamp.
            newObj.CreatedBy = _royalStore.CurrentUser.Login;

            return newObj;
        }

        /// <summary>
        /// Copies all Properties to a new object
        /// </summary>
        /// <param name="targetObject"></param>
        public void CopyAllPropertiesToObject(ref RoyalBase targetObject)
        {
            foreach (KeyValuePair<string, string> curKV in this.KeyValueStore)
            {
                // do not copy added ID and ParentID and Ad-Hoc special usages
                if ((curKV.Key != "ID") && (curKV.Key != "ParentID") && (curKV.Key != "ObjectSpecialUsage")) 
                {
                    if (targetObject.KeyValueStore.ContainsKey(curKV.Key))
                    {
                        //this means we need to replace the key!
                        targetObject.KeyValueStore[curKV.Key] = curKV.Value;
                    }
                    else
                    {
                        targetObject.KeyValueStore.Add(curKV.Key, curKV.Value);
                    }
                }
            }
            // The typed properties are refreshed from the updated key/value store so they show the
            // copied values.
            targetObject.ReInitializeAllProperties();
        }

        /// <summary>
        /// Copies all Properties to a new object for merge - only the ID is skipped
        /// </summary>
        /// <param name="targetObject"></param>
        public void CopyAllPropertiesToObjectForMerge(ref RoyalBase targetObject)
        {
            foreach (KeyValuePair<string, string> curKV in this.KeyValueStore)
            {
                // A merge copies ParentID and ObjectSpecialUsage as well; only the target's own ID
                // is kept.
                if (curKV.Key != "ID")
                {
                    if (targetObject.KeyValueStore.ContainsKey(curKV.Key))
                    {
                        //this means we need to replace the key!
                        targetObject.KeyValueStore[curKV.Key] = curKV.Value;
                    }
                    else
                    {
                        targetObject.KeyValueStore.Add(curKV.Key, curKV.Value);
                    }
                }
            }
            targetObject.ReInitializeAllProperties();
        }

        void GiveNewIdentity()
        {
            this.ID = Guid.NewGuid();
            // Going through the ParentID setter also clears the cached document for this object
            // and, for folders, for all its children.
            this.ParentID = Guid.Empty;
            this.ObjectSpecialUsage = string.Empty;

            // Updated modified on info
            this.Modified = DateTime.Now;
            this.ModifiedBy = _royalStore.CurrentUser.Login;
        }

        /// <summary>
        /// Prepare the cut of an object.
        /// </summary>
        public virtual RoyalBase CutObject()
        {
            // The object is removed from the cache under its old ID before that ID is replaced, so
            // no stale cache entry is left behind.
            _royalStore.RoyalObjectCacheRemove(this);
            // A cut object returns as itself with a new ID and no parent. It is not a copy, and it
            // must be re-parented when pasted.
            this.GiveNewIdentity();

            // new document always needed!
            _dallaRex = null;

            // return new object
            return this;
        }

        /// <summary>
        /// Return the document this object is connected to.
        /// Find all the documents objecs parents
        /// </summary>
        /// <returns></returns>
        public virtual DallaRex GetDocument(){
            // The cached document is used while it is non-null. A null result is not cached, so
            // objects without a document walk the chain on every call.
            if (_dallaRex == null) // if not set 
            {   
                RoyalFolder CurParent;
                CurParent = GetParent();

                if (CurParent == null)
                {
                    _dallaRex = null;
                    return null;
                }

                // Walks up the folders until a DallaRex is found; if the chain ends first,
                // the method returns null.
                while (CurParent != null)
                { 
                    if (CurParent is DallaRex)
                    {
                        break;
                    }
                    else
                    {
                        CurParent = CurParent.GetParent();
                    }
                }
                if (CurParent != null) { _dallaRex = (DallaRex)CurParent; }
            }
            return _dallaRex;   
        }

        /// <summary>
        /// Return Childs of that object - if it is a folder
        /// </summary>
        /// <returns>empty list if not folder or list of childs</returns>
        public List<RoyalBase> GetChildObjects()
        {
            // Folder mus be fresh object - so reaload required
            RoyalBase obj = _royalStore.GetObjectByID(this.ID);

            if (obj is RoyalFolder)
            {
                return ((RoyalFolder)obj).GetChildren(false);
            }
            else
            {
                return new List<RoyalBase>();
            }
        }

        /// <summary>
        /// Fills in the required info for templistincontroller for display in pane
        /// </summary>
        /// <param name="NewRow">DisplayRow Object (reference) containing all required information to be displayed in list view</param>
        internal virtual void FillInDisplayRowDataForList(ref DisplayRow NewRow)
        {
            NewRow.Name = this.Name;
            NewRow.URI = this.ListInfoURIString;
            NewRow.Description = this.Description;
            NewRow.ObjectType = this.ListInfoObjectType;
            NewRow.Connected = ListInfoConnectedState;
            
            // GetParent is called up to twice per line here, and each call is a store lookup.
            NewRow.ParentFolder = GetParent() == null ? string.Empty : GetParent().Name;
            NewRow.Path = GetParent() == null ? string.Empty : GetParent().ListInfoPath;

            NewRow.UserName = this.EffectiveUsername;
            // This shows a display string for the list, not the password itself; fallbacks return
            // "No".
            NewRow.Password = this.EffectiveHasPassword;

            NewRow.AutomaticLogon = this.ListInfoAutomaticLogon;

            NewRow.ConnectTask = this.EffectiveConnectTaskName;
            NewRow.DisconnectTask = this.EffectiveDisconnectTaskName;

            NewRow.UseConnectTaskFromParent = this.ListInfoUseConnectTaskFromParent;
            NewRow.UseDisconnectTaskFromParent = this.ListInfoUseDisconnectTaskFromParent;
            NewRow.UseCredentialFromParent = this.ListInfoUseCredentialFromParent;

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

            // for debugging purposes
            NewRow.ID = this.ID.ToString();
        }

        protected virtual string ListInfoURIString
        {
            get
            {
                return String.Empty;
            }
        }

        protected virtual string ListInfoConnectedState
        {
            get
            {
                return String.Empty;
            }
        }

        protected virtual string ListInfoDisconnectTask
        {
            get
            {
                return String.Empty;
            }
        }

        protected virtual string ListInfoConnectTask
        {
            get
            {
                return String.Empty;
            }
        }

        protected virtual string ListInfoAutomaticLogon
        {
            get
            {
                return String.Empty;
            }
        }

        protected virtual string ListInfoPassword
        {
            get
            {
                return string.Empty;
            }
        }

        protected virtual string ListInfoUserName
        {
            get
            {
                return string.Empty;
            }
        }

        protected virtual string ListInfoObjectType
        {
            get
            {
                return string.Empty;
            }
        }

        protected virtual string ListInfoUseCredentialFromParent
        {
            get
            {
                return string.Empty;
            }
        }

        protected virtual string ListInfoUseConnectTaskFromParent
        {
            get
            {
                return string.Empty;
            }
        }

        protected virtual string ListInfoUseDisconnectTaskFromParent
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Path to the object, but not inlcuding the Document Name
        /// </summary>
        public string ListInfoPath
        {
            get
            {
                // Object 
                string path = string.Empty;

                // The path is built recursively up to the topmost object that has no parent, so
                // the document's name is included here. For example, a document D holding folder F
                // with entry E gives "D/F/E".
                if (GetParent() != null) 
                {
                    path = GetParent().ListInfoPath + "/" + this.Name;
                }
                else
                {
                    path = this.Name;
                }

                return path;
            }
        }

        private Dictionary<string, string> _VariableList;

        public Dictionary<string, string> VariableList
        {
            get { return _VariableList; }
            set { _VariableList = value; }
        }

        public string EffectiveUsername
        {
            get
            {
                if (this is RoyalObject)
                {
                    RoyalObject theObject = (RoyalObject)this;

                    // Mode 2 uses credentials stored on the object, mode 3 a credential found by
                    // ID, mode 4 a credential found by name; any other mode, or a credential that
                    // cannot be found, gives an empty string.
                    switch (theObject.CredentialMode)
                    {
                        case 2:
                            return theObject.CredentialUsername;
                        case 3:
                            RoyalCredential cred = GetStore().GetObjectByID(theObject.CredentialId) as RoyalCredential;
                            if (cred != null)
                            { 
                                return cred.UserName;  
                            }
                            else
                            { 
                                return String.Empty; 
                            }

                        case 4:
                            RoyalCredential cred1 = GetStore().GetObjectByName(theObject.CredentialName) as RoyalCredential;
                            if (cred1 != null)
                            { 
                                return cred1.UserName; 
                            }
                            else
                            { 
                                return string.Empty; 
                            }

                        default:
                            return string.Empty;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string EffectiveHasPassword
        {
            get
            {
                if (this is RoyalObject)
                {
                    RoyalObject theObject = (RoyalObject)this;

                    switch (theObject.CredentialMode)
                    {
                        case 2:
                            // Mode 2 returns the object's own CredentialPassword field here, not a
                            // yes/no marker.
                            return theObject.CredentialPassword;
                        case 3:
                            RoyalCredential cred = GetStore().GetObjectByID(theObject.CredentialId) as RoyalCredential;
                            if (cred != null)
                            { 
                                return cred.ListInfoPassword;  
                            }
                            else
                            { 
                                return "No"; 
                            }

                        case 4:
                            RoyalCredential cred1 = GetStore().GetObjectByName(theObject.CredentialName) as RoyalCredential;
                            if (cred1 != null)
                            { 
                                return cred1.ListInfoPassword; 
                            }
                            else
                            { 
                                return "No"; 
                            }
                        default:
                            return "No";
                    }
                }
                else
                {
                    return "No";
                }
            }
        }

        public string EffectivePassword
        {
            get
            {
                if (this is RoyalObject)
                {
                    RoyalObject theObject = (RoyalObject)this;

                    switch (theObject.CredentialMode)
                    {
                        case 2:
                            return theObject.CredentialPassword;
                        case 3:
                            // This returns the real password, unlike EffectiveHasPassword, which
                            // is the one used for list display.
                            RoyalCredential cred = GetStore().GetObjectByID(theObject.CredentialId) as RoyalCredential;
                            if (cred != null)
                            {
                                return cred.Password;
                            }
                            else
                            {
                                return string.Empty;
                            }

                        case 4:
                            RoyalCredential cred1 = GetStore().GetObjectByName(theObject.CredentialName) as RoyalCredential;
                            if (cred1 != null)
                            {
                                return cred1.Password;
                            }
                            else
                            {
                                return string.Empty;
                            }
                        default:
                            return string.Empty;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string EffectiveConnectTaskName
        {
            get
            {
                if ((this is RoyalObject))
                {
                    // A missing ID, or an ID that is not a task, shows as an empty name.
                    RoyalTask tempTask = GetStore().GetObjectByID(((RoyalObject)this).PreConnectTaskId) as RoyalTask;
                    if (tempTask == null)
                    {
                        return String.Empty;
                    }
                    else
                    {
                        return tempTask.Name;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string EffectiveDisconnectTaskName
        {
            get
            {
                if ((this is RoyalObject))
                {
                    RoyalTask tempTask = this.GetStore().GetObjectByID(((RoyalObject)this).PostDisconnectTaskId) as RoyalTask;
                    if (tempTask == null)
                    {
                        return String.Empty;
                    }
                    else
                    {
                        return tempTask.Name;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// internal caching of document node
        /// </summary>
        private DallaRex _dallaRex;

        private void InitializeProperties()
        {
        }
    }
}
