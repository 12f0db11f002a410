/*
 * Models the root container of a roTS document. It is a folder that reports itself as its own
 * document, refuses deletion and duplication, and carries document-wide settings such as type,
 * save and merge modes, file name, password hash and deleted-object retention. The RoyalFolder
 * constructor runs first, and then InitializeProperties creates the RoyalProperty objects that the
 * accessors read, so those objects exist only once construction has finished. The trashcan is
 * looked up lazily through InitTrashcan, which merges any extra trash folders into the first one
 * it finds and creates one if there is none.
 */
using System;
using System.Collections.Generic;

namespace TaltaBex
{
    /// <summary>
    /// DallaRex is part of de roTS Object model. It is the container that represent the roTS file. 
    /// </summary>
    public class DallaRex : RoyalFolder
    {
        #region Constructors and Constants
        public const string ObjectTypeName = /*_(*/"DallaRex"/*)*/;
        public const string ObjectTypeFullName = /*_(*/"Document"/*)*/;
        public const string ObjectTypeShortName = /*_(*/"Document"/*)*/;
        /// <summary>
        /// DocumentType holds one of these two values. A new document defaults to the workspace
        /// value, and only the application value makes IsApplicationDocument true, which turns off
        /// advanced editing here and adding connections in RoyalFolder.
        /// </summary>
        public const string DOCUMENT_TYPE_WORKSPACE = /*_(*/"Workspace"/*)*/;
        public const string DOCUMENT_TYPE_APPLICATION = /*_(*/"Application"/*)*/;
        public const string DEFAULT_DOCUMENT_NAME_WORKSPACE = /*_(*/"New Document"/*)*/;
        public const string DEFAULT_DOCUMENT_NAME_APPLICATION = /*_(*/"Application"/*)*/;



        public DallaRex(RoyalStore royalStore)
            : base(royalStore)
        {
            // Runs after the RoyalFolder constructor has created the child list and the folder
            // properties, so the document properties are added on top of those.
            InitializeProperties();
        }
        #endregion
        #region Properties
        #region Definitions
        public override string ObjectType { get { return ObjectTypeName; } }
        public override string ObjectTypeFull { get { return ObjectTypeFullName; } }
        public override string ObjectTypeShort { get { return ObjectTypeShortName; } }
        /// <summary>
        /// Adds one more segment to the folder's hierarchy string, which already ends in
        /// "/RoyalFolder", so the document's value ends in "/RoyalFolder/DallaRex".
        /// </summary>
        public override string ObjectTypeHirachy { get { return base.ObjectTypeHirachy + "/" + ObjectTypeName; } }

        public bool IsInitialized { get; set; }
        public bool IsApplicationDocument { get { return DocumentType == DOCUMENT_TYPE_APPLICATION; } }
        public override bool CanAdvancedEdit
        {
            get
            {
                if (IsApplicationDocument)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Returns true without the ad hoc and default-setting checks that RoyalFolder applies, so
        /// the document's own settings stay editable.
        /// </summary>
        public override bool CanEdit
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Returning this lets folder code that calls GetDocument(), such as CanAddConnection, read
        /// the document type when it runs on the document itself.
        /// </summary>
        public override DallaRex GetDocument()
        {
            return this;
        }

        /// <summary>
        /// The document is the root of the tree, so it answers false for both delete and duplicate
        /// whatever its folder flags say.
        /// </summary>
        public override bool CanDelete
        {
            get
            {
                return false;
            }
        }
        public override bool CanDuplicate
        {
            get
            {
                return false;
            }
        }

        #endregion
        #region Methods
        public List<RoyalPasswordProperty> GetAllPasswordProperties()
        {
            //Collect the password properties of all children, including the trashcan
            List<RoyalPasswordProperty> passwordPropertyList = new List<RoyalPasswordProperty>();

            // Walks the whole tree, trash contents included. GetChildren still leaves out
            // RoyalApplicationSetting objects and any ad hoc folder holding no connection, and the
            // document's own registered password properties are not added.
            List<RoyalBase> roObjects = GetChildren(true, ObjectScopes.IncludeTrashcan);
            foreach (RoyalBase royObject in roObjects)
            {
                // The values of each object's RegisteredPasswordProperties are appended in tree
                // order, and an object with none adds nothing.
                passwordPropertyList.AddRange(royObject.RegisteredPasswordProperties.Values);
            }
            return passwordPropertyList;
        }

        /// <summary>
        /// Cached result of GetTrashcan. It stays null until InitTrashcan or the Trashcan property
        /// first runs.
        /// </summary>
        RoyalTrash _trashcan;
        /// <summary>
        /// Looks up (or creates) the trashcan the first time it is needed. Must be called whenever the Trashcan object is accessed.
        /// </summary>
        public void InitTrashcan()
        {
            if (_trashcan == null)
                _trashcan = GetTrashcan();
        }

        /// <summary>
        /// Scans direct children only. The first RoyalTrash found becomes the result, and every
        /// later one has its children moved into that first one and is then deleted from the store,
        /// so at most one trashcan remains. Example: trash folders T1 and then T2 holding X leave
        /// T1 holding X, and T2 is deleted.
        /// </summary>
        private RoyalTrash GetTrashcan()
        {
            RoyalTrash retval = null;
            RoyalTrash trashcan;
            // GetChildren returns a newly built list, so moving and deleting through the store
            // inside this loop does not change the sequence being enumerated.
            foreach (RoyalBase child in GetChildren(false, ObjectScopes.IncludeTrashcan))
            {
                if (child is RoyalTrash)
                {
                    trashcan = (RoyalTrash)child;
                    if (retval != null)
                    {
                        foreach (RoyalBase trashChildren in trashcan.GetChildren(false, ObjectScopes.IncludeTrashcan))
                        {
                            GetStore().MoveTo(trashChildren, retval, Guid.Empty);
                        }
                        GetStore().DeleteRoyalObject(trashcan);
                    }
                    else
                        retval = trashcan;
                }
            }
            // When no trashcan is among the children, a new one is created through the store by
            // type name, and a null or wrongly typed result throws.
            if (retval == null)
            {
                retval = _royalStore.CreateNewRoyalObjectByName("RoyalTrash") as RoyalTrash;
                if (retval==null)
                    throw new Exception("Cannot create RoyalTrash object.");
                retval.Name = DEFAULT_FOLDER_NAME_TRASHCAN;
                // Appended at the end with ObjectAdded raised (noGUIcallback is false) but with no
                // licence check (raiseLicenseCheck is false).
                Add(retval, Guid.Empty, false, false);
            }
            return retval;
        }
        #region Properties
        /// <summary>
        /// Every read goes through InitTrashcan. The first read may search, merge or create, and
        /// later reads return the cached object.
        /// </summary>
        public RoyalTrash Trashcan { get { InitTrashcan(); return _trashcan; } }

        RoyalProperty<bool> _ConvertPasswordProperties;
        public bool ConvertPasswordProperties
        {
            get { return _ConvertPasswordProperties.Value; }
            set { _ConvertPasswordProperties.Value = value; }
        }
        RoyalProperty<string> _DocumentType;
        public string DocumentType
        {
            get { return _DocumentType.Value; }
            set { _DocumentType.Value = value; }
        }
        RoyalProperty<RoyalSaveOption> _SaveOption;
        public RoyalSaveOption SaveOption
        {
            get { return _SaveOption.Value; }
            set { _SaveOption.Value = value; }
        }
        RoyalProperty<AutoMergeOptions> _AutoMergeOption;
        public AutoMergeOptions AutoMergeOption
        {
            get { return _AutoMergeOption.Value; }
            set { _AutoMergeOption.Value = value; }
        }
        RoyalProperty<string> _FileName;
        public string FileName
        {
            get { return _FileName.Value; }
            set { _FileName.Value = value; }
        }
        RoyalProperty<string> _PasswordHash;
        public string PasswordHash
        {
            get { return _PasswordHash.Value; }
            set { _PasswordHash.Value = value; }
        }
        RoyalProperty<bool> _AutoSaveOnClose;
        public bool AutoSaveOnClose
        {
            get { return _AutoSaveOnClose.Value; }
            set { _AutoSaveOnClose.Value = value; }
        }
        /// <summary>
        /// Defaults to 30, and the friendly name gives the unit as days.
        /// </summary>
        RoyalProperty<int> _DeletedObjectRetention;
        public int DeletedObjectRetention
        {
            get { return _DeletedObjectRetention.Value; }
            set { _DeletedObjectRetention.Value = value; }
        }
        /// <summary>
        /// Not saved in document file. Used during dialog edit
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// Not saved in document file. Used for internal swap back and forth between new with Password and old without Password
        /// </summary>
        public string PasswordOld { get; set; }
        /// <summary>
        /// This is needed for RoyalFileOpenSaveManager when master password entered for ad-hoc  store and main opened together.
        /// </summary>
        public bool PasswordAllowedForReuse { get; set; }
        /// <summary>
        /// Not saved
        /// </summary>
        public bool DoNotShowEncryptionWarningAnymore { get; set; }

        #endregion
        #endregion
        #endregion
        #region Init Destory Save
        /// <summary>
        /// Each property gets its stored name, category and editor sort order. The first four are
        /// hidden, while file name, encryption, save on close and retention are shown in the order
        /// 50, 105, 107 and 110.
        /// </summary>
        void InitializeProperties()
        {
            _ConvertPasswordProperties = new RoyalProperty<bool>(this, "ConvertPasswordProperties", false) { DefaultValue = false, Category = "General", FriendlyName = "ConvertPasswordProperties", SortOrder = 0, IsCommonField = false, IsHiddenProperty = true, SkipIsModifiedCheck = false };
            _DocumentType = new RoyalProperty<string>(this, "DocumentType", false) { DefaultValue = DOCUMENT_TYPE_WORKSPACE, Category = "General", FriendlyName = "Document Type", SortOrder = 0, IsCommonField = false, IsHiddenProperty = true, SkipIsModifiedCheck = false };
            _SaveOption = new RoyalProperty<RoyalSaveOption>(this, "SaveOption", false) { DefaultValue = RoyalSaveOption.AskMeBeforeSave, Category = "General", FriendlyName = "Save Mode", SortOrder = 0, IsCommonField = false, IsHiddenProperty = true, SkipIsModifiedCheck = false };
            _AutoMergeOption = new RoyalProperty<AutoMergeOptions>(this, "AutoMergeOption", false) { DefaultValue = AutoMergeOptions.AlwaysAskToMergeFileAsSoonAsItHasChangedOutsideRoyalTS, Category = "General", FriendlyName = "Auto Merge Option", SortOrder = 0, IsCommonField = false, IsHiddenProperty = true, SkipIsModifiedCheck = false };
            // FileName is the only property here marked SkipIsModifiedCheck.
            _FileName = new RoyalProperty<string>(this, "FileName", false) { DefaultValue = string.Empty, Category = "General", FriendlyName = "File Name", SortOrder = 50, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = true };
            _PasswordHash = new RoyalProperty<string>(this, "PasswordHash", false) { DefaultValue = string.Empty, Category = "General", FriendlyName = "Encryption", SortOrder = 105, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };

            _AutoSaveOnClose = new RoyalProperty<bool>(this, "AutoSaveOnClose", false) { DefaultValue = false, Category = "General", FriendlyName = "Save Document on Close", SortOrder = 107, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };
            _DeletedObjectRetention = new RoyalProperty<int>(this, "DeletedObjectRetention", false) { DefaultValue = 30, Category = "General", FriendlyName = "Deleted Object Retention (in Days)", SortOrder = 110, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };

            // The fields that are not persisted start empty and reuse starts allowed. They are
            // plain auto-properties and have no RoyalProperty behind them.
            Password = string.Empty;
            PasswordOld = string.Empty;
            PasswordAllowedForReuse = true;
            DoNotShowEncryptionWarningAnymore = false;
        }
        #endregion
    }
}
