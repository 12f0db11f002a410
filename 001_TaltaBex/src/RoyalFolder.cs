using System;
using System.Collections.Generic;
using System.Linq;

namespace TaltaBex
{
    /// <summary>
    /// A folder keeps an ordered child list. Order follows PositionNr, which RenumberObjects keeps
    /// as odd numbers 1, 3, 5 and so on.
    /// </summary>
    public class RoyalFolder : RoyalObject
    {
        public const string ObjectTypeName = "RoyalFolder";

        private List<RoyalBase> _royalObjects;
        private RoyalProperty<bool> _IsExpanded;

        public RoyalFolder(RoyalStore royalStore)
            : base(royalStore)
        {
            _royalObjects = new List<RoyalBase>();
            InitializeProperties();
        }

        /// <summary>
        /// Ad hoc folders reject subfolders. The ObjectAdded event is skipped when noGUIcallback is
        /// true.
        /// </summary>
        public void Add(RoyalBase royalObjectToAdd, Guid royalObjectToInsertAfterID, bool noGUIcallback = false, bool raiseLicenseCheck = true)
        {
            if (IsAdHoc)
            {
                if (royalObjectToAdd is RoyalFolder)
                    throw new Exception("AdHoc folder does not allow folders to be added");
            }

            AddInternal(royalObjectToAdd, royalObjectToInsertAfterID, Guid.Empty, raiseLicenseCheck);

            if (noGUIcallback)
                return;

            GetStore().RaiseObjectAdded(new RoyalEventArgs(royalObjectToAdd));

        }

        /// <summary>
        /// Unlike AddInternal, this always runs the licence check and does not add the object to
        /// the store cache.
        /// </summary>
        public void AddInternalForMove(RoyalBase royalObjectToAdd, Guid royalObjectToInsertAfterID, Guid royalObjectToInsertBeforeID)
        {
            RoyalEventArgs eventArgs = new RoyalEventArgs(royalObjectToAdd);
            // ParentID is set before the licence check so handlers see the target folder. It is
            // reset to Guid.Empty if the check cancels.
            royalObjectToAdd.ParentID = this.ID;
            eventArgs.RoyalStore = GetStore();
            GetStore().RaiseLicenseCheck(ref eventArgs);

            if (eventArgs.Cancel)
            {
                royalObjectToAdd.ParentID = Guid.Empty;
                throw new Exception("Operation stopped by licence check");
            }

            _royalObjects.Add(royalObjectToAdd);

            // An odd neighbour number ±1 gives an even PositionNr that falls between two
            // neighbours. For example, inserting after 3 gives 4, which sorts between 3 and 5;
            // Resort then renumbers everything as 1, 3, 5 and so on. The "after" ID wins when both
            // IDs are given.
            if (royalObjectToInsertAfterID != Guid.Empty)
            {
                royalObjectToAdd.PositionNr = _royalStore.GetObjectByID(royalObjectToInsertAfterID).PositionNr + 1;
                Resort();
            }
            else if (royalObjectToInsertBeforeID != Guid.Empty)
            {
                royalObjectToAdd.PositionNr = _royalStore.GetObjectByID(royalObjectToInsertBeforeID).PositionNr - 1;
                Resort();
            }
        }

        /// <summary>
        /// When neither neighbour ID is given, the object keeps its existing PositionNr and the
        /// list is not resorted.
        /// </summary>
        public void AddInternal(RoyalBase royalObjectToAdd, Guid royalObjectToInsertAfterID, Guid royalObjectToInsertBeforeID, bool raiseLicenseCheck = true)
        {
            RoyalEventArgs eventArgs = new RoyalEventArgs(royalObjectToAdd);
            royalObjectToAdd.ParentID = this.ID;
            eventArgs.RoyalStore = GetStore();

            if (raiseLicenseCheck)
                GetStore().RaiseLicenseCheck(ref eventArgs);

            if (eventArgs.Cancel)
            {
                royalObjectToAdd.ParentID = Guid.Empty;
                throw new Exception("Operation stopped by licence check");
            }

            _royalObjects.Add(royalObjectToAdd);
            GetStore().RoyalObjectCacheAdd(royalObjectToAdd);

            if (royalObjectToInsertAfterID != Guid.Empty)
            {
                royalObjectToAdd.PositionNr = _royalStore.GetObjectByID(royalObjectToInsertAfterID).PositionNr + 1;
                Resort();
            }
            else
                if (royalObjectToInsertBeforeID != Guid.Empty)
                {
                    royalObjectToAdd.PositionNr = _royalStore.GetObjectByID(royalObjectToInsertBeforeID).PositionNr - 1;
                    Resort();
                }
        }

        /// <summary>
        /// Removes the object without touching the store cache but raises ObjectDeleted.
        /// RemoveInternal does the reverse. Both throw if the object is not a child.
        /// </summary>
        public void RemoveForMove(RoyalBase royalObjectToRemove)
        {
            if (_royalObjects.Contains(royalObjectToRemove))
            {
                _royalObjects.Remove(royalObjectToRemove);

                GetStore().RaiseObjectDeleted(new RoyalEventArgs(royalObjectToRemove));
            }
            else
                throw new Exception("Object to be deleted not found");
        }

        public void Remove(RoyalBase royalObjectToRemove)
        {
            RemoveInternal(royalObjectToRemove);
        }

        public void RemoveInternal(RoyalBase royalObjectToRemove)
        {
            if (_royalObjects.Contains(royalObjectToRemove))
            {
                _royalObjects.Remove(royalObjectToRemove);

                GetStore().RoyalObjectCacheRemove(royalObjectToRemove);
            }
            else
                throw new Exception("Object to be deleted not found");
        }

        /// <summary>
        /// Children whose ParentID points elsewhere are moved to the folder that ID names. Their
        /// ParentID is reset to this folder first so the move starts from where they are actually
        /// held. Moves are collected and done after the loop, because changing _royalObjects while
        /// enumerating it would throw.
        /// </summary>
        public void PlaceOphansInFosterFolders()
        {
            Dictionary<RoyalBase, RoyalFolder> orphans = new Dictionary<RoyalBase, RoyalFolder>();
            foreach (RoyalBase myRoyalObject in _royalObjects)
            {
                if (myRoyalObject.ParentID != this.ID)
                {
                    // Throws if the ParentID refers to an object that is not a RoyalFolder.
                    RoyalFolder fosterFolder = (RoyalFolder)GetStore().GetObjectByID(myRoyalObject.ParentID);
                    myRoyalObject.ParentID = this.ID;
                    orphans.Add(myRoyalObject, fosterFolder);
                }
                if (myRoyalObject is RoyalFolder)
                    ((RoyalFolder)myRoyalObject).PlaceOphansInFosterFolders();
            }
            foreach (KeyValuePair<RoyalBase, RoyalFolder> orphan in orphans)
            {
                GetStore().MoveTo(orphan.Key, orphan.Value, orphan.Key.GetPrevObjectID(), orphan.Key.GetNextObjectID());
            }
        }

        /// <summary>
        /// Walks the whole subtree depth-first. A matching folder is listed before its own
        /// descendants.
        /// </summary>
        public List<Type> GetRoyalObject<Type>() where Type : RoyalBase
        {
            List<Type> list = new List<Type>();
            foreach (RoyalBase myObject in _royalObjects)
            {
                if (myObject is Type)
                    list.Add((Type)myObject);
                if (myObject is RoyalFolder)
                    list.AddRange(((RoyalFolder)myObject).GetRoyalObject<Type>());
            }

            return list;
        }

        public List<RoyalBase> GetChildren(bool recursive)
        {
            List<RoyalBase> list = new List<RoyalBase>();
            foreach (RoyalBase myObject in _royalObjects)
            {
                // Ad hoc subfolders are skipped, together with their contents, unless they hold a
                // connection somewhere below. Application settings are hidden from the list, but
                // their folders are still searched.
                if (!(myObject is RoyalFolder) || !myObject.IsAdHoc || ((RoyalFolder)myObject).HasChildredOfType<RoyalConnection>())
                {
                    if (!(myObject is RoyalApplicationSetting))
                    {
                        list.Add(myObject);
                    }
                    if (recursive && myObject is RoyalFolder)
                        list.AddRange(((RoyalFolder)myObject).GetChildren(recursive));
                }
            }

            return list;
        }

        /// <summary>
        /// Counts non-template connections in the subtree. The trash is not searched.
        /// </summary>
        public int GetConnectionCount()
        {
            int connectionCount = 0;
            foreach (RoyalBase myObject in _royalObjects)
            {
                if (myObject is RoyalConnection && !((RoyalConnection)myObject).IsTemplate)
                    connectionCount++;
                if (!(myObject is RoyalTrash) && myObject is RoyalFolder)
                    connectionCount += ((RoyalFolder)myObject).GetConnectionCount();
            }
            return connectionCount;
        }

        public void GetConnectionAndConnectedCount(ref int connectionCount, ref int connectedConnectionCount)
        {
            foreach (RoyalBase myObject in _royalObjects)
            {
                if (myObject is RoyalConnection && !((RoyalConnection)myObject).IsTemplate)
                {
                    connectionCount++;
                    if (myObject.IsConnected)
                        connectedConnectionCount++;
                }
                if (!(myObject is RoyalTrash) && myObject is RoyalFolder)
                    ((RoyalFolder)myObject).GetConnectionAndConnectedCount(ref connectionCount, ref connectedConnectionCount);
            }
        }

        /// <summary>
        /// An ad hoc folder saves its own row but none of its children.
        /// </summary>
        public override void Save(System.Data.DataTable dt)
        {
            base.Save(dt);

            if (IsAdHoc)
                return;

            foreach (RoyalBase myObject in _royalObjects)
            {
                myObject.Save(dt);
            }
        }

        public override void UpdateSavedToDiskStatus()
        {
            base.UpdateSavedToDiskStatus();

            foreach (RoyalBase myObject in _royalObjects)
            {
                myObject.UpdateSavedToDiskStatus();
            }
        }

        public override void InitRequiredFileds()
        {
            base.InitRequiredFileds();
            this.IsExpanded = false;
        }

        public override void InitFieldsFromTemplate()
        {
            base.InitFieldsFromTemplate();
        }

        #region RoyalBase methods

        public override string ObjectType
        {
            get
            {
                return ObjectTypeName;
            }
        }

        public override string ObjectTypeHirachy
        {
            get
            {
                return base.ObjectTypeHirachy + "/" + ObjectTypeName;
            }
        }

        public bool HasChildredOfType<Type>() where Type : RoyalBase
        {

            foreach (RoyalBase myObject in _royalObjects)
            {
                if (myObject is Type)
                    return true;
                if (myObject is RoyalFolder)
                {
                    if (((RoyalFolder)myObject).HasChildredOfType<Type>())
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
                if (_royalObjects.Count > 0)
                    return true;
                return false;
            }
        }

        public override bool CanAddConnection
        {
            get
            {
                if (IsTemplate || GetDocument().IsApplicationDocument)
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
                if (IsTemplate)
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
                if (IsTemplate)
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
                if (IsTemplate)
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
                // The document's root folder cannot be deleted.
                if (IsTemplate || this == this.GetDocument())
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
                if (this.IsTemplate)
                    return false;
                return true;
            }
        }

        public override bool IsTemplate
        {
            get
            {
                if (ObjectSpecialUsage == SpecialUsageTemplate)
                    return true;

                return base.IsTemplate;
            }
        }

        public override bool CanEdit
        {
            get
            {
                if (IsAdHoc)
                    return false;
                if (this.IsTemplate)
                    return false;
                return true;
            }
        }

        public override bool CanHaveChildren
        {
            get
            {
                if (this.IsTemplate)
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
                if (this.IsTemplate)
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
                if (this.IsTemplate)
                    return false;
                return true;
            }
        }

        public override int RoyalObjectTypeSortOrder
        {
            get
            {
                return 300;
            }
        }

        public override bool HasSibling
        {
            get
            {
                return false;
            }
        }

        public override bool IsConnected
        {
            get
            {
                foreach (RoyalBase myObject in _royalObjects)
                {
                    if (myObject.IsConnected)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Children are duplicated in order, each one placed after the previous copy. The first
        /// copy uses Guid.Empty, so it keeps the PositionNr it was duplicated with. Add runs the
        /// licence check for every copy.
        /// </summary>
        public override RoyalBase DuplicateObject()
        {
            RoyalFolder duplicateObject = (RoyalFolder)base.DuplicateObject();
            duplicateObject._royalObjects.Clear();

            Guid lastID = Guid.Empty;
            foreach (RoyalBase royalObject in _royalObjects)
            {
                RoyalBase dupedObject = royalObject.DuplicateObject();
                duplicateObject.Add(dupedObject, lastID);
                lastID = dupedObject.ID;

            }

            return duplicateObject;
        }

        public override bool IsModified(bool includeSkippedProperties)
        {
            if (base.IsModified(includeSkippedProperties))
                return true;

            foreach (RoyalBase child in this._royalObjects)
            {
                if (child.IsModified(includeSkippedProperties))
                    return true;
            }

            return false;
        }

        public List<DisplayRow> FolderObjectsAsDisplayRowList(bool recursive)
        {
            List<DisplayRow> list = new List<DisplayRow>();
            FillListWithDisplayRows(list, recursive);

            return list;
        }

        private void FillListWithDisplayRows(List<DisplayRow> list, bool recursive)
        {
            foreach (RoyalBase myObject in _royalObjects)
            {
                // Same filter as GetChildren, plus the trash is left out. Template folders are
                // listed but never expanded.
                if (!(myObject is RoyalFolder) || !myObject.IsAdHoc || ((RoyalFolder)myObject).HasChildredOfType<RoyalConnection>())
                    if (!(myObject is RoyalTrash))
                    {
                        if (!(myObject is RoyalApplicationSetting))
                        {
                            DisplayRow row = new DisplayRow();
                            myObject.FillInDisplayRowDataForList(ref row);
                            list.Add(row);
                        }

                        if (myObject is RoyalFolder)
                        {
                            if (myObject.ObjectSpecialUsage != RoyalBase.SpecialUsageTemplate)
                            {
                                if (recursive)
                                    ((RoyalFolder)myObject).FillListWithDisplayRows(list, recursive);
                            }
                        }
                    }
            }
        }

        protected override string ListInfoDisconnectTask
        {
            get
            {
                return PostDisconnectTaskName;
            }
        }

        protected override string ListInfoConnectTask
        {
            get
            {
                return PreConnectTaskName;
            }
        }

        protected override string ListInfoAutomaticLogon
        {
            get
            {
                if (!CredentialAutologon)
                    return "No";
                return "Yes";
            }
        }

        protected override string ListInfoPassword
        {
            get
            {
                // Reads the raw stored value, so the answer reflects whether this folder itself
                // has a non-empty password stored.
                if (KeyValueStore.ContainsKey("CredentialPassword"))
                {
                    if (KeyValueStore["CredentialPassword"].Length > 0)
                        return "Yes";
                    return "No";
                }
                return "No";
            }
        }

        protected override string ListInfoUserName
        {
            get
            {
                return EffectiveUsername;
            }
        }

        protected override string ListInfoObjectType
        {
            get
            {
                return "Folder";
            }
        }

        #endregion RoyalBase methods

        private class SortComparer : IComparer<RoyalBase>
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

        private class ResortComparer : IComparer<RoyalBase>
        {
            public ResortComparer()
            {

            }

            public int Compare(RoyalBase x, RoyalBase y)
            {
                // Subtraction is safe here because PositionNr values stay small.
                return x.PositionNr - y.PositionNr;
            }
        }


        public void Sort(RoyalStore.SortArgument sortArgument)
        {
            _royalObjects.Sort(new SortComparer(sortArgument));
            RenumberObjects();
            if (sortArgument.ApplyToSubfolders)
            {
                foreach (RoyalBase obj in _royalObjects)
                    if (obj is RoyalFolder)
                        ((RoyalFolder)obj).Sort(sortArgument);
            }
        }

        public void Resort(bool recursive = true)
        {
            _royalObjects.Sort(new ResortComparer());
            RenumberObjects();
            if (recursive)
            {
                foreach (RoyalBase obj in _royalObjects)
                    if (obj is RoyalFolder)
                        ((RoyalFolder)obj).Resort(recursive);
            }
        }

        /// <summary>
        /// Returns a number above every current PositionNr. The running total also grows by 2 for
        /// each child. For example, positions 1, 3, 5 give 7, 9, 11 after each step, so the result
        /// is 11; with no children it is 0.
        /// </summary>
        public int GetNextPositionNrForAppend()
        {
            int maxNr = 0;
            foreach (RoyalBase myObj in _royalObjects)
            {
                if (maxNr <= myObj.PositionNr)
                    maxNr = myObj.PositionNr;
                maxNr = maxNr + 2;
            }
            return maxNr;
        }

        /// <summary>
        /// Odd numbers leave gaps at even values, which AddInternal uses to insert an object
        /// between two neighbours.
        /// </summary>
        private void RenumberObjects()
        {
            int count = 1;
            foreach (RoyalBase obj in _royalObjects)
            {
                obj.PositionNr = count;
                count += 2;
            }
        }

        public bool IsExpanded
        {
            get
            {
                return _IsExpanded.Value;
            }
            set
            {
                _IsExpanded.Value = value;
            }
        }

        private void InitializeProperties()
        {
            // BOOL
            _IsExpanded = new RoyalProperty<bool>(this, "IsExpanded", false)
            {
                DefaultValue = false,                

                IsHiddenProperty = true,
                SkipIsModifiedCheck    = true
            };
        }
    }

}
