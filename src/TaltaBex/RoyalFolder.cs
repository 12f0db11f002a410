/*
 * Models a folder in the roTS tree: it owns an ordered list of child objects and keeps their order
 * through PositionNr values spaced two apart. Children arrive through Add or AddInternal, which
 * run a licence check and register the object in the store cache, or through AddInternalForMove,
 * which keeps the cache entry and detaches the object from its old folder. Both place the object
 * by a neighbour's position and then call Resort. Recursive walks over the list serve type
 * searches, child listings, counts, display rows, modification checks and saving, and each walk
 * skips trash, ad hoc or setting objects by its own rules. Capability flags deny most edits on ad
 * hoc and default-setting folders.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace TaltaBex
{
    /// <summary>
    /// The RoyalFolder is part of the roTS object model. It is a container for other objects.
    /// </summary>
    public partial class RoyalFolder : RoyalObject
    {
        #region Constructors and Constants
        /// <summary>
        /// Children in display order. After any Resort or Sort their PositionNr values are 1, 3, 5
        /// and so on.
        /// </summary>
        private List<RoyalBase> _royalObjects;
        public const string ObjectTypeName = /*_(*/"RoyalFolder"/*)*/;
        public const string ObjectTypeFullName = /*_(*/"Folder"/*)*/;
        public const string ObjectTypeShortName = /*_(*/"Folder"/*)*/;

        public RoyalFolder(RoyalStore royalStore)
            : base(royalStore)
        {
            // Created before InitializeProperties, so subclasses such as DallaRex find the list
            // ready when their own constructors run.
            _royalObjects = new List<RoyalBase>();
            InitializeProperties();
        }

        #endregion
        #region Properties

        #region Definitions
        public override string ObjectType { get { return ObjectTypeName; } }
        public override string ObjectTypeFull { get { return ObjectTypeFullName; } }
        public override string ObjectTypeShort { get { return ObjectTypeShortName; } }
        /// <summary>
        /// Adds "/RoyalFolder" to RoyalObject's hierarchy string, and subclasses append their own
        /// name after it.
        /// </summary>
        public override string ObjectTypeHirachy { get { return base.ObjectTypeHirachy + "/" + ObjectTypeName; } }

        public const string DEFAULT_FOLDER_NAME_CONNECTIONS = /*_(*/"Connections"/*)*/;
        public const string DEFAULT_FOLDER_NAME_CREDENTIALS = /*_(*/"Credentials"/*)*/;
        public const string DEFAULT_FOLDER_NAME_TASKS = /*_(*/"Tasks"/*)*/;
        public const string DEFAULT_FOLDER_NAME_ADHOC = /*_(*/"Ad Hoc"/*)*/;
        public const string DEFAULT_FOLDER_NAME_DEFAULTSETTINGS = /*_(*/"Default Settings"/*)*/;
        public const string DEFAULT_FOLDER_NAME_TRASHCAN = /*_(*/"Trashcan"/*)*/;
        public const string DEFAULT_FOLDER_NAME_SETTINGS = /*_(*/"Options"/*)*/;

        /// <summary>
        /// Whether this object has any object of the given type as a child
        /// </summary>
        public bool HasChildredOfType<T>() where T : RoyalBase
        {
            // Depth-first and short-circuiting. A direct child of type T answers true at once;
            // otherwise each child folder is searched in turn. There is no trash filter, so
            // objects in the trashcan count, and an empty folder gives false.
            foreach (RoyalBase child in this._royalObjects)
            {
                if (child is T)
                    return true;
                if (child is RoyalFolder)
                {
                    if (((RoyalFolder)child).HasChildredOfType<T>())
                        return true;
                }
            }
            return false;
        }

        public bool HasTaskChildren
        {
            get
            {
                return HasChildredOfType<RoyalTask>();
            }
        }

        public bool HasCredentialChildren
        {
            get
            {
                return HasChildredOfType<RoyalCredential>();
            }
        }

        public override bool HasChildren
        {
            get
            {
                // Counts direct children only, unlike HasChildredOfType, which descends.
                if (_royalObjects.Count > 0)
                    return true;
                return false;
            }

        }
        public override bool CanAddConnection
        {
            get
            {
                // Connections cannot go into default-setting folders, nor anywhere in a document
                // whose type is Application. GetDocument supplies that document.
                if (IsDefaultSetting || GetDocument().IsApplicationDocument)
                    return false;
                return true;
            }
        }
        public override bool CanAddFolder
        {
            get
            {
                if (IsAdHoc)
                    return false;
                if (IsDefaultSetting)
                    return false;
                return true;
            }
        }
        public override bool CanAddConfigElement
        {
            get
            {
                if (IsAdHoc)
                    return false;
                if (IsDefaultSetting)
                    return false;
                return true;
            }
        }
        public override bool CanAdvancedEdit
        {
            get
            {
                if (IsAdHoc)
                    return false;
                if (IsDefaultSetting)
                    return false;
                return true;
            }
        }
        public override bool CanConnect
        {
            get
            {
                return false;
            }
        }

        public override bool CanDelete
        {
            get
            {
                if (IsAdHoc)
                    return false;
                // The root document folder also refuses deletion here, besides DallaRex overriding
                // CanDelete itself.
                if (IsDefaultSetting || this == GetDocument())
                    return false;
                return true;
            }
        }
        public override bool CanDuplicate
        {
            get
            {
                if (IsAdHoc)
                    return false;
                if (IsDefaultSetting)
                    return false;
                return true;
            }
        }
        public override bool CanEdit
        {
            get
            {
                if (IsAdHoc)
                    return false;
                if (IsDefaultSetting)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Ad hoc folders may hold children, unlike default-setting folders, but Add still refuses
        /// folders inside an ad hoc folder.
        /// </summary>
        public override bool CanHaveChildren
        {
            get
            {
                if (IsDefaultSetting)
                    return false;
                return true;
            }
        }
        public override bool CanRename
        {
            get
            {
                if (IsAdHoc)
                    return false;
                if (IsDefaultSetting)
                    return false;
                return true;
            }
        }
        public override bool CanSort
        {
            get
            {
                if (IsAdHoc)
                    return false;
                if (IsDefaultSetting)
                    return false;
                return true;
            }
        }
        public override int RoyalObjectTypeSortOrder { get { return 300; } }
        public override bool HasSibling { get { return false; } }
        public override bool IsConnected
        {
            get
            {
                // Child folders that don't override IsConnected answer through this same getter,
                // so one connected object anywhere below makes every folder above it report true.
                foreach (RoyalBase royObject in this._royalObjects)
                {
                    if (royObject.IsConnected)
                        return true;
                }
                return false;
            }
        }
        #endregion
        #endregion
        #region Methods

        public override RoyalBase DuplicateObject(bool includeContainingObjects = true)
        {
            // The base copy is made with true whatever includeContainingObjects says. Its child
            // list is then emptied, so it holds only the copies added below.
            RoyalFolder royalObject = (RoyalFolder)base.DuplicateObject(true);
            royalObject._royalObjects.Clear();
            Guid previousRoyalObjectID = Guid.Empty;
            // Each child is deep-copied and added right after the previous copy, with the first
            // one appended through Guid.Empty, so the copies keep the original order. Each Add
            // runs the licence check and raises ObjectAdded.
            if (includeContainingObjects)
            {
                foreach (RoyalBase origRoyalObject in this._royalObjects)
                {
                    RoyalBase newRoyalObject = origRoyalObject.DuplicateObject(true);
                    royalObject.Add(newRoyalObject, previousRoyalObjectID);
                    previousRoyalObjectID = newRoyalObject.ID;
                }
            }
            return royalObject;
        }

        public override bool IsModified(bool includeSkippedProperties)
        {

            // Returns true as soon as this folder's own properties or any descendant report a
            // change, and child folders recurse through this same override.
            if (base.IsModified(includeSkippedProperties))
                return true;
            foreach (RoyalBase royObject in this._royalObjects)
            {
                if (royObject.IsModified(includeSkippedProperties))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Adds a royalObject as a child to this object
        /// The actual position of that RoyalObject is after the specified RoyalObject;
        /// If royalObjectToInsertAfterID is Guid.Empty, the new RoyalObject is appended at the end
        /// </summary>
        /// <param name="noGUIcallback">In some cases (like Recycle bin cleanup) we do not update the GUI</param>
        public void Add(RoyalBase royalObjectToAdd, Guid royalObjectToInsertAfterID, bool noGUIcallback = false, bool raiseLicenseCheck = true)
        {
            // Checked before anything changes, so a refused folder leaves both this folder and the
            // object untouched.
            if (this.IsAdHoc && royalObjectToAdd is RoyalFolder)
                throw new Exception("AdHoc folder does not allow folders to be added");
            AddInternal(royalObjectToAdd, royalObjectToInsertAfterID, Guid.Empty, raiseLicenseCheck);
            // If AddInternal throws, the event below is never raised.
            if (noGUIcallback)
                return;
            GetStore().RaiseObjectAdded(new RoyalEventArgs(royalObjectToAdd));
        }

        /// <summary>
        /// Moves an object that already sits in another folder of the same store. Its current
        /// parent must list it, or RemoveForMove throws.
        /// </summary>
        public void AddInternalForMove(RoyalBase royalObjectToAdd, Guid royalObjectToInsertAfterID, Guid royalObjectToInsertBeforeID)
        {
            RoyalEventArgs e = new RoyalEventArgs(royalObjectToAdd);
            RoyalFolder parent = royalObjectToAdd.GetParent();
            // ParentID is set before the licence check so that handlers see the target folder. On
            // cancel it is set back, and the object stays in its folder; else it leaves it here.
            royalObjectToAdd.ParentID = this.ID;
            e.RoyalStore = GetStore();
            GetStore().RaiseLicenseCheck(e);
            if (e.Cancel)
            {
                royalObjectToAdd.ParentID = parent.ID;
                throw new Exception("Operation stopped by licence check");
            }
            // RemoveForMove resorts the old folder and raises ObjectDeleted, so views drop the
            // object from its old place before it is listed here.
            parent.RemoveForMove(royalObjectToAdd);
            _royalObjects.Add(royalObjectToAdd);
            //No need to add to cache since we already have it in cache during MOVE operation
            if (royalObjectToInsertAfterID != Guid.Empty)
            {
                // Insert after: the neighbour's PositionNr plus 1 is even and falls in the gap
                // after that odd-numbered neighbour, which is looked up in the store with
                // IncludeTrashcan. Example: with positions 1, 3, 5, inserting after 3 gives 4,
                // which sorts between 3 and 5 and is renumbered to 1, 3, 5, 7.
                royalObjectToAdd.PositionNr = _royalStore.GetObjectByID(royalObjectToInsertAfterID, ObjectScopes.IncludeTrashcan).PositionNr + 1;
                // Resort uses its default recursive mode, so every subfolder below this one is
                // renumbered too.
                Resort();
            }
            else if (royalObjectToInsertBeforeID != Guid.Empty)
            {
                // Insert before: the neighbour's PositionNr minus 1, so inserting before position
                // 3 gives 2, which lands between 1 and 3.
                royalObjectToAdd.PositionNr = _royalStore.GetObjectByID(royalObjectToInsertBeforeID, ObjectScopes.IncludeTrashcan).PositionNr - 1;
                Resort();
            }
            else
                royalObjectToAdd.PositionNr = GetNextPositionNrForAppend();
        }
        public void AddInternal(RoyalBase royalObjectToAdd, Guid royalObjectToInsertAfterID, Guid royalObjectToInsertBeforeID, bool raiseLicenseCheck = true)
        {
            // Kept so that a failed cache registration can restore the object's former parent.
            Guid previousParentID = royalObjectToAdd.ParentID;
            royalObjectToAdd.ParentID = this.ID;
            if (raiseLicenseCheck)
            {
                RoyalEventArgs e = new RoyalEventArgs(royalObjectToAdd);
                e.RoyalStore = GetStore();
                GetStore().RaiseLicenseCheck(e);
                if (e.Cancel)
                {
                    // A refused licence check sets ParentID to Guid.Empty rather than restoring
                    // the previous value. Nothing has been cached or listed at this point.
                    royalObjectToAdd.ParentID = Guid.Empty;
                    throw new Exception("Operation stopped by licence check");
                }
            }
            // Unlike the move path, a new object must be registered in the store cache, so
            // GetObjectByID can find it. An id already cached is refused before the object is listed.
            try
            {
                GetStore().RoyalObjectCacheAdd(royalObjectToAdd);
            }
            catch
            {
                royalObjectToAdd.ParentID = previousParentID;
                throw;
            }
            // The object is listed only after caching has succeeded, so on failure the list and
            // the store cache stay in step.
            _royalObjects.Add(royalObjectToAdd);
            if (royalObjectToInsertAfterID != Guid.Empty)
            {
                royalObjectToAdd.PositionNr = _royalStore.GetObjectByID(royalObjectToInsertAfterID, ObjectScopes.IncludeTrashcan).PositionNr + 1;
                Resort();
            }
            else if (royalObjectToInsertBeforeID != Guid.Empty)
            {
                royalObjectToAdd.PositionNr = _royalStore.GetObjectByID(royalObjectToInsertBeforeID, ObjectScopes.IncludeTrashcan).PositionNr - 1;
                Resort();
            }
            else
                royalObjectToAdd.PositionNr = GetNextPositionNrForAppend();
        }

        public void RemoveForMove(RoyalBase royalObjectToRemove)
        {
            // Only direct children can be removed; for anything else the method throws and the
            // list is unchanged.
            if (_royalObjects.Contains(royalObjectToRemove))
            {
                _royalObjects.Remove(royalObjectToRemove);
                Resort();
                //No need to remove from cache since we need it in cache during MOVE operation
                GetStore().RaiseObjectDeleted(new RoyalEventArgs(royalObjectToRemove));
            }
            else
                throw new Exception("Object to be deleted not found");
        }

        public void Remove(RoyalBase royalObjectToRemove)
        {
            // Remove and RemoveInternal take the object out of both the list and the store cache.
            // Neither raises ObjectDeleted, unlike RemoveForMove.
            RemoveInternal(royalObjectToRemove);
        }
        public void RemoveInternal(RoyalBase royalObjectToRemove)
        {
            if (_royalObjects.Contains(royalObjectToRemove))
            {
                _royalObjects.Remove(royalObjectToRemove);
                Resort();
                GetStore().RoyalObjectCacheRemove(royalObjectToRemove);
            }
            else
                throw new Exception("Object to be deleted not found");
        }
        /// <summary>
        /// Moves objects whose ParentID does not match the folder that holds them into the folder their ParentID refers to,
        /// to avoid data loss
        /// </summary>
        public void PlaceOphansInFosterFolders()
        {
            // Moves are collected first and run after the loop, because MoveTo changes this
            // folder's list, and a List cannot be modified while a foreach walks it.
            Dictionary<RoyalBase, RoyalFolder> objectToMove = new Dictionary<RoyalBase, RoyalFolder>();
            RoyalFolder folder;
            foreach (RoyalBase obj in this._royalObjects)
            {
                // An orphan is a child whose ParentID names another folder. That ID must resolve
                // to a RoyalFolder, since the cast throws otherwise.
                if (obj.ParentID != this.ID)
                {
                    //This is orphan
                    folder = (RoyalFolder)GetStore().GetObjectByID(obj.ParentID, ObjectScopes.IncludeTrashcan);
                    // ParentID is pointed back at this folder, the one that actually lists the
                    // object, before the move, and the folder it named is kept in the dictionary
                    // as the target.
                    obj.ParentID = this.ID;
                    objectToMove.Add(obj, folder);
                }
                // Subfolders are repaired in the same pass, before this folder's own moves run.
                if (obj is RoyalFolder)
                    ((RoyalFolder)obj).PlaceOphansInFosterFolders();
            }
            foreach (KeyValuePair<RoyalBase, RoyalFolder> pair in objectToMove)
            {
                // Each orphan goes to the folder its old ParentID named, placed by the ids that
                // GetPrevObjectID and GetNextObjectID report for it.
                GetStore().MoveTo(pair.Key, pair.Value, pair.Key.GetPrevObjectID(), pair.Key.GetNextObjectID());
            }

        }

        /// <summary>
        /// Get all the subobjects in this folder of given types
        /// </summary>
        public List<T> GetRoyalObject<T>(ObjectScopes objectScope = ObjectScopes.ExcludeTrashcan) where T : RoyalBase
        {
            //We dont want to break the royalObject while it is being enumerated, so we work on a copy (array) of the the List
            List<T> list = new List<T>();
            // With ExcludeTrashcan, a child in the trash is skipped together with its whole
            // subtree, and any other scope lets every child through. Results come in pre-order, so
            // a matching folder comes before its own matches.
            foreach (RoyalBase child in _royalObjects.ToArray())
            {
                if (objectScope != ObjectScopes.ExcludeTrashcan || !child.IsInTrash())
                {
                    if (child is T)
                        list.Add((T)child);
                    if (child is RoyalFolder)
                        list.AddRange(((RoyalFolder)child).GetRoyalObject<T>(objectScope));
                }
            }
            return list;
        }


        /// <summary>
        /// Get all the subobjects in this folder 
        /// </summary>
        public List<RoyalBase> GetChildren(bool recursive, ObjectScopes objectScope = ObjectScopes.ExcludeTrashcan)
        {
            List<RoyalBase> list = new List<RoyalBase>();
            foreach (RoyalBase child in _royalObjects)
            {
                // With ExcludeTrashcan, both the trashcan itself and anything in the trash are
                // skipped along with their subtrees.
                if (objectScope != ObjectScopes.ExcludeTrashcan || (!child.IsInTrash() && !(child is RoyalTrash)))
                {
                    // Skips an ad hoc folder that holds no RoyalConnection at any depth, together
                    // with its contents; the double negation means IsAdHoc is true. Other folders
                    // pass.
                    if (!(child is RoyalFolder && !(child.IsAdHoc) == false && ((RoyalFolder)child).HasChildredOfType<RoyalConnection>() == false))
                    {
                        // RoyalApplicationSetting objects get no entry, but a folder of that type
                        // is still descended when recursive is set.
                        if (!(child is RoyalApplicationSetting))
                            list.Add(child);
                        if (recursive && child is RoyalFolder)
                            list.AddRange(((RoyalFolder)child).GetChildren(recursive, objectScope));
                    }
                }
            }

            return list;
        }
        /// <summary>
        /// Get number of child connections. RoyalConnections that are default setting or templates do not count
        /// </summary>
        public int GetConnectionCount()
        {
            int count = 0;
            foreach (RoyalBase child in _royalObjects)
            {
                // Counts regular connections only, leaving out default settings, templates and
                // plugin overrides.
                if ((child as RoyalConnection) != null && !((child as RoyalConnection).IsDefaultSetting) && !((child as RoyalConnection).IsConnectionTemplate) && !((child as RoyalConnection).IsPluginOverride))
                    count++;
                // The trashcan is not descended, so connections in it are not counted. Example:
                // two regular connections and a template here, one connection in a subfolder and
                // three in the trashcan give 3.
                if (!(child is RoyalTrash) && child is RoyalFolder)
                    count += ((RoyalFolder)child).GetConnectionCount();
            }
            return count;
        }
        public int GetCredentialCount()
        {
            int count = 0;
            foreach (RoyalBase child in _royalObjects)
            {
                // Only default-setting credentials are left out, and trash contents are skipped as
                // in GetConnectionCount.
                if ((child as RoyalCredential) != null && !((child as RoyalCredential).IsDefaultSetting))
                    count++;
                if (!(child is RoyalTrash) && child is RoyalFolder)
                    count += ((RoyalFolder)child).GetCredentialCount();
            }
            return count;
        }


        /// <summary>
        /// Get number of child RoyalConnection and how many of them is connected.
        /// This is only done for regular connections, so default settings do not count
        /// </summary>
        public void GetConnectionAndConnectedCount(ref int connectionCount, ref int connectedConnectionCount)
        {
            //Get child connections
            foreach (RoyalBase child in _royalObjects)
            {
                // Both counters are added to rather than reset, so callers start them at zero.
                // Unlike GetConnectionCount, connection templates are counted here; default
                // settings and plugin overrides are not.
                if ((child as RoyalConnection) != null && !((child as RoyalConnection).IsDefaultSetting) && !((child as RoyalConnection).IsPluginOverride))
                {
                    connectionCount++;
                    if (child.IsConnected)
                        connectedConnectionCount++;
                }

                // The trashcan is skipped, as in the count methods.
                if (!(child is RoyalTrash) && child is RoyalFolder)
                    ((RoyalFolder)child).GetConnectionAndConnectedCount(ref connectionCount, ref connectedConnectionCount);
            }
        }

        internal override void Save(List<DocumentKeyValuePair> kvpList)
        {
            // An ad hoc folder writes nothing, neither its own entries nor those of its children.
            if (this.IsAdHoc)
                return;//We omit AD-HOC stuff
            // Entries are written parent first and then children in list order, which is position
            // order once Resort has run.
            base.Save(kvpList);
            foreach (RoyalBase child in this._royalObjects)
            {
                child.Save(kvpList);
            }
        }
        public override void UpdateSavedToDiskStatus()
        {
            // Unlike Save, this also reaches ad hoc folders and their children.
            base.UpdateSavedToDiskStatus();
            foreach (RoyalBase child in this._royalObjects)
            {
                child.UpdateSavedToDiskStatus();
            }
        }

        /// <summary>
        /// Set values for mandatory fields that are empty
        /// </summary>
        public override void InitRequiredFileds()
        {
            base.InitRequiredFileds();
            // Folders start collapsed once the required fields are filled.
            IsExpanded = false;
        }

        /// <summary>
        /// Gets a List of DisplayRows that represents all the children objects of this folder
        /// </summary>
        public List<DisplayRow> FolderObjectsAsDisplayRowList(bool recursive, int maxRecords = 0)
        {
            List<DisplayRow> rows = new List<DisplayRow>();
            // A maxRecords of 0 or below means there is no limit.
            FillListWithDisplayRows(rows, recursive, maxRecords);
            return rows;
        }
        /// <summary>
        /// Fills the list with DisplayRows from children objects of this folder
        /// </summary>
        private void FillListWithDisplayRows(List<DisplayRow> list, bool recursive, int maxRecords = 0)
        {
            DisplayRow currentDisplayRow;
            foreach (RoyalBase child in _royalObjects)
            {
                // Same ad hoc rule as GetChildren: an ad hoc folder with no connection below it is
                // skipped together with its contents.
                if (!(child is RoyalFolder && !(child.IsAdHoc) == false && ((RoyalFolder)child).HasChildredOfType<RoyalConnection>() == false))
                {
                    // The trashcan and plugin overrides are skipped together with everything under
                    // them.
                    if (!(child is RoyalTrash)
                        && !(child.IsPluginOverride)
                    )
                    {
                        if (!(child is RoyalApplicationSetting))
                        {
                            currentDisplayRow = new DisplayRow();
                            child.FillInDisplayRowDataForList(ref currentDisplayRow);
                            // The limit is checked after the row is built but before it is added,
                            // so the list never exceeds maxRecords. Example: maxRecords 2 with
                            // plain children A, B and C adds A and B, then breaks at C.
                            if (maxRecords > 0 && list.Count >= maxRecords)
                                break;
                            list.Add(currentDisplayRow);
                        }
                        if (child is RoyalFolder)
                        {
                            // A default-setting folder gets a row of its own, but its contents are
                            // never listed.
                            if (!child.IsDefaultSetting)
                            {
                                if (recursive)
                                {
                                    // Checked again before descending. When a subfolder stops at
                                    // the limit, the parent's next child meets the check above and
                                    // ends this loop too.
                                    if (maxRecords > 0 && list.Count >= maxRecords)
                                        break;
                                    ((RoyalFolder)child).FillListWithDisplayRows(list, recursive, maxRecords);
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override string ListInfoDisconnectTask
        {
            get { return PostDisconnectTaskName; }
        }

        protected override string ListInfoConnectTask
        {
            get { return PreConnectTaskName; }
        }

        protected override string ListInfoAutomaticLogon
        {
            // Shown in list views as "Yes" or "No".
            get { return CredentialAutologon ? "Yes" : "No"; }
        }
        protected override string ListInfoPassword
        {
            get { return _CredentialPassword.IsThereAValue; }
        }

        protected override string ListInfoUserName
        {
            get { return EffectiveUsername; }
        }


        /// <summary>
        /// Sort folder contents by sort index. You can get the sort index trough the Argument.
        /// It has a feature list where each sort index has a direction. The first entry is the primary sort order.
        /// SortDirection.Descending gives a descending property sort
        /// </summary>
        public void Sort(RoyalStore.SortArgument sortArgument)
        {
            // SortComparer hands each comparison to the argument's CompareRoyalObjects. List.Sort
            // is not stable, so items that compare equal may swap places. RenumberObjects then
            // writes 1, 3, 5, ... so that later inserts by position still work.
            _royalObjects.Sort(new SortComparer(sortArgument));
            RenumberObjects();
            // Subfolders are sorted only when the argument asks for it.
            if (sortArgument.ApplyToSubfolders)
            {
                foreach (RoyalBase child in _royalObjects)
                {
                    if (child is RoyalFolder)
                        ((RoyalFolder)child).Sort(sortArgument);
                }
            }
        }
        /// <summary>
        /// Resort folder contents by position nr.
        /// </summary>
        public void Resort(bool recursive = true)
        {
            // Orders by the existing PositionNr, so the even numbers that inserts produce slot
            // between their odd-numbered neighbours. Renumbering afterwards restores the odd
            // series.
            _royalObjects.Sort(new ResortComparer());
            RenumberObjects();
            if (recursive)
            {
                foreach (RoyalBase child in _royalObjects)
                {
                    if (child is RoyalFolder)
                        ((RoyalFolder)child).Resort();
                }
            }
        }

        /// <summary>
        /// Get a position nr for Add with royalObjectToInsertAfterID == Guid.Empty
        /// </summary>
        public int GetNextPositionNrForAppend()
        {
            //Leave 1 spaces between objects
            return (_royalObjects.Count * 2) + 2;
        }
        private void RenumberObjects()
        {
            // Odd numbers from 1 in steps of 2 leave an even gap after every child, which is
            // exactly where inserts at a neighbour's number plus or minus 1 land. Example: four
            // children get 1, 3, 5, 7.
            int position = 1;
            foreach (RoyalBase child in _royalObjects)
            {
                child.PositionNr = position;
                position += 2;
            }
        }

        #endregion
        #region Inner Classes

        /// <summary>
        /// Adapts the sort argument to IComparer so that List.Sort can use it.
        /// </summary>
        private class SortComparer : System.Collections.Generic.IComparer<RoyalBase>
        {
            RoyalStore.SortArgument Argument;
            public SortComparer(RoyalStore.SortArgument sortArgument)
            {
                Argument = sortArgument;
            }
            public int Compare(RoyalBase x, RoyalBase y)
            {
                return Argument.CompareRoyalObjects(x, y);
            }
        }
        private class ResortComparer : System.Collections.Generic.IComparer<RoyalBase>
        {
            public ResortComparer()
            {
            }
            public int Compare(RoyalBase x, RoyalBase y)
            {
                // Subtraction gives a negative, zero or positive result by position; for example,
                // 3 - 5 = -2 puts the object at 3 first.
                return x.PositionNr - y.PositionNr;
            }
        }

        #endregion
        #region Init Destory Save
        void InitializeProperties()
        {
            // Both are hidden from the editor and marked SkipIsModifiedCheck, like FileName on the
            // document.
            _IsExpanded = new RoyalProperty<bool>(this, "IsExpanded", false) { DefaultValue = false, Category = /*_(*/"Folder"/*_e)*/, FriendlyName = /*_(*/"Folder Expanded"/*_e)*/, SortOrder = 0, IsCommonField = false, IsHiddenProperty = true, SkipIsModifiedCheck = true };
            _IsDynamic = new RoyalProperty<bool>(this, "IsDynamic", false) { DefaultValue = false, Category = /*_(*/"Folder"/*_e)*/, FriendlyName = /*_(*/"Dynamic Folder"/*_e)*/, SortOrder = 0, IsCommonField = false, IsHiddenProperty = true, SkipIsModifiedCheck = true };
        }
        #region Properties
        RoyalProperty<bool> _IsExpanded;
        public bool IsExpanded
        {
            get { return _IsExpanded.Value; }
            set { _IsExpanded.Value = value; }
        }

        RoyalProperty<bool> _IsDynamic;
        public bool IsDynamic
        {
            get { return _IsDynamic.Value; }
            set { _IsDynamic.Value = value; }
        }

        #endregion
        #endregion
    }
}
