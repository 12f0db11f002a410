/*
 * Handles editing and bookkeeping for Royal objects spread over the open DallaRex documents.
 * Factory methods build objects with their required fields and optional template defaults, and
 * query helpers count or collect objects from the shared object cache. Event raisers pass the
 * affected object as sender. Undo and redo work through one pending UndoRedoEvent: Start captures
 * the object's parent and neighbours, AddKVPair records old and new key values, and Commit pushes
 * the event onto the undo stack and clears the redo stack. Undo and redo pop the newest event,
 * replay it and push it onto the opposite stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading.Tasks;
using System.Xml;

namespace TaltaBex
{
    public partial class RoyalStore
    {

        #region Delegates
        public delegate void RoyalEventHandler(object sender, RoyalEventArgs e);
        public delegate void WriteToEventLogDelegate(RoyalLogEntry logEntry);
        #endregion

        #region Members
        public const string DEFAULT_ROYAL_DATABASE_NAME = "RoyalServerDatabase";
        /// <summary>
        /// Optional sink for log entries; LogMessageOrError does nothing while it is null.
        /// </summary>
        public WriteToEventLogDelegate WriteToEventLog;
        public RoyalLicenseManager LicenseManager;
        /// <summary>
        /// Objects currently selected; nothing here reads or writes this list.
        /// </summary>
        public List<RoyalBase> SelectedObjects;
        public RoyalFolder TemplateFolder;
        public RoyalRDSConnection TemplateRDSConnectrion;
        public RoyalWebConnection TemplateWebConnection;

        /// <summary>
        /// Used as a stack: the newest event is the last element, and Commit appends events here.
        /// </summary>
        private List<UndoRedoEvent> UndoStack;
        /// <summary>
        /// Filled only by undo and emptied by every Commit, so redo is possible only until a new
        /// action is recorded.
        /// </summary>
        private List<UndoRedoEvent> RedoStack;
        /// <summary>
        /// The event being recorded between UndoRedoManagerStart and Commit or Cancel; null when
        /// nothing is being recorded, and at most one may be open at a time.
        /// </summary>
        private UndoRedoEvent CurrentUndoRedoEvent;

        ~RoyalStore()
        {
            int count = DallaRexs.Count; 
        }

        public RoyalLogStoreCompound Log { get; private set; }
        #endregion

        #region Logging
        public void LogMessageOrError(RoyalLogEntry logEntry)
        {
            if (WriteToEventLog != null) WriteToEventLog(logEntry);
        }

        public void LoginUser(string userName, string passwordHash)
        {
            // Replaces any previous user object, so earlier login data is dropped rather than
            // merged.
            CurrentUser = new User();
            CurrentUser.Login = userName;
            CurrentUser.PasswordHash = passwordHash;
        }

        /// <summary>
        /// Collects objects of type T from every open document in list order by asking each
        /// DallaRex; with no open documents the result is an empty list.
        /// </summary>
        public List<T> GetRoyalObject<T>() where T : RoyalBase
        {
            List<T> returnObjects = new List<T>();
            foreach (DallaRex doc in DallaRexs)
            {
                returnObjects.AddRange(doc.GetRoyalObject<T>());
            }
            return returnObjects;
        }

        /// <summary>
        /// Returns the direct children only, because GetChildren is called with false; an ID that
        /// does not resolve to a folder gives an empty list.
        /// </summary>
        public List<RoyalBase> GetAllChildObjects(Guid royalObjectID)
        {
            RoyalBase rootObject = GetObjectByID(royalObjectID);
            if (rootObject is RoyalFolder) return ((RoyalFolder)rootObject).GetChildren(false);
            else return new List<RoyalBase>();

        }

        private void InitRequiredBaseFields(ref RoyalBase royalObject)
        {

        }

        /// <summary>
        /// Each CreateNew method below follows the same order: construct with this store as owner,
        /// set required fields, then optionally overlay template defaults, so template values can
        /// override the required-field defaults.
        /// </summary>
        public RoyalTrash CreateNewRoyalTrash(bool getDefaultsFromTemplate)
        {
            RoyalTrash returnObject = new RoyalTrash(this);
            returnObject.InitRequiredFileds();
            if (getDefaultsFromTemplate)  returnObject.InitFieldsFromTemplate();
            
            return returnObject;
        }

        public DallaRex CreateNewDallaRex(bool getDefaultsFromTemplate)
        {
            DallaRex returnObject = new DallaRex(this);
            returnObject.InitRequiredFileds();
            if (getDefaultsFromTemplate)  returnObject.InitFieldsFromTemplate();
            return returnObject;
        }

        /// <summary>
        /// Overload kept for callers without a flag; it never applies template defaults.
        /// </summary>
        public RoyalLink CreateNewRoyalLink()
        {
            return CreateNewRoyalLink(false);
        }

        public RoyalLink CreateNewRoyalLink(bool getDefaultsFromTemplate)
        {
            RoyalLink returnObject = new RoyalLink(this);
            returnObject.InitRequiredFileds();
            if (getDefaultsFromTemplate)  returnObject.InitFieldsFromTemplate();
            return returnObject;
        }

        public RoyalTask CreateNewRoyalTask(bool getDefaultsFromTemplate=false)
        {
            RoyalTask returnObject = new RoyalTask(this);
            returnObject.InitRequiredFileds();
            if (getDefaultsFromTemplate)
                returnObject.InitFieldsFromTemplate();
            return returnObject;
        }

        public RoyalCommandTask CreateNewRoyalCommandTask(bool getDefaultsFromTemplate=false)
        {
            RoyalCommandTask returnObject = new RoyalCommandTask(this);
            returnObject.InitRequiredFileds();
            if (getDefaultsFromTemplate)
                returnObject.InitFieldsFromTemplate();
            return returnObject;
        }

        public RoyalSequenceTask CreateNewRoyalSequenceTask(bool getDefaultsFromTemplate=false)
        {
            RoyalSequenceTask returnObject = new RoyalSequenceTask(this);
            returnObject.InitRequiredFileds();
            if (getDefaultsFromTemplate)
                returnObject.InitFieldsFromTemplate();
            return returnObject;
        }

        public RoyalCredential CreateNewRoyalCredential(bool getDefaultsFromTemplate)
        {
            RoyalCredential returnObject = new RoyalCredential(this);
            returnObject.InitRequiredFileds();
            if (getDefaultsFromTemplate)  returnObject.InitFieldsFromTemplate();
            return returnObject;
        }

        /// <summary>
        /// WARNING this funktion does not raise the documentclosing event, or do checks
        /// this funktion should ONLY be called on documents that are partially constructed because of errors during loading
        /// If you want to close a document always call CloseDocument()
        /// </summary>
        /// <param name="documentToClose"></param>
        protected void QuietCloseDocument(DallaRex documentToClose)
        {
            // Closing a document that is not open is treated as a caller error and throws instead
            // of being ignored.
            if (DallaRexs.Contains(documentToClose))
            {
                DallaRexs.Remove(documentToClose);

                // Drops the document's objects from the object cache so lookups by ID no longer
                // find them after the document is gone.
                RoyalObjectCacheRemove(documentToClose);
            }
            else
            {
                throw new Exception("DallaRex not in the list of open document");
            }
        }

        public void ImportApplicationSetings()
        {
        }

        public void ImportDocument()
        {
            
        }

        /// <summary>
        /// Stops at the first modified document; with no open documents the answer is true.
        /// </summary>
        public bool AreAllDocumentSaved()
        {
            foreach (DallaRex document in DallaRexs)
            {
                if (document.IsModified())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Counts every cached object across all open documents, templates included.
        /// </summary>
        public int GetRoyalObjectCount()
        {
            int returnValue = 0;
            returnValue = _royalObjectCache.Count;
            return returnValue;
        }

        /// <summary>
        /// Sums the key/value entries of every cached object, e.g. two objects with 5 and 7 keys
        /// give 12.
        /// </summary>
        public int GetRoyalObjectAttributeCount()
        {
            int returnValue = 0;
            foreach (RoyalBase royalObject in _royalObjectCache.Values) returnValue += royalObject.KeyValueStore.Count;
            return returnValue;
        }

        public int GetNumberOfOpenDocuments()
        {
            return DallaRexs.Count;
        }

        public int GetNumberOfUnsavedDocuments()
        {
            int returnValue = 0;
            foreach (DallaRex document in DallaRexs)
            {
                if (document.IsModified()) returnValue++;
            }

            return returnValue;
        }

        /// <summary>
        /// Uses the sort criteria from Options when the caller gives none.
        /// </summary>
        public void Sort(RoyalFolder royalFolderToSort)
        {
            Sort(royalFolderToSort, Options.SortDefaultCriteria);
        }

        public void DeleteRoyalObject(Guid objectID)
        {
            DeleteRoyalObject(GetObjectByID(objectID));
        }

        /// <summary>
        /// Hands back the same object; changes are made on it directly and announced through
        /// EditCommit.
        /// </summary>
        public RoyalBase EditBegin(RoyalBase royalObject)
        {
            return royalObject;
        }

        public RoyalBase EditBegin(Guid objectID)
        {
            return EditBegin(GetObjectByID(objectID));
        }

        public void EditCommit(RoyalBase royalObject)
        {
            // Only raises ObjectChanged; undo recording is handled by the UndoRedoManager methods.
            RaiseObjectChanged(new RoyalEventArgs(royalObject));
        }

        /// <summary>
        /// Drops any undo event being recorded, so a cancelled edit leaves no history entry.
        /// </summary>
        public void EditCancel()
        {
            UndoRedoManagerCancel();
        }

        /// <summary>
        /// Built-in criteria use 0 to 4, while the custom fields start at 101 so that CustomFieldN
        /// has the value 100 + N.
        /// </summary>
        public enum SortCreiteria
        {
            None = 0,
            Name = 1,
            ObjectType = 2,
            CreationDate = 3,
            ModifiedDate = 4,
            CustomField1 = 101,
            CustomField2 = 102,
            CustomField3 = 103,
            CustomField4 = 104,
            CustomField5 = 105,
            CustomField6 = 106,
            CustomField7 = 107,
            CustomField8 = 108,
            CustomField9 = 109,
            CustomField10 = 110,
        }
        #endregion

        #region Connection Manager Functions

        public event RoyalEventHandler ObjectConnecting;
        public void RaiseObjectConnecting(RoyalEventArgs e)
        {
            // Each raiser passes the object carried in the event args as sender, not this store,
            // and does nothing when no handler is attached.
            if (ObjectConnecting != null) ObjectConnecting((e.RoyalObject), e);
        }

        public event RoyalEventHandler ObjectDisconnecting;
        public void RaiseObjectDisconnecting(RoyalEventArgs e)
        {
            if (ObjectDisconnecting != null) ObjectDisconnecting((e.RoyalObject), e);
        }

        #endregion


        #region Command Events

        public event RoyalEventHandler CommandExecuting;
        public void RaiseCommandExecuting(RoyalEventArgs e)
        {
            if (CommandExecuting != null) CommandExecuting((e.RoyalObject), e);
        }

        public event RoyalEventHandler CommandExecuted;
        public void RaiseCommandExecuted(RoyalEventArgs e)
        {
            if (CommandExecuted != null) CommandExecuted((e.RoyalObject), e);
        }

        public event RoyalEventHandler DocumentLoadProgress;
        protected void RaiseDocumentLoadProgress(RoyalEventArgs e)
        {
            if (DocumentLoadProgress != null) DocumentLoadProgress((e.RoyalObject), e);
        }

        public event RoyalEventHandler PropertyChanged;
        protected void RaisePropertyChanged(RoyalEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged((e.RoyalObject), e);
        }
        #endregion

        #region Undo/Redo Manager

        /// <summary>
        /// Chooses how an event is replayed: Edit restores key values, Add and Delete remove or
        /// reinsert the object, and Move restores its position.
        /// </summary>
        public enum UndoRedoEventType
        {
            Edit = 0,
            Add = 1,
            Delete = 2,
            Move = 3,
        }

        /// <summary>
        /// One recorded user action. The old parent and previous sibling locate the object for move
        /// and delete undo, the new ones (taken at commit) for move and add redo. KVPairsOld and
        /// KVPairsNew hold the key values before and after an edit.
        /// The old and new next siblings place an object that has no previous sibling.
        /// </summary>
        public class UndoRedoEvent
        {
            public RoyalBase RoyalObject;
            public Guid OldParentID;
            public Guid OldPrevID;
            public Guid NewParentID;
            public Guid NewPrevID;
            public Guid OldNextID;
            public Guid NewNextID;
            public UndoRedoEventType Type;
            public string CommandName;
            public Dictionary<string, string> KVPairsOld;
            public Dictionary<string, string> KVPairsNew;
            /// <summary>
            /// NewParentID, NewPrevID, OldNextID and NewNextID keep the default Guid.Empty until
            /// Start or Commit fill them in.
            /// </summary>
            public UndoRedoEvent()
            {
                RoyalObject = null;
                OldParentID = Guid.Empty;
                OldPrevID = Guid.Empty;
                CommandName = String.Empty;
                KVPairsOld = new Dictionary<string, string>();
                KVPairsNew = new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Resolves the ID first; the lookup result is used directly, so an unknown ID fails when
        /// its ParentID is read.
        /// </summary>
        public void UndoRedoManagerStart(string commandName, UndoRedoEventType type, Guid objectID)
        {
            UndoRedoManagerStart(commandName, type, GetObjectByID(objectID));
        }
        public void UndoRedoManagerStart(string commandName, UndoRedoEventType type, RoyalBase royalObject)
        {
            // Only one event can be recorded at a time; starting a second one before Commit or
            // Cancel throws with the name of the open command.
            if (CurrentUndoRedoEvent != null)
                throw new Exception(String.Format("There is allready an Undo Event Active: {0}", CurrentUndoRedoEvent.CommandName));

            CurrentUndoRedoEvent = new UndoRedoEvent();
            CurrentUndoRedoEvent.CommandName = commandName;
            CurrentUndoRedoEvent.Type = type;
            CurrentUndoRedoEvent.RoyalObject = royalObject;
            // Stores the position before the change: parent plus previous and next sibling. Undo
            // of a move or delete uses these to put the object back in the same place.
            CurrentUndoRedoEvent.OldParentID = royalObject.ParentID;
            CurrentUndoRedoEvent.OldPrevID = royalObject.GetPrevObjectID();
            CurrentUndoRedoEvent.OldNextID = royalObject.GetNextObjectID();
        }

        public void UndoRedoManagerAddKVPair(string key, string valueNew, string valueOld)
        {
            // Key values can only be recorded inside a Start/Commit bracket.
            if (CurrentUndoRedoEvent == null)
                throw new Exception("No undo command is active");

            // Keeps only the first old value per key, so after changes A to B then B to C on one
            // key, undo restores A.
            if ((valueOld != null) && !CurrentUndoRedoEvent.KVPairsOld.ContainsKey(key)) CurrentUndoRedoEvent.KVPairsOld.Add(key, valueOld);
            // A null new value is not recorded, so redo leaves that key as it is; a second
            // non-null value for the same key throws, because Dictionary.Add rejects duplicate
            // keys.
            if (valueNew != null) CurrentUndoRedoEvent.KVPairsNew.Add(key, valueNew);
        }

        public void UndoRedoManagerCommit()
        {
            if (CurrentUndoRedoEvent == null)
                throw new Exception("No undo command is active");

            // The position after the change is read only for moves and adds, because only their
            // redo needs the new location; edits and deletes keep the Guid.Empty defaults.
            if (CurrentUndoRedoEvent.Type == UndoRedoEventType.Move || CurrentUndoRedoEvent.Type == UndoRedoEventType.Add)
            {
                CurrentUndoRedoEvent.NewParentID = CurrentUndoRedoEvent.RoyalObject.ParentID;
                CurrentUndoRedoEvent.NewPrevID = CurrentUndoRedoEvent.RoyalObject.GetPrevObjectID();
                CurrentUndoRedoEvent.NewNextID = CurrentUndoRedoEvent.RoyalObject.GetNextObjectID();
            }
            UndoStack.Add(CurrentUndoRedoEvent);
            // A new action makes the old redo history invalid, so it is discarded.
            RedoStack.Clear();
            // Clears the slot so the next Start is allowed.
            CurrentUndoRedoEvent = null;
        }

        public void UndoRedoManagerCancel()
        {
            CurrentUndoRedoEvent = null;
        }

        public void UndoRedoManagerUndo()
        {
            // Undo while an event is being recorded would mix the replay with the open recording,
            // so it throws.
            if (CurrentUndoRedoEvent != null)
                throw new Exception("Undo called while a undo operation is recored");

            if (UndoRedoManagerCanUndo())
            {
                // Takes the newest event, the last element, to keep undo in reverse order of the
                // actions.
                UndoRedoEvent undo = UndoStack.ElementAt(UndoStack.Count - 1);
                UndoStack.Remove(undo);

                switch (undo.Type)
                {
                    case UndoRedoEventType.Edit:
                        // The object is looked up again by ID instead of using the stored
                        // reference, so the instance currently in the cache is the one changed.
                        RoyalBase royalObject = GetObjectByID(undo.RoyalObject.ID);
                        foreach (KeyValuePair<string, string> kv in undo.KVPairsOld)
                        {
                            // Only keys the object still has are restored; recorded keys it no
                            // longer holds are skipped.
                            if (royalObject.KeyValueStore.ContainsKey(kv.Key)) royalObject.KeyValueStore[kv.Key] = kv.Value;
                        }

                        // Rebuilds the typed properties from the changed key/value store so they
                        // show the restored values.
                        royalObject.ReInitializeAllProperties();
                        break;
                    case UndoRedoEventType.Add:
                        DeleteRoyalObject(undo.RoyalObject.ID);
                        break;
                    case UndoRedoEventType.Delete:
                        // The parent is found through the object's own ParentID, and the recorded
                        // previous and next siblings place it back in its old position.
                        RoyalFolder parentFolder = (RoyalFolder)GetObjectByID(undo.RoyalObject.ParentID);
                        parentFolder.AddInternal(undo.RoyalObject, undo.OldPrevID, undo.OldNextID);
                        // Reinsertion goes through AddInternal, so the added event is raised here
                        // to inform listeners.
                        RaiseObjectAdded(new RoyalEventArgs(undo.RoyalObject));
                        break;
                    case UndoRedoEventType.Move:
                        // Moves back to the recorded old parent and neighbours.
                        MoveTo(undo.RoyalObject, (RoyalFolder)GetObjectByID(undo.OldParentID), undo.OldPrevID, undo.OldNextID);
                        break;
                    default:
                        // An event type outside the four known ones aborts undo after the event
                        // has already been taken off the undo stack.
                        throw new Exception("Unknown Undo action encountered");
                }

                // Pushing onto the redo stack only after a successful replay means a failed replay
                // does not reach the redo history.
                RedoStack.Add(undo);
            }
            else
                throw new Exception("No undoable action found in the undo/redo stack");

            CurrentUndoRedoEvent = null;
        }

        public void UndoRedoManagerRedo()
        {
            if (CurrentUndoRedoEvent != null)
                throw new Exception("Redo called while a undo operation is recored");

            // Redo mirrors undo but uses the New fields and KVPairsNew, which Start, AddKVPair and
            // Commit filled in.
            if (UndoRedoManagerCanRedo())
            {
                UndoRedoEvent redo = RedoStack.ElementAt(RedoStack.Count - 1);
                RedoStack.Remove(redo);

                switch (redo.Type)
                {
                    case UndoRedoEventType.Edit:
                        RoyalBase royalObject = GetObjectByID(redo.RoyalObject.ID);
                        foreach (KeyValuePair<string, string> kv in redo.KVPairsNew)
                        {
                            if (royalObject.KeyValueStore.ContainsKey(kv.Key)) royalObject.KeyValueStore[kv.Key] = kv.Value;
                        }

                        royalObject.ReInitializeAllProperties();
                        break;
                    case UndoRedoEventType.Add:
                        RoyalFolder parentFolder = (RoyalFolder)GetObjectByID(redo.RoyalObject.ParentID);
                        // Redo of an add places the object by the previous and next siblings
                        // captured at commit time.
                        parentFolder.AddInternal(redo.RoyalObject, redo.NewPrevID, redo.NewNextID);
                        RaiseObjectAdded(new RoyalEventArgs(redo.RoyalObject));
                        break;
                    case UndoRedoEventType.Delete:
                        // Redo of a delete removes the object again by ID.
                        DeleteRoyalObject(redo.RoyalObject.ID);
                        break;
                    case UndoRedoEventType.Move:
                        MoveTo(redo.RoyalObject, (RoyalFolder)GetObjectByID(redo.NewParentID), redo.NewPrevID, redo.NewNextID);
                        break;
                    default:
                        throw new Exception("Unknown Redo action encountered");
                }

                // The replayed event returns to the undo stack, so undo, redo, undo can alternate
                // on the same event.
                UndoStack.Add(redo);
            }
            else
                throw new Exception("No undoable action found in the undo/redo stack");

            CurrentUndoRedoEvent = null;
        }

        public bool UndoRedoManagerCanUndo()
        {
            if (UndoStack.Count > 0) return true;
            return false;
        }

        public bool UndoRedoManagerCanRedo()
        {
            if (RedoStack.Count > 0) return true;
            return false;
        }

        /// <summary>
        /// Cancels any open recording and empties both stacks, so nothing can be undone or redone
        /// afterwards.
        /// </summary>
        public void UndoRedoManagerFlushHistory()
        {
            UndoRedoManagerCancel();
            UndoStack.Clear();
            RedoStack.Clear();
        }
        #endregion

        #region Bulk Functions
        /// <summary>
        /// Prepares the template before copying: each listed property that has no entry yet in the
        /// template's key/value store gets its current value forced into the store, so the copy
        /// step finds it. Without a list, only keys already in the store are copied.
        /// </summary>
        public Tuple<int,int> BulkApply(List<RoyalBase> objectsToApplyTo, RoyalBase templateObject, List<string> propertiesToApply = null)
        {
            if (propertiesToApply != null)
            {
                foreach (string property in propertiesToApply)
                {
                    if (!templateObject.KeyValueStore.Keys.Contains(property))
                    {
                        templateObject.RegisteredProperties[property].ForcedSetKVStoreValue(templateObject.RegisteredProperties[property].GetKVStoreValue()); 
                    }

                }
            }
            // Hands off to the dictionary overload with the template's full store; the list, when
            // given, still limits which keys are written.
            return BulkApply(objectsToApplyTo, templateObject.KeyValueStore,propertiesToApply);
        }

        /// <summary>
        /// Copies key/value pairs to every object in parallel. Without a key list, every key except
        /// the identity keys ID, Created, CreatedBy and RoyalObjectType and the place and usage
        /// keys ParentID, ObjectSpecialUsage and PositionNr is applied. With a list,
        /// only listed keys are applied. Returns the number of objects and the total number of
        /// properties written.
        /// </summary>
        public Tuple<int, int> BulkApply(List<RoyalBase> objectsToApplyTo, Dictionary<string, string> keyValuePairs, List<string> keysToApply = null)
        {
            int objCount = 0;
            int propCount = 0;

            // Guards the shared counters, since the loop body runs on several threads at once.
            Object countLock = new object();

            // Objects are processed in parallel, so the order in which objects are updated is not
            // fixed; each body changes only its own object's store.
            Parallel.ForEach(objectsToApplyTo, obj =>
                {
                    // Counted per object without locking and added to the total once at the end,
                    // so the lock is taken once per object.
                    int tempPropCount = 0;

                    foreach (string key in keyValuePairs.Keys)
                    {
                        if (keysToApply == null)
                        {
                            // Location and usage keys are left untouched, so objects stay where
                            // they are.
                            if (key == "ParentID" || key == "ObjectSpecialUsage" || key == "PositionNr") continue;
                            // Identity keys are never copied. Example: keys ID, Name, ParentID and
                            // Color on three objects with no list write Name and Color, giving
                            // objCount 3 and propCount 6.
                            if (key != "ID" && key != "Created" && key != "CreatedBy" && key != "RoyalObjectType")
                            {
                                if (obj.KeyValueStore.Keys.Contains(key))
                                    obj.KeyValueStore[key] = keyValuePairs[key];
                                else
                                    obj.KeyValueStore.Add(key, keyValuePairs[key]);

                                tempPropCount++;
                            }
                        }
                        else
                        {
                            // With a list, only listed keys are written, and the identity and
                            // location exclusions do not apply.
                            if (keysToApply.Contains(key))
                            {
                                if (obj.KeyValueStore.Keys.Contains(key))
                                    obj.KeyValueStore[key] = keyValuePairs[key];
                                else
                                    obj.KeyValueStore.Add(key, keyValuePairs[key]);

                                tempPropCount++;
                            }
                        }
                        // Typed properties are rebuilt after each key so they follow the changed
                        // store.
                        obj.ReInitializeAllProperties();
                    }

                    lock (countLock)
                    {
                        propCount += tempPropCount;
                        objCount += 1;
                    }
                });

            return new Tuple<int, int>(objCount, propCount);
        }

        public List<RoyalCredential> GetSelectedDocumentCredentialList()
        {
            // Returns null rather than an empty list when no document is selected, so callers must
            // check for null.
            if (SelectedDocument == null) return null;

            return GetDocumentObjectList<RoyalCredential>(SelectedDocument);
        }

        public List<RoyalCredential> GetApplicationCredentialList()
        {
            if (ApplicationDocument == null) return null;

           return GetDocumentObjectList<RoyalCredential>(ApplicationDocument);
        }

        public List<RoyalTask> GetSelectedDocumentTaskList()
        {
            if (SelectedDocument == null) return null;
           return GetDocumentObjectList<RoyalTask>(SelectedDocument);
        }

        public List<RoyalTask> GetApplicationTaskList()
        {
            if (ApplicationDocument == null) return null;
           return GetDocumentObjectList<RoyalTask>(ApplicationDocument);
        }

        /// <summary>
        /// Collects T objects from every open document except the application document, scanning
        /// the cache once per document.
        /// </summary>
        public List<T> GetDocumentObjectList<T>() where T : RoyalBase
        {
            List<T> aggragate = new List<T>();
            List<T> partList;

            foreach (DallaRex document in DallaRexs)
            {
                // The application document is skipped; its objects are reached through the
                // Application methods above.
                if (document != ApplicationDocument)
                {
                    partList = GetDocumentObjectList<T>(document);
                    if (partList != null) aggragate.AddRange(partList);
                }
            }

            return aggragate;
        }

        public List<T> GetDocumentObjectList<T>(DallaRex doc) where T : RoyalBase
        {
            List<T> returnList = new List<T>();
            foreach (RoyalBase royalObject in _royalObjectCache.Values)
            {
                // Scans the whole cache and keeps objects of type T that are not templates and
                // belong to the given document.
                if (royalObject is T && royalObject.ObjectSpecialUsage != RoyalBase.SpecialUsageTemplate && royalObject.GetDocument() == doc)
                {
                    returnList.Add((T)royalObject);
                }
            }

            return returnList;
        }

        /// <summary>
        /// The result array is sized to all children, but only objects passing the condition are
        /// stored from the front, so slots after the last match stay null. Example: 5 children with
        /// 3 matches give an array of length 5 whose last 2 entries are null.
        /// </summary>
        public ListRenderObject[] RenderList(RoyalFolder root, bool recursive, Func<RoyalBase, bool> ListSearchCondition)
        {
            // With recursive true, children of subfolders are included.
            List<RoyalBase> list = root.GetChildren(recursive);
            int count = list.Count;

            ListRenderObject[] returnObject = new ListRenderObject[count];
            int index = 0;

            foreach (RoyalBase iObject in list)
            {
                if (ListSearchCondition(iObject))
                {
                    returnObject[index] = new ListRenderObject(iObject);
                    index++;
                }
            }

            return returnObject;
        }
        #endregion
    }

}
