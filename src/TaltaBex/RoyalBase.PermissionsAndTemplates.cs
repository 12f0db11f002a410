using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TaltaBex
{
    /// <summary>
    /// Class describes common fields for all objects in Roylal. Use when a non-special object is required
    /// </summary>
    public partial class RoyalBase
    {
        // update UpdateSpecialUsageMenu() in main form when adding new special usage constants here!
        public const string SpecialUsageTemplate = "Template";

        private RoyalProperty<bool> _isAdHoc;

        private RoyalProperty<string> _permissionGroups;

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

        public string PermissionGroups
        {
            get { return _permissionGroups.Value; }
            set { _permissionGroups.Value = value; }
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

        public void Delete()
        {
            _IsDeleted = true;
        }

        public bool IsDeleted
        {
            get { return _IsDeleted; }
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
                // appear somewhere in PermissionGroups, which is empty when no group is set.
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


        /// <summary>
        /// convert all properties of a RoyalBase derived object into key value pairs and save them as rows of a DataTable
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

            // return the same object under its new ID
            return this;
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

        private Dictionary<string, string> _VariableList;

        public Dictionary<string, string> VariableList
        {
            get { return _VariableList; }
            set { _VariableList = value; }
        }
    }
}
