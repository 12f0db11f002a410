/*
 * Keeps every open document and all of its objects in one cache keyed by ID, and is the hub
 * through which documents are created, loaded from XML text, merged back into their files and
 * saved. Loading and merging both turn the file text into key/value pairs and group them by object
 * ID. Each object is built through CreateNewRoyalObjectByName and then attached under its parent
 * folder, which is found through the cache. New folders and connections copy the default-setting
 * objects when those exist, and VerifyApplicationDocument finds or builds those defaults, the
 * options object and the ad hoc folder inside the application document. Each step is reported
 * through the events declared at the top, and handlers can cancel loads, closes, merges and new
 * documents. StoreVersion, set by LoginUser, decides how many defaults VerifyApplicationDocument
 * creates, and GetAdHocConnection depends on the folder, defaults and options that method sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;


namespace TaltaBex
{
    public partial class RoyalStore
    {
        /// <summary>
        /// Every event starts with an empty handler, so the Raise methods below can invoke it
        /// without a null check even when nobody has subscribed.
        /// </summary>
        public event EventHandler<RoyalEventArgs> EncryptionRequested = delegate { };
        public event EventHandler<RoyalEventArgs> DecryptionRequested = delegate { };
        /// <summary>
        /// Raised by CreateNewDocument before a document is registered; a handler that sets Cancel
        /// makes that call throw.
        /// </summary>
        public event EventHandler<RoyalEventArgs> LicenseCheck = delegate { };
        public event EventHandler<RoyalEventArgs> MultipleCredentials = delegate { };
        public event EventHandler<RoyalEventArgs> ObjectAdded = delegate { };
        public event EventHandler<RoyalEventArgs> ObjectChanged = delegate { };
        public event EventHandler<RoyalEventArgs> ObjectDeleted = delegate { };
        public event EventHandler<RoyalEventArgs> ObjectMoved = delegate { };
        public event EventHandler<RoyalEventArgs> ObjectConnected = delegate { };
        public event EventHandler<RoyalEventArgs> ObjectDisconnected = delegate { };
        /// <summary>
        /// Raised during a load when a document with the file's document ID is already cached;
        /// cancelling aborts the load, and letting it pass loads the file with every ID renewed.
        /// </summary>
        public event EventHandler<RoyalEventArgs> DocumentAlreadyOpen = delegate { };
        public event EventHandler<RoyalEventArgs> DocumentProgress = delegate { };
        public event EventHandler<RoyalEventArgs> DocumentLoading = delegate { };
        public event EventHandler<RoyalEventArgs> DocumentLoaded = delegate { };
        public event EventHandler<RoyalEventArgs> DocumentSaved = delegate { };
        public event EventHandler<RoyalEventArgs> DocumentClosing = delegate { };
        public event EventHandler<RoyalEventArgs> DocumentClosed = delegate { };
        /// <summary>
        /// Raised for each non-folder object in a file whose ID is already cached. Cancel with
        /// Command "StopLoad" aborts the load, any other Cancel skips the object, and no Cancel
        /// gives the object a new ID.
        /// </summary>
        public event EventHandler<RoyalEventArgs> DuplicateObjectDuringLoad = delegate { };
        /// <summary>
        /// Raised only for the AskMeBeforeSave option; Cancel makes the merge return null, so
        /// SyncSaveDocument writes nothing.
        /// </summary>
        public event EventHandler<RoyalEventArgs> MergeAtSave = delegate { };

        /// <summary>
        /// Each Raise method passes the store as sender; they are public, so code outside the class
        /// can fire these events too.
        /// </summary>
        public void RaiseEncryptionRequested(RoyalEventArgs e) { EncryptionRequested(this, e); }
        public void RaiseDecryptionRequested(RoyalEventArgs e) { DecryptionRequested(this, e); }
        public void RaiseLicenseCheck(RoyalEventArgs e) { LicenseCheck(this, e); }
        public void RaiseMultipleCredentials(RoyalEventArgs e) { MultipleCredentials(this, e); }
        public void RaiseObjectAdded(RoyalEventArgs e) { ObjectAdded(this, e); }
        public void RaiseObjectChanged(RoyalEventArgs e) { ObjectChanged(this, e); }
        public void RaiseObjectDeleted(RoyalEventArgs e) { ObjectDeleted(this, e); }
        public void RaiseObjectMoved(RoyalEventArgs e) { ObjectMoved(this, e); }
        public void RaiseObjectConnected(RoyalEventArgs e) { ObjectConnected(this, e); }
        public void RaiseObjectDisconnected(RoyalEventArgs e) { ObjectDisconnected(this, e); }
        public void RaiseDocumentAlreadyOpen(RoyalEventArgs e) { DocumentAlreadyOpen(this, e); }
        public void RaiseDocumentProgress(RoyalEventArgs e) { DocumentProgress(this, e); }
        public void RaiseDocumentLoading(RoyalEventArgs e) { DocumentLoading(this, e); }
        public void RaiseDocumentLoaded(RoyalEventArgs e) { DocumentLoaded(this, e); }
        public void RaiseDocumentSaved(RoyalEventArgs e) { DocumentSaved(this, e); }
        public void RaiseDocumentClosing(RoyalEventArgs e) { DocumentClosing(this, e); }
        public void RaiseDocumentClosed(RoyalEventArgs e) { DocumentClosed(this, e); }
        public void RaiseDuplicateObjectDuringLoad(RoyalEventArgs e) { DuplicateObjectDuringLoad(this, e); }
        public void RaiseMergeAtSave(RoyalEventArgs e) { MergeAtSave(this, e); }

        #region ctor

        /// <summary>
        /// Starts with no documents, an empty cache and store version 1. Documents, defaults,
        /// options and the user arrive later through CreateNewDocument, the load methods,
        /// VerifyApplicationDocument and LoginUser.
        /// </summary>
        public RoyalStore()
        {
            DallaRexs = new List<DallaRex>();
            _royalObjectCache = new Dictionary<Guid, RoyalBase>();
            StoreVersion = 1;

            SelectedDocument = null;
            ApplicationDocument = null;
            Options = null;
            DefaultRoyalFolder = null;
            DefaultRoyalAppConnection = null;
            DefaultRoyalRDSConnection = null;
            DefaultRoyalVNCConnection = null;
            DefaultRoyalSSHConnection = null;
            DefaultRoyalWebConnection = null;
            DefaultRoyalPerformanceConnection = null;
            DefaultRoyalWindowsEventsConnection = null;
            DefaultRoyalTerminalServicesConnection = null;
            DefaultRoyalWindowsServicesConnection = null;
            DefaultRoyalHyperVConnection = null;
            DefaultRoyalWindowsProcessesConnection = null;
            SelectedObjects = new List<RoyalBase>();
            UndoStack = new List<UndoRedoEvent>();
            RedoStack = new List<UndoRedoEvent>();
            CurrentUndoRedoEvent = null;
            Log = new RoyalLogStoreCompound();
            LicenseManager = new RoyalLicenseManager();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// CurrentUserName reads the login stored here and throws until this has run. The store
        /// version set here decides which default connections VerifyApplicationDocument creates, so
        /// this call should come first.
        /// </summary>
        public void LoginUser(string userName, string passwordHash, Platforms platform, int storeVersion = 1)
        {
            CurrentUser = new User();
            CurrentUser.Login = userName;
            CurrentUser.PasswordHash = passwordHash;
            Platform = platform;
            StoreVersion = storeVersion;
        }

        /// <summary>
        /// The document gets a fresh ID from CreateNewDallaRex, and a licence check may then veto
        /// it before it is added to the open list and the cache. With initDocument false it stays
        /// empty and uninitialised, which is how the loader gets a shell to fill from file data.
        /// </summary>
        public DallaRex CreateNewDocument(bool createApplicationDocument = false, bool initDocument = true, bool createDefaultFolders = true)
        {
            var newDallaRex = CreateNewDallaRex();
            var ea = new RoyalEventArgs(newDallaRex);
            ea.RoyalStore = this;
            RaiseLicenseCheck(ea);
            // The new document is not yet registered at this point, so a vetoed call leaves the
            // store unchanged.
            if(ea.Cancel)
                throw new Exception("Operation stopped by licence check");
            DallaRexs.Add(newDallaRex);
            // The document enters the cache itself, so GetObjectByID can find it, for example as a
            // parent folder during a load.
            RoyalObjectCacheAdd(newDallaRex);
            if (initDocument)
            {
                if (createApplicationDocument)
                    InitNewApplicationDocument(newDallaRex);
                else
                    InitNewDocument(newDallaRex, createDefaultFolders);
            }
            return newDallaRex;
        }

        /// <summary>
        /// Closing handlers see AppCloseReason and can cancel; the same args object then goes to
        /// DocumentClosed.
        /// </summary>
        public void CloseDocument(DallaRex documentToClose, bool appCloseReason)
        {
            var ea = new RoyalEventArgs(documentToClose);
            ea.AppCloseReason = appCloseReason;
            RaiseDocumentClosing(ea);
            if (ea.Cancel)
                return;
            // Removes the document from the open list and removes it and all its objects from the
            // cache, recursively. It also clears SelectedDocument or ApplicationDocument if either
            // points at it.
            ForceCloseDocument(documentToClose);
            RaiseDocumentClosed(ea);
        }

        /// <summary>
        /// Builds a document from XML text in four passes: renew conflicting IDs, create each
        /// object from its pairs, attach objects to their parents (deferring those whose parent is
        /// not yet present), and set the document up by its DocumentType. Any exception closes and
        /// unregisters the half-built document before it is rethrown. A DocumentLoading handler can
        /// cancel, and the result is then null.
        /// </summary>
        public DallaRex LoadDocumentFromFileContent(string fileName, string fileContent)
        {
            // Registered but not initialised: it has no name, type, trashcan or folders, since all
            // of those come from the file.
            DallaRex loadedDocument = CreateNewDocument(false, false, false);
            loadedDocument.FileName = fileName;
            RoyalEventArgs ea = null;
            // Holds objects whose parent cannot be found yet, until every object has been created.
            List<RoyalBase> ophansList = new List<RoyalBase>();
            // Set whenever IDs are rewritten or objects are skipped; at the end it marks the
            // document as differing from disk.
            bool documentChangedInternally = false;

            try
            {
                // Each pair carries an ObjectID, a Key and a Value; an object's type is the pair
                // whose Key is "RoyalObjectType".
                var documentKeyValuePairList = DallaRexHelper.GetDocumentKeyValuePairsFromXml(fileContent);

                #region find baked-in id duplications and disjoin them
                // Find the document ID and fix if there is a potential conflict.
                IEnumerable<ObjectCreateInfo> roObjectList = from kvp in documentKeyValuePairList.AsEnumerable()
                                                             where kvp.Key == "RoyalObjectType"
                                                             && kvp.Value == "DallaRex"
                                                             select new ObjectCreateInfo { ObjectID = kvp.ObjectID, ObjectType = kvp.Value };


                // IDs of objects the handler chose to skip through DuplicateObjectDuringLoad;
                // their pairs are left out of every later step.
                List<string> objectIdsToSkip = new List<string>();

                // Runs once per DallaRex entry in the file, which normally means once, for the
                // file's own document.
                foreach (ObjectCreateInfo oci in roObjectList)
                {
                    // Guid.Parse throws on malformed ID text, and the catch at the end then aborts
                    // the load.
                    Guid oid = Guid.Parse(oci.ObjectID);
                    // The trashcan scope is included, so a cached document with this ID counts as
                    // open even when it is trashed.
                    DallaRex openDocument = GetObjectByID(oid, ObjectScopes.IncludeTrashcan) as DallaRex;
                    List<ObjectCreateInfo> newObjectList = new List<ObjectCreateInfo>();
                    #region if document is already open - move it to the new object list
                    if (openDocument != null)
                    {
                        ea = new RoyalEventArgs(openDocument);
                        RaiseDocumentAlreadyOpen(ea);
                        if (ea.Cancel)
                            throw new Exception("Document already loaded");

                        // Queues every object in the file, folders included, for a new ID (as when
                        // the same file is loaded twice), so the second copy shares no ID with the
                        // first.
                        foreach (DocumentKeyValuePair kvp in documentKeyValuePairList.Where(o => o.Key == "RoyalObjectType"))
                        {                            
                            newObjectList.Add(new ObjectCreateInfo { ObjectID = kvp.ObjectID, ObjectType = kvp.Value});
                        }                        
                    }
                    #endregion

                    #region if document isn't already open -  find baked-in object ids that conflicts with already open object ids and move the conflicting object ids to a new list
                    else
                    {                        
                        RoyalBase rbo = null;
                        foreach (DocumentKeyValuePair kvp in documentKeyValuePairList.Where(o => o.Key == "RoyalObjectType"))
                        {
                            // Only objects whose file ID is already cached count as conflicts; all
                            // others keep their IDs.
                            rbo = GetObjectByID(Guid.Parse(kvp.ObjectID), ObjectScopes.IncludeTrashcan);
                            if (rbo != null)
                            {
                                bool assignNewId = false;
                                bool skipObject = false;
                                // Folders get a new ID silently, without asking any handler.
                                if (rbo is RoyalFolder)
                                {
                                    assignNewId = true;                                    
                                }
                                else
                                {
                                    // The args carry the object that is already cached, not the
                                    // one read from the file.
                                    ea = new RoyalEventArgs(rbo);
                                    RaiseDuplicateObjectDuringLoad(ea);
                                    if (ea.Cancel)
                                    {
                                        // StopLoad aborts the whole load, and the catch then
                                        // closes the document.
                                        if (ea.Command == "StopLoad")
                                            throw new Exception("Duplicate Object ID during Load");
                                        else
                                            skipObject = true;
                                    }
                                    else
                                    {
                                        assignNewId = true;                                        
                                    }
                                }
                                if (assignNewId)
                                {
                                    newObjectList.Add(new ObjectCreateInfo { ObjectID = kvp.ObjectID, ObjectType = kvp.Value});
                                }
                                if (skipObject)
                                {
                                    // Skipped objects keep their old IDs, but their pairs are
                                    // filtered out when pairs are grouped below.
                                    objectIdsToSkip.Add(kvp.ObjectID);
                                }
                            }
                        }
                    }
                    #endregion

                    #region for all objects that should be loaded as new objects - replace the old object id with a new object id
                    // Renewing an ID rewrites both the pairs the object owns and any pair whose
                    // value is the old ID, so references such as a child's ParentID follow the
                    // object. Example: folder F gets the new ID N, and a child's pair ParentID=F
                    // becomes ParentID=N.
                    foreach (ObjectCreateInfo newObjectRef in newObjectList)
                    {
                        documentChangedInternally = true;
                        newObjectRef.OldID = newObjectRef.ObjectID;
                        // The new ID is a fresh GUID in string form, matching how IDs appear in
                        // the pairs.
                        newObjectRef.ObjectID = Guid.NewGuid().ToString();
                        foreach (DocumentKeyValuePair kvp in documentKeyValuePairList)
                        {
                            // The match is plain string equality against the ID text as it appears
                            // in the file.
                            if (kvp.ObjectID == newObjectRef.OldID)
                                kvp.ObjectID = newObjectRef.ObjectID;
                            if (kvp.Value == newObjectRef.OldID)
                                kvp.Value = newObjectRef.ObjectID;
                        }                        
                    }
                    #endregion

                }
                #endregion

                RoyalBase loadedObject = null;
                string objectId = string.Empty;
                string objectType = string.Empty;
                //order key value list by key name
                documentKeyValuePairList = documentKeyValuePairList.OrderBy(c => c.Key).ToList<DocumentKeyValuePair>();
                // The predicate also flags the document as changed when it meets a skipped object;
                // it runs when ToArray enumerates the query.
                var objectTypePairs = documentKeyValuePairList.Where(c =>
                {
                    if (c.Key == "RoyalObjectType")
                    {
                        if (objectIdsToSkip.Contains(c.ObjectID))
                        {
                            documentChangedInternally = true;
                            return false;
                        }
                        else
                            return true;
                    }
                    return false;
                }).ToArray();

                //only process keyvaluepairs that we are to load
                int objectCount = objectTypePairs.Length;
                int currObjectCount = 0;
                // Groups the remaining pairs by object ID, so each object's values are fetched
                // with one lookup instead of a rescan of the whole list for every object.
                Dictionary<string, List<DocumentKeyValuePair>> dcKeyValuePairs = new Dictionary<string, List<DocumentKeyValuePair>>();
                foreach (DocumentKeyValuePair dc in documentKeyValuePairList)
                {
                    if (!objectIdsToSkip.Contains(dc.ObjectID))
                    {
                        if (!dcKeyValuePairs.ContainsKey(dc.ObjectID))
                        {
                            dcKeyValuePairs.Add(dc.ObjectID, new List<DocumentKeyValuePair>());
                        }
                        dcKeyValuePairs[dc.ObjectID].Add(dc);
                    }
                }                
                // One args object is reused and overwritten for every progress report in the loop.
                RoyalEventArgs eaProgress = new RoyalEventArgs(null);

                foreach (var kvp in objectTypePairs)
                {
                    currObjectCount++;
                    objectType = kvp.Value;
                    objectId = kvp.ObjectID;

                    #region Create new object depending on object type

                    // The file's document entry fills the shell created above rather than a new
                    // object, so the shell takes its ID, name and DocumentType from the file.
                    if (objectType == "DallaRex")
                        loadedObject = loadedDocument;
                    else
                        loadedObject = CreateNewRoyalObjectByName(objectType);
                    #endregion Create new object depending on object type                    
                    
                    // Set replaces a key the fresh object already holds and Add inserts a new one;
                    // ReInitializeAllProperties then rebuilds the object's properties from the
                    // filled store.
                    foreach (DocumentKeyValuePair keyValuePair in dcKeyValuePairs[objectId])
                    {
                        if (loadedObject.KeyValueStoreContainsKey(keyValuePair.Key))
                            loadedObject.KeyValueStoreSet(keyValuePair.Key, keyValuePair.Value);
                        else
                            loadedObject.KeyValueStoreAdd(keyValuePair.Key, keyValuePair.Value);
                    }
                    loadedObject.ReInitializeAllProperties();

                    loadedObject.UpdateSavedToDiskStatus();
                    eaProgress.RoyalObject = loadedObject;
                    eaProgress.ObjectCount = objectCount;
                    eaProgress.Progress = currObjectCount;
                    eaProgress.ProgressType = ProgressTypes.Load;
                    eaProgress.ProgressState = ProgressStates.Progress;
                    // Handlers see the object just built and the running count, for example
                    // Progress 3 with ObjectCount 10.
                    RaiseDocumentProgress(eaProgress);
                    #region Add to parent in the document or put it in ohphan folder
                    // The document itself has no parent to attach to.
                    if (loadedObject != loadedDocument)
                    {
                        RoyalFolder foundParentFolder = null;
                        // An empty ParentID and the document's own ID both mean the object sits
                        // directly in the document.
                        if (loadedObject.ParentID != loadedDocument.ID && loadedObject.ParentID != Guid.Empty)
                        {
                            // The lookup fails when the parent comes later in the file or was
                            // skipped, and the object then waits as an orphan.
                            foundParentFolder = GetObjectByID(loadedObject.ParentID, ObjectScopes.IncludeTrashcan) as RoyalFolder;
                        }
                        else
                        {
                            foundParentFolder = loadedDocument;
                        }

                        if (foundParentFolder != null)
                        {
                            foundParentFolder.Add(loadedObject, Guid.Empty, true, false);
                        }
                        else
                        {
                            ophansList.Add(loadedObject);
                        }
                    }
                    #endregion Add to parent in the document or put it in ohphan folder
                }

                #region Add orphans if possible


                int numberOfOrphans = ophansList.Count;
                int loopCountDown = ophansList.Count;
                // Allows up to one pass per initial orphan, and stops early once none remain. A
                // pass can place an orphan whose parent was itself an orphan placed earlier.
                // Example: A's parent is orphan B, and B's parent is loaded; pass 1 places B, and
                // once B is placed, pass 2 can place A.
                while(loopCountDown > 0 && numberOfOrphans > 0)
                {
                    loopCountDown--;
                    // Iterates over a copy because placed orphans are removed from the list inside
                    // the loop.
                    foreach(RoyalBase orphan in ophansList.ToArray())
                    {
                        int origPositionNr = orphan.PositionNr;
                        RoyalFolder foundParentFolder = GetObjectByID(orphan.ParentID, ObjectScopes.IncludeTrashcan) as RoyalFolder;
                        if(foundParentFolder != null)
                        {
                            foundParentFolder.Add(orphan, Guid.Empty, true, false);
                            // The position read from the file is written back after Add.
                            orphan.PositionNr = origPositionNr;
                            ophansList.Remove(orphan);
                            numberOfOrphans = ophansList.Count;
                            
                        }
                    }                    
                }
                // Whatever still has no parent, for example because its parent was skipped or is
                // missing, is put directly under the document.
                if(ophansList.Count > 0)
                {
                    foreach(var orphan in ophansList)
                        loadedDocument.Add(orphan, Guid.Empty, true, false);
                }
                #endregion

                #region clean up and setup document for specific usage (Application / Workspace)

                // Only the two document types are accepted; any other value throws, and the catch
                // below closes the document.
                switch (loadedDocument.DocumentType)
                {
                    case "Workspace":
                        SelectedDocument = loadedDocument;
                        break;
                    case "Application": // only one application document can be open at a time
                        // The document is already registered at this point, so the throw lands in
                        // the catch, which closes it again.
                        if (ApplicationDocument != null)
                            throw new Exception("Application Document was loaded while an application document was already open. Only one application Document possible at a time. Close application document first.");
                        ApplicationDocument = loadedDocument;
                        try
                        {
                            // Single throws when no object or more than one object matches, and
                            // the cache spans all open documents, so either case leaves this
                            // default null. The same pattern repeats for each default type below.
                            DefaultRoyalAppConnection = (RoyalAppConnection)_royalObjectCache.Values.Single(obj => obj.SpecialUsage == ObjectSpecialUsages.DefaultSetting && obj.ObjectType == "RoyalAppConnection");
                        }
                        catch
                        {
                            DefaultRoyalAppConnection = null;
                        }
                        try
                        {
                            DefaultRoyalRDSConnection = (RoyalRDSConnection)_royalObjectCache.Values.Single(obj => obj.SpecialUsage == ObjectSpecialUsages.DefaultSetting && obj.ObjectType == "RoyalRDSConnection");
                        }
                        catch
                        {
                            DefaultRoyalRDSConnection = null;
                        }
                        try
                        {
                            DefaultRoyalVNCConnection = (RoyalVNCConnection)_royalObjectCache.Values.Single(obj => obj.SpecialUsage == ObjectSpecialUsages.DefaultSetting && obj.ObjectType == "RoyalVNCConnection");
                        }
                        catch
                        {
                            DefaultRoyalVNCConnection = null;
                        }
                        try
                        {
                            DefaultRoyalSSHConnection = (RoyalSSHConnection)_royalObjectCache.Values.Single(obj => obj.SpecialUsage == ObjectSpecialUsages.DefaultSetting && obj.ObjectType == "RoyalSSHConnection");
                        }
                        catch
                        {
                            DefaultRoyalSSHConnection = null;
                        }
                        try
                        {
                            DefaultRoyalWebConnection = (RoyalWebConnection)_royalObjectCache.Values.Single(obj => obj.SpecialUsage == ObjectSpecialUsages.DefaultSetting && obj.ObjectType == "RoyalWebConnection");
                        }
                        catch
                        {
                            DefaultRoyalWebConnection = null;
                        }
                        try
                        {
                            DefaultRoyalPerformanceConnection = (RoyalPerformanceConnection)_royalObjectCache.Values.Single(obj => obj.SpecialUsage == ObjectSpecialUsages.DefaultSetting && obj.ObjectType == "RoyalPerformanceConnection");
                        }
                        catch
                        {
                            DefaultRoyalPerformanceConnection = null;
                        }
                        try
                        {
                            DefaultRoyalWindowsEventsConnection = (RoyalWindowsEventsConnection)_royalObjectCache.Values.Single(obj => obj.SpecialUsage == ObjectSpecialUsages.DefaultSetting && obj.ObjectType == "RoyalWindowsEventsConnection");
                        }
                        catch
                        {
                            DefaultRoyalWindowsEventsConnection = null;
                        }
                        try
                        {
                            DefaultRoyalTerminalServicesConnection = (RoyalTerminalServicesConnection)_royalObjectCache.Values.Single(obj => obj.SpecialUsage == ObjectSpecialUsages.DefaultSetting && obj.ObjectType == "RoyalTerminalServicesConnection");
                        }
                        catch
                        {
                            DefaultRoyalTerminalServicesConnection = null;
                        }
                        try
                        {
                            DefaultRoyalWindowsServicesConnection = (RoyalWindowsServicesConnection)_royalObjectCache.Values.Single(obj => obj.SpecialUsage == ObjectSpecialUsages.DefaultSetting && obj.ObjectType == "RoyalWindowsServicesConnection");
                        }
                        catch
                        {
                            DefaultRoyalWindowsServicesConnection = null;
                        }
                        try
                        {
                            DefaultRoyalHyperVConnection = (RoyalHyperVConnection)_royalObjectCache.Values.Single(obj => obj.SpecialUsage == ObjectSpecialUsages.DefaultSetting && obj.ObjectType == "RoyalHyperVConnection");
                        }
                        catch
                        {
                            DefaultRoyalHyperVConnection = null;
                        }
                        try
                        {
                            DefaultRoyalWindowsProcessesConnection = (RoyalWindowsProcessesConnection)_royalObjectCache.Values.Single(obj => obj.SpecialUsage == ObjectSpecialUsages.DefaultSetting && obj.ObjectType == "RoyalWindowsProcessesConnection");
                        }
                        catch
                        {
                            DefaultRoyalWindowsProcessesConnection = null;
                        }

                        try
                        {
                            // The options object is looked up the same way; without exactly one
                            // match, Options stays null.
                            Options = (RoyalApplicationSetting)_royalObjectCache.Values.Single(obj => obj.SpecialUsage == ObjectSpecialUsages.DefaultSetting && obj.ObjectType == "RoyalApplicationSetting");
                        }
                        catch
                        {
                            Options = null;
                        }
                        break;
                    default:
                        throw new Exception(string.Format("Unknown Document type '{0}' decected during load", loadedDocument.DocumentType));
                }
               
                // Raised after the document is placed and typed, so a cancelling handler leads to
                // ForceCloseDocument, which also clears the SelectedDocument or
                // ApplicationDocument just set.
                ea = new RoyalEventArgs(loadedDocument);
                RaiseDocumentLoading(ea);
                if (ea.Cancel)
                {
                    ForceCloseDocument(loadedDocument);
                    // Null tells LoadDocument that the load was cancelled, and the file name is
                    // then not set.
                    return null;
                }
                loadedDocument.Resort(true);
                RaiseDocumentLoaded(ea);
                #endregion
            }
            catch (Exception ex)
            {
                // No Recovery for an aborted load possible
                if (loadedDocument != null)
                    ForceCloseDocument(loadedDocument);
                loadedDocument = null;
                throw ex;
            }

            #region Post cleanups and checks

            // Reached only after a successful load. TakeOutTheTrash is called on any trashcan read
            // from the file, and a document without a trashcan gets a new one named Trashcan.
            if (loadedDocument.Trashcan != null)
                loadedDocument.Trashcan.TakeOutTheTrash();

            if (loadedDocument.Trashcan == null)
            {
                RoyalTrash newTrashcan = CreateNewRoyalTrash();
                newTrashcan.Name = "Trashcan";
                loadedDocument.Add(newTrashcan, Guid.Empty, false, false);
            }
            // Marks everything just read as matching disk, then reverses that for the document
            // when IDs were renewed or objects skipped, since the file then differs from what is
            // in memory.
            loadedDocument.UpdateSavedToDiskStatus();
            if(documentChangedInternally)
                loadedDocument.ClearSavedToDiskStatus();


            #endregion

            return loadedDocument;
        }

        /// <summary>
        /// Returns the text to write over the file, or null when nothing should be written.
        /// SaveOption can discard changes, force a plain overwrite, or ask a MergeAtSave handler
        /// first. Otherwise the file's objects are merged into the open document: new ones are
        /// added, newer ones overwrite their open counterpart by Modified date, and objects that
        /// exist only in memory stay. The merged document is then serialised.
        /// </summary>
        public string GetMergedFileContentAndSyncDocument(DallaRex dallaRex, string fileContent)
        {
            // Null tells SyncSaveDocument to leave the file unchanged.
            if (dallaRex.SaveOption == RoyalSaveOption.AlwaysThrowAwayMyChangesAndDoNotLetTheUserChangeThatSettingOnThisDocument)
                return null;

            if (dallaRex.SaveOption == RoyalSaveOption.AlwaysOverwriteFileOnSave)
                return GetFileContentFromDocument(dallaRex, ProgressTypes.Merge, true);

            // AskMeBeforeSave, when not cancelled, falls through to the merge, as do the options
            // not handled here.
            if (dallaRex.SaveOption == RoyalSaveOption.AskMeBeforeSave)
            {
                RoyalEventArgs ea = new RoyalEventArgs(dallaRex);
                RaiseMergeAtSave(ea);
                if (ea.Cancel)
                    return null;
            }

            // A scratch document that takes the file's document entry; it is never added to the
            // cache or to the open list.
            DallaRex documentToMergeFrom = CreateNewDallaRex();
            Guid trashcanID = Guid.Empty;
            documentToMergeFrom.FileName = dallaRex.FileName;
            string documentFileName = dallaRex.FileName;


            try
            {
                var documentKeyValuePairList = DallaRexHelper.GetDocumentKeyValuePairsFromXml(fileContent);

                #region Checks

                // The file must hold the same document: an ID that differs aborts the merge before
                // anything is changed.
                IEnumerable<ObjectCreateInfo> roObjectList = from kvp in documentKeyValuePairList.AsEnumerable()
                                                             where kvp.Key == "RoyalObjectType"
                                                             && kvp.Value == "DallaRex"
                                                             select new ObjectCreateInfo { ObjectID = kvp.ObjectID, ObjectType = kvp.Value };

                Guid docId = Guid.Empty;
                foreach (ObjectCreateInfo oci in roObjectList)
                {
                    docId = Guid.Parse(oci.ObjectID);
                    if (dallaRex.ID != docId)
                        throw new Exception("Document ID different. Merge aborted.");
                }

                #endregion
                #region The Merge
                RoyalBase loadedObject = null;
                IEnumerable<ObjectCreateInfo> objectsToMerge = from kvp in documentKeyValuePairList.AsEnumerable()
                                                        where kvp.Key == "RoyalObjectType"
                                                        select new ObjectCreateInfo { ObjectID = kvp.ObjectID, ObjectType = kvp.Value };

                // Count enumerates the query once, and the foreach below enumerates it again,
                // which creates fresh ObjectCreateInfo items.
                int objectCount = objectsToMerge.Count();
                int currObjectCount = 0;
                // The same grouping as in the load, except that no IDs are skipped here.
                Dictionary<string, List<DocumentKeyValuePair>> dcKeyValuePairs = new Dictionary<string, List<DocumentKeyValuePair>>();
                foreach (DocumentKeyValuePair dc in documentKeyValuePairList)
                {
                    List<DocumentKeyValuePair> objectPairs = null;
                    // TryGetValue fetches or creates each object's list with one lookup.
                    if (!dcKeyValuePairs.TryGetValue(dc.ObjectID, out objectPairs))
                    {
                        objectPairs = new List<DocumentKeyValuePair>();
                        dcKeyValuePairs.Add(dc.ObjectID, objectPairs);
                    }
                    objectPairs.Add(dc);
                }
                RoyalEventArgs ea = new RoyalEventArgs(null);

                foreach (ObjectCreateInfo objectToMerge in objectsToMerge)
                {
                    currObjectCount++;
                    // The document entry fills the scratch document, whose ID then equals
                    // dallaRex.ID, so the lookup below finds the open document.
                    if (objectToMerge.ObjectType == "DallaRex")
                        loadedObject = documentToMergeFrom;
                    else
                        loadedObject = CreateNewRoyalObjectByName(objectToMerge.ObjectType);


                    List<DocumentKeyValuePair> objectPairs = null;
                    if (dcKeyValuePairs.TryGetValue(objectToMerge.ObjectID, out objectPairs))
                    {
                        foreach (DocumentKeyValuePair kvp in objectPairs)
                        {
                            if (loadedObject.KeyValueStoreContainsKey(kvp.Key))
                                loadedObject.KeyValueStoreSet(kvp.Key, kvp.Value);
                            else
                                loadedObject.KeyValueStoreAdd(kvp.Key, kvp.Value);
                        }

                        loadedObject.ReInitializeAllProperties();

                        loadedObject.UpdateSavedToDiskStatus();
                        // Records the first trashcan read from the file; new objects read after it
                        // whose parent is that trashcan are not added.
                        if (trashcanID == Guid.Empty && loadedObject is RoyalTrash)
                            trashcanID = loadedObject.ID;

                        ea.RoyalObject = loadedObject;
                        ea.ObjectCount = objectCount;
                        ea.Progress = currObjectCount;
                        ea.ProgressType = ProgressTypes.Merge;
                        ea.ProgressState = ProgressStates.Progress;
                        RaiseDocumentProgress(ea);

                        // An object found by ID is compared by Modified date; an object not found
                        // is new.
                        RoyalBase foundBaseObject = GetObjectByID(loadedObject.ID, ObjectScopes.IncludeTrashcan);
                        if (foundBaseObject == null)
                        {
                            // Before the trashcan is read its id is still empty, which an empty
                            // parent id must not match.
                            if (trashcanID == Guid.Empty || loadedObject.ParentID != trashcanID)
                            {
                                // A missing parent falls back to the document itself rather than
                                // waiting, unlike during a load.
                                if (loadedObject.ParentID != dallaRex.ID && loadedObject.ParentID != Guid.Empty)
                                {
                                    RoyalFolder parent = GetObjectByID(loadedObject.ParentID, ObjectScopes.IncludeTrashcan) as RoyalFolder;
                                    if (parent != null)
                                        parent.Add(loadedObject, Guid.Empty, true, true);
                                    else
                                        dallaRex.Add(loadedObject, Guid.Empty, true, true);
                                }
                                else
                                {
                                    dallaRex.Add(loadedObject, Guid.Empty, true, true);
                                }
                            }
                        }

                        else if (loadedObject.Modified > foundBaseObject.Modified)
                        {
                            // Only a strictly newer file copy wins; on equal dates the open object
                            // is kept. The document's own entry can match here too, and then
                            // copies onto dallaRex.
                            loadedObject.CopyAllPropertiesToObjectForMerge(ref foundBaseObject);
                        }
                    }
                }


                // Runs on the merged document before it is sorted, trash-cleaned and serialised.
                dallaRex.PlaceOphansInFosterFolders();
                dallaRex.Resort(true);
                if (dallaRex.Trashcan != null)
                    dallaRex.Trashcan.TakeOutTheTrash();
                // Puts back the file name captured before the merge, since the document's own
                // entry may have copied properties onto dallaRex.
                dallaRex.FileName = documentFileName;
                #endregion

                // The result is the merged in-memory document serialised, so it holds the file's
                // newer objects as well as the objects that exist only in memory.
                string newContent = GetFileContentFromDocument(dallaRex, ProgressTypes.Merge, true);
                return newContent;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Serialises through dallaRex.Save into pairs, then DallaRexHelper turns those pairs into
        /// XML, with progress reported through this store unless noProgress is set.
        /// </summary>
        public string GetFileContentFromDocument(DallaRex dallaRex, ProgressTypes progressType, bool noProgress = false)
        {
            List<DocumentKeyValuePair> documentKeyValuePairs = new List<DocumentKeyValuePair>();
            dallaRex.Save(documentKeyValuePairs);
            return DallaRexHelper.GetXmlFromDocumentKeyValuePairs(documentKeyValuePairs, this, progressType, noProgress);
        }

        #endregion Public Methods (document operations)

        #region Private Methods (document operations)
        /// <summary>
        /// Throws for a document that is not open; on success, its objects leave the cache with it.
        /// </summary>
        protected void ForceCloseDocument(DallaRex documentToClose)
        {
            if (DallaRexs.Contains(documentToClose))
            {
                DallaRexs.Remove(documentToClose);
                RoyalObjectCacheRemove(documentToClose);
                if (SelectedDocument == documentToClose)
                    SelectedDocument = null;
                if (ApplicationDocument == documentToClose)
                    ApplicationDocument = null;
            }
            else
                throw new Exception("DallaRex not in the list of open document");
        }

        /// <summary>
        /// Names and types the document, creates its trashcan and the Credentials and Tasks
        /// folders, and makes it ApplicationDocument. Throws for a document that is already
        /// initialised.
        /// </summary>
        private void InitNewApplicationDocument(DallaRex applicationDocument)
        {
            if (applicationDocument.IsInitialized)
                throw new Exception("Document is already initialized.");
            applicationDocument.Name = "Application";
            applicationDocument.DocumentType = "Application";
            applicationDocument.InitTrashcan();

            RoyalFolder credentialsFolder = CreateNewRoyalFolder(true);
            credentialsFolder.Name = "Credentials";
            // Folders come from CreateNewRoyalFolder(true), so they copy DefaultRoyalFolder when
            // it is set. Tasks is added with the Credentials folder's ID as the second argument.
            applicationDocument.Add(credentialsFolder, Guid.Empty, false, true);

            RoyalFolder taskFolder = CreateNewRoyalFolder(true);
            taskFolder.Name = "Tasks";
            applicationDocument.Add(taskFolder, credentialsFolder.ID, false, true);

            ApplicationDocument = applicationDocument;
            applicationDocument.IsInitialized = true;
        }

        /// <summary>
        /// The workspace counterpart: names and types the document, creates its trashcan and, when
        /// asked, three folders, then selects the document and resets the selection list.
        /// </summary>
        private void InitNewDocument(DallaRex document, bool createDefaultFolders)
        {
            if (document.IsInitialized)
                throw new Exception("Document is already initialized.");
            
            document.Name = "New Document";
            document.DocumentType = "Workspace";
            document.InitTrashcan();
            if (createDefaultFolders)
            {
                RoyalFolder connectionsFolder = CreateNewRoyalFolder(true);
                connectionsFolder.Name = "Connections";
                document.Add(connectionsFolder, Guid.Empty, false, true);

                RoyalFolder credentialsFolder = CreateNewRoyalFolder(true);
                credentialsFolder.Name = "Credentials";
                document.Add(credentialsFolder, connectionsFolder.ID, false, true);

                RoyalFolder tasksFolder = CreateNewRoyalFolder(true);
                tasksFolder.Name = "Tasks";
                document.Add(tasksFolder, credentialsFolder.ID, false, true);
            }
            // A new workspace becomes the selected document.
            SelectedDocument = document;
            SelectedObjects = new List<RoyalBase>();
            document.IsInitialized = true;
        }
        #endregion

        #region Public Methods (Objects)

        /// <summary>
        /// Builds without default settings, which is the form the loader and the merge use.
        /// </summary>
        public RoyalBase CreateNewRoyalObjectByName(string typeName)
        {
            return CreateNewRoyalObjectByName(typeName, false);
        }

        /// <summary>
        /// Maps a type name, as stored under RoyalObjectType, to a new object. With
        /// fromDefaultSettings, the folder and connection factories copy the matching default
        /// object when one is set. An unknown name yields a plain RoyalBase that keeps the name as
        /// its RoyalObjectType, so it is saved back under the same type.
        /// </summary>
        public RoyalBase CreateNewRoyalObjectByName(string typeName, bool fromDefaultSettings)
        {
            RoyalBase royalObject = null;

            switch (typeName)
            {
                case "RoyalBase":
                    royalObject = new RoyalBase(this);
                    break;
                case "RoyalObject":
                    royalObject = new RoyalObject(this);
                    break;
                case "RoyalLink":
                    royalObject = CreateNewRoyalLink();
                    break;
                case "RoyalConnection":
                    royalObject = new RoyalConnection(this);
                    break;
                case "RoyalSQLConnection":
                    royalObject = new RoyalSQLConnection(this);
                    break;
                case "RoyalRDSConnection":
                    royalObject = CreateNewRoyalRDSConnection(fromDefaultSettings);
                    break;
                case "RoyalSSHConnection":
                    royalObject = CreateNewRoyalSSHConnection(fromDefaultSettings);
                    break;
                case "RoyalAppConnection":
                    royalObject = CreateNewRoyalAppConnection(fromDefaultSettings);
                    break;
                case "RoyalPerformanceConnection":
                    royalObject = CreateNewRoyalPerformanceConnection(fromDefaultSettings);
                    break;
                case "RoyalVNCConnection":
                    royalObject = CreateNewRoyalVNCConnection(fromDefaultSettings);
                    break;
                case "RoyalWebConnection":
                    royalObject = CreateNewRoyalWebConnection(fromDefaultSettings);
                    break;
                case "RoyalWindowsEventsConnection":
                    royalObject = CreateNewRoyalWindowsEventsConnection(fromDefaultSettings);
                    break;
                case "RoyalTerminalServicesConnection":
                    royalObject = CreateNewRoyalTerminalServicesConnection(fromDefaultSettings);
                    break;
                case "RoyalWindowsServicesConnection":
                    royalObject = CreateNewRoyalWindowsServicesConnection(fromDefaultSettings);
                    break;
                case "RoyalHyperVConnection":
                    royalObject = CreateNewRoyalHyperVConnection(fromDefaultSettings);
                    break;
                case "RoyalWindowsProcessesConnection":
                    royalObject = CreateNewRoyalWindowsProcessesConnection(fromDefaultSettings);
                    break;
                case "RoyalTask":
                    royalObject = CreateNewRoyalTask();
                    break;
                case "RoyalCommandTask":
                    royalObject = CreateNewRoyalCommandTask();
                    break;
                case "RoyalSequenceTask":
                    royalObject = CreateNewRoyalSequenceTask();
                    break;
                case "RoyalKeySequenceTask":
                    royalObject = CreateNewRoyalKeySequenceTask();
                    break;
                case "RoyalCredential":
                    royalObject = CreateNewRoyalCredential();
                    break;
                case "RoyalManagementEndpoint":
                    royalObject = CreateNewRoyalManagementEndpoint();
                    break;
                case "RoyalFolder":
                    royalObject = CreateNewRoyalFolder(fromDefaultSettings);
                    break;
                case "RoyalTrash":
                    royalObject = CreateNewRoyalTrash();
                    break;
                case "RoyalSmartFolder":
                    royalObject = new RoyalSmartFolder(this);
                    break;
                case "DallaRex":
                    royalObject = CreateNewDallaRex();
                    break;
                case "RoyalApplicationSetting":
                    royalObject = CreateNewRoyalApplicationSetting();
                    break;
                default:
                    royalObject = new RoyalBase(this);
                    royalObject.KeyValueStoreSet("RoyalObjectType", typeName);
                    break;
            }
            // The types built with new above get an ID, creation stamps and user as the other
            // factories give them, or a second such object would clash in the cache.
            if (royalObject.ID == Guid.Empty)
                royalObject.InitRequiredFileds();
            // Objects built here are never ad hoc and never connection templates, even when they
            // were duplicated from a default object.
            royalObject.IsAdHoc = false;
            if (royalObject is RoyalConnection)
                ((RoyalConnection)royalObject).IsConnectionTemplate = false;
            return royalObject;
        }

        /// <summary>
        /// GetParent must return a folder, and the removal goes through that folder.
        /// </summary>
        public void DeleteRoyalObject(RoyalBase royalObject)
        {
            RoyalFolder parent = royalObject.GetParent();
            parent.Remove(royalObject);
        }

        /// <summary>
        /// Copies values from containerObject onto every object in objectsToEdit and returns
        /// (objects edited, total properties set). With propertiesToEdit null, all stored keys are
        /// copied raw except identity and placement keys; with a list, only those properties are
        /// set, through their property setters. Example: 3 objects and a list of 2 distinct
        /// properties give (3, 6).
        /// </summary>
        public Tuple<int, int> BulkEdit(List<RoyalBase> objectsToEdit, RoyalBase containerObject, List<string> propertiesToEdit = null)
        {
            #region to make sure they are all in memeory
            if (propertiesToEdit != null)
            {
                foreach (var prop in propertiesToEdit)
                {
                    // A listed property that has never been written is not in the store, so
                    // KeyValueStoreGetKeys would miss it. Forcing its current value into the store
                    // makes the loop below see it.
                    if (!containerObject.KeyValueStoreContainsKey(prop))
                    {
                        containerObject.RegisteredProperties[prop].ForcedSetKVStoreValue(containerObject.RegisteredProperties[prop].GetKVStoreValue());
                    }
                }
            }
            #endregion

            int numberOfPropertiesChanged;
            object countUpdateLockObject = new object();
            int numberOfPropertiesChangedTotal = 0;
            int numberOfObjectChanged = 0;
            foreach (RoyalBase objectToEdit in objectsToEdit)
            {
                numberOfPropertiesChanged = 0;
                foreach (string key in containerObject.KeyValueStoreGetKeys())
                {
                    if (propertiesToEdit == null)
                    {
                        // Parent and position stay per object, so a bulk edit never moves objects.
                        if (key == "ParentID" || key == "ObjectSpecialUsage" || key == "PositionNr") continue;
                        // Identity and type keys are kept as well, so each object keeps its ID,
                        // creation data and type.
                        if (key != "ID" && key != "Created" && key != "CreatedBy" && key != "RoyalObjectType")
                        {
                            if (objectToEdit.KeyValueStoreContainsKey(key))
                            {
                                objectToEdit.KeyValueStoreSet(key, containerObject.KeyValueStoreGet(key));
                            }
                            else
                            {
                                objectToEdit.KeyValueStoreAdd(key, containerObject.KeyValueStoreGet(key));
                            }
                            numberOfPropertiesChanged++;
                        }
                    }
                    else
                    {
                        if (propertiesToEdit.Contains(key))
                        {
                            objectToEdit.SetPropertyValueByName(key, containerObject.GetPropertyValueByName(key));
                            numberOfPropertiesChanged++;
                        }
                    }
                    objectToEdit.ReInitializeAllProperties();
                }
                lock (countUpdateLockObject)
                {
                    numberOfPropertiesChangedTotal = numberOfPropertiesChangedTotal + numberOfPropertiesChanged;
                    numberOfObjectChanged++;
                }
            }
            return new Tuple<int, int>(numberOfObjectChanged, numberOfPropertiesChangedTotal);
        }

        /// <summary>
        /// Positions in a folder are spaced by two (1, 3, 5, as VerifyApplicationDocument assigns),
        /// so subtracting 3 lands between the two objects above. Example: 5 becomes 2, between 1
        /// and 3, and Resort(true) on the parent then applies the new value. An object at position
        /// 1 is left alone.
        /// </summary>
        public void MoveUp(RoyalBase royalObjectToMove)
        {
            if (royalObjectToMove.PositionNr == 1)
                return;
            royalObjectToMove.PositionNr = royalObjectToMove.PositionNr - 3;
            royalObjectToMove.GetParent().Resort(true);
        }

        /// <summary>
        /// Adding 3 lands between the next two objects: 3 becomes 6, between 5 and 7.
        /// </summary>
        public void MoveDown(RoyalBase royalObjectToMove)
        {
            royalObjectToMove.PositionNr = royalObjectToMove.PositionNr + 3;
            royalObjectToMove.GetParent().Resort(true);
        }

        public void MoveTo(RoyalBase royalObjectToMove, RoyalFolder royalFolderToMoveTo, Guid objectIDToInsertAfter)
        {
            // Guid.Empty for the before-sibling leaves placement to the after-sibling alone.
            MoveTo(royalObjectToMove, royalFolderToMoveTo, objectIDToInsertAfter, Guid.Empty);
        }

        /// <summary>
        /// The object is removed from its parent and inserted into the target folder next to the
        /// given sibling ids. When the target folder is null, nothing happens. A move that the
        /// target's licence check refuses leaves the object where it was.
        /// </summary>
        public void MoveTo(RoyalBase royalObjectToMove, RoyalFolder royalFolderToMoveTo, Guid objectIDToInsertAfter , Guid objectIDToInsertBefore)
        {
            if (royalFolderToMoveTo == null)
                return;
            royalFolderToMoveTo.AddInternalForMove(royalObjectToMove, objectIDToInsertAfter, objectIDToInsertBefore);            
            RaiseObjectMoved(new RoyalEventArgs(royalObjectToMove));
        }

        /// <summary>
        /// The folder does the sorting, using the SortArgument rules defined below.
        /// </summary>
        public void Sort(RoyalFolder folder, SortArgument sortArgument)
        {
            folder.Sort(sortArgument);
        }

        #endregion

        #region Internal Methods (Objects)

        /// <summary>
        /// Trashed objects count as well, so an ID can be cached only once across all open
        /// documents and their trashcans; a duplicate throws, naming both objects.
        /// </summary>
        internal void RoyalObjectCacheAdd(RoyalBase newObject)
        {
            if (GetObjectByID(newObject.ID, ObjectScopes.IncludeTrashcan) != null)
            {
                RoyalBase tempObject = GetObjectByID(newObject.ID, ObjectScopes.IncludeTrashcan);
                throw new Exception(string.Format("Object ({0}) with same ID {1} is already in the Cache when added {2}", tempObject.Name, tempObject.ID, newObject.Name));
            }
            else
                _royalObjectCache.Add(newObject.ID, newObject);
        }

        /// <summary>
        /// Removes a folder's children first, recursing through subfolders, and then the object
        /// itself. An object that is not cached makes this throw, so each object must be removed
        /// exactly once.
        /// </summary>
        internal void RoyalObjectCacheRemove(RoyalBase objectToRemove)
        {
            if (_royalObjectCache.ContainsKey(objectToRemove.ID))
            {
                if (objectToRemove is RoyalFolder)
                {
                    var rf = (RoyalFolder)objectToRemove;
                    foreach (var child in rf.GetChildren(false, ObjectScopes.IncludeTrashcan))
                    {
                        RoyalObjectCacheRemove(child);
                    }
                }
                if (!_royalObjectCache.Remove(objectToRemove.ID))
                    throw new Exception(string.Format("Unable to remove RoyalObject ({0}) with ID {1} from the RoyalObjectCache", objectToRemove.Name, objectToRemove.ID));
            }
            else
                throw new Exception(string.Format("RoyalObject ({0}) with ID {1} not found in the RoyalObjectCache", objectToRemove.Name, objectToRemove.ID));
        }

        /// <summary>
        /// Re-keys an entry when an object's ID changes. A missing old ID is ignored, and the
        /// indexer replaces any object already stored under newID.
        /// </summary>
        internal void RoyalObjectCacheUpdateID(Guid oldID, Guid newID)
        {
            RoyalBase tempObject = null;
            if (_royalObjectCache.TryGetValue(oldID, out tempObject))
            {
                _royalObjectCache.Remove(oldID);
                _royalObjectCache[newID] = tempObject;
            }
        }

        #endregion Internal Methods (Objects)
    
        #region Private Methods (Objects)

        /// <summary>
        /// Every document gets its required fields, including an ID, before any other code sees it.
        /// </summary>
        private DallaRex CreateNewDallaRex()
        {
            DallaRex newDallaRex = new DallaRex(this);
            newDallaRex.InitRequiredFileds();
            return newDallaRex;
        }

        private RoyalTrash CreateNewRoyalTrash()
        {
            RoyalTrash newRoyalTrash = new RoyalTrash(this);
            newRoyalTrash.InitRequiredFileds();
            return newRoyalTrash;
        }

        /// <summary>
        /// With defaults on and a default folder set, the new folder is a duplicate of that folder;
        /// otherwise it is a plain folder with its required fields.
        /// </summary>
        private RoyalFolder CreateNewRoyalFolder(bool fromDefaultSettings = true)
        {
            RoyalFolder newRoyalFolder = null;
            if (fromDefaultSettings && DefaultRoyalFolder != null)
            {
                newRoyalFolder = (RoyalFolder)DefaultRoyalFolder.DuplicateObject(false);
                // The name is cleared so the copy does not carry the default folder's name.
                newRoyalFolder.Name = string.Empty;
            }
            else
            {
                newRoyalFolder = new RoyalFolder(this);
                newRoyalFolder.InitRequiredFileds();
            }
            return newRoyalFolder;
        }

        /// <summary>
        /// Each connection factory below follows the same pattern: duplicate the default connection
        /// and clear URI and Name so the copy starts without a target, or build a plain one when
        /// defaults are off or missing.
        /// </summary>
        private RoyalRDSConnection CreateNewRoyalRDSConnection(bool fromDefaultSettings = true)
        {
            RoyalRDSConnection newRoyalRdsConnection = null;
            if (fromDefaultSettings && DefaultRoyalRDSConnection != null)
            {
                newRoyalRdsConnection = (RoyalRDSConnection)DefaultRoyalRDSConnection.DuplicateObject(true);
                newRoyalRdsConnection.URI = string.Empty;
                newRoyalRdsConnection.Name = string.Empty;
            }
            else
            {
                newRoyalRdsConnection = new RoyalRDSConnection(this);
                newRoyalRdsConnection.InitRequiredFileds();
            }
            return newRoyalRdsConnection;
        }

        private RoyalAppConnection CreateNewRoyalAppConnection(bool fromDefaultSettings = true)
        {
            RoyalAppConnection newRoyalAppConnection = null;
            if (fromDefaultSettings && DefaultRoyalAppConnection != null)
            {
                newRoyalAppConnection = (RoyalAppConnection)DefaultRoyalAppConnection.DuplicateObject(true);
                newRoyalAppConnection.URI = string.Empty;
                newRoyalAppConnection.Name = string.Empty;
            }
            else
            {
                newRoyalAppConnection = new RoyalAppConnection(this);
                newRoyalAppConnection.InitRequiredFileds();
            }
            return newRoyalAppConnection;
        }

        private RoyalVNCConnection CreateNewRoyalVNCConnection(bool fromDefaultSettings = true)
        {
            RoyalVNCConnection newRoyalVNCConnection = null;
            if (fromDefaultSettings && DefaultRoyalVNCConnection != null)
            {
                newRoyalVNCConnection = (RoyalVNCConnection)DefaultRoyalVNCConnection.DuplicateObject(true);
                newRoyalVNCConnection.URI = string.Empty;
                newRoyalVNCConnection.Name = string.Empty;
            }
            else
            {
                newRoyalVNCConnection = new RoyalVNCConnection(this);
                newRoyalVNCConnection.InitRequiredFileds();
            }
            return newRoyalVNCConnection;
        }

        private RoyalSSHConnection CreateNewRoyalSSHConnection(bool fromDefaultSettings = true)
        {
            RoyalSSHConnection newRoyalSSHConnection = null;
            if (fromDefaultSettings && DefaultRoyalSSHConnection != null)
            {
                newRoyalSSHConnection = (RoyalSSHConnection)DefaultRoyalSSHConnection.DuplicateObject(true);
                newRoyalSSHConnection.URI = string.Empty;
                newRoyalSSHConnection.Name = string.Empty;
            }
            else
            {
                newRoyalSSHConnection = new RoyalSSHConnection(this);
                newRoyalSSHConnection.InitRequiredFileds();
            }
            return newRoyalSSHConnection;
        }

        private RoyalWebConnection CreateNewRoyalWebConnection(bool fromDefaultSettings = true)
        {
            RoyalWebConnection newRoyalWebConnection = null;
            if (fromDefaultSettings && DefaultRoyalWebConnection != null)
            {
                newRoyalWebConnection = (RoyalWebConnection)DefaultRoyalWebConnection.DuplicateObject(true);
                newRoyalWebConnection.URI = string.Empty;
                newRoyalWebConnection.Name = string.Empty;
            }
            else
            {
                newRoyalWebConnection = new RoyalWebConnection(this);
                newRoyalWebConnection.InitRequiredFileds();
            }
            return newRoyalWebConnection;
        }

        private RoyalPerformanceConnection CreateNewRoyalPerformanceConnection(bool fromDefaultSettings = true)
        {
            RoyalPerformanceConnection newRoyalPerformanceConnection = null;
            if (fromDefaultSettings && DefaultRoyalPerformanceConnection != null)
            {
                newRoyalPerformanceConnection = (RoyalPerformanceConnection)DefaultRoyalPerformanceConnection.DuplicateObject(true);
                newRoyalPerformanceConnection.URI = string.Empty;
                newRoyalPerformanceConnection.Name = string.Empty;
            }
            else
            {
                newRoyalPerformanceConnection = new RoyalPerformanceConnection(this);
                newRoyalPerformanceConnection.InitRequiredFileds();
            }
            return newRoyalPerformanceConnection;
        }

        private RoyalWindowsEventsConnection CreateNewRoyalWindowsEventsConnection(bool fromDefaultSettings = true)
        {
            RoyalWindowsEventsConnection newRoyalWindowsEventsConnection = null;
            if (fromDefaultSettings && DefaultRoyalWindowsEventsConnection != null)
            {
                newRoyalWindowsEventsConnection = (RoyalWindowsEventsConnection)DefaultRoyalWindowsEventsConnection.DuplicateObject(true);
                newRoyalWindowsEventsConnection.URI = string.Empty;
                newRoyalWindowsEventsConnection.Name = string.Empty;
            }
            else
            {
                newRoyalWindowsEventsConnection = new RoyalWindowsEventsConnection(this);
                newRoyalWindowsEventsConnection.InitRequiredFileds();
            }
            return newRoyalWindowsEventsConnection;
        }

        private RoyalTerminalServicesConnection CreateNewRoyalTerminalServicesConnection(bool fromDefaultSettings = true)
        {
            RoyalTerminalServicesConnection newRoyalTerminalServicesConnection = null;
            if (fromDefaultSettings && DefaultRoyalTerminalServicesConnection != null)
            {
                newRoyalTerminalServicesConnection = (RoyalTerminalServicesConnection)DefaultRoyalTerminalServicesConnection.DuplicateObject(true);
                newRoyalTerminalServicesConnection.URI = string.Empty;
                newRoyalTerminalServicesConnection.Name = string.Empty;
            }
            else
            {
                newRoyalTerminalServicesConnection = new RoyalTerminalServicesConnection(this);
                newRoyalTerminalServicesConnection.InitRequiredFileds();
            }
            return newRoyalTerminalServicesConnection;
        }

        private RoyalWindowsServicesConnection CreateNewRoyalWindowsServicesConnection(bool fromDefaultSettings = true)
        {
            RoyalWindowsServicesConnection newRoyalWindowsServicesConnection = null;
            if (fromDefaultSettings && DefaultRoyalWindowsServicesConnection != null)
            {
                newRoyalWindowsServicesConnection = (RoyalWindowsServicesConnection)DefaultRoyalWindowsServicesConnection.DuplicateObject(true);
                newRoyalWindowsServicesConnection.URI = string.Empty;
                newRoyalWindowsServicesConnection.Name = string.Empty;
            }
            else
            {
                newRoyalWindowsServicesConnection = new RoyalWindowsServicesConnection(this);
                newRoyalWindowsServicesConnection.InitRequiredFileds();
            }
            return newRoyalWindowsServicesConnection;
        }

        private RoyalHyperVConnection CreateNewRoyalHyperVConnection(bool fromDefaultSettings = true)
        {
            RoyalHyperVConnection newRoyalHyperVConnection = null;
            if (fromDefaultSettings && DefaultRoyalHyperVConnection != null)
            {
                newRoyalHyperVConnection = (RoyalHyperVConnection)DefaultRoyalHyperVConnection.DuplicateObject(true);
                newRoyalHyperVConnection.URI = string.Empty;
                newRoyalHyperVConnection.Name = string.Empty;
            }
            else
            {
                newRoyalHyperVConnection = new RoyalHyperVConnection(this);
                newRoyalHyperVConnection.InitRequiredFileds();
            }
            return newRoyalHyperVConnection;
        }

        private RoyalWindowsProcessesConnection CreateNewRoyalWindowsProcessesConnection(bool fromDefaultSettings = true)
        {
            RoyalWindowsProcessesConnection newRoyalWindowsProcessesConnection = null;
            if (fromDefaultSettings && DefaultRoyalWindowsProcessesConnection != null)
            {
                newRoyalWindowsProcessesConnection = (RoyalWindowsProcessesConnection)DefaultRoyalWindowsProcessesConnection.DuplicateObject(true);
                newRoyalWindowsProcessesConnection.URI = string.Empty;
                newRoyalWindowsProcessesConnection.Name = string.Empty;
            }
            else
            {
                newRoyalWindowsProcessesConnection = new RoyalWindowsProcessesConnection(this);
                newRoyalWindowsProcessesConnection.InitRequiredFileds();
            }
            return newRoyalWindowsProcessesConnection;
        }

        /// <summary>
        /// The factories from here on take no defaults flag and always build a plain object with
        /// its required fields.
        /// </summary>
        private RoyalTask CreateNewRoyalTask()
        {
            RoyalTask newRoyalTask = new RoyalTask(this);
            newRoyalTask.InitRequiredFileds();
            return newRoyalTask;
        }

        private RoyalCommandTask CreateNewRoyalCommandTask()
        {
            RoyalCommandTask newRoyalCommandTask = new RoyalCommandTask(this);
            newRoyalCommandTask.InitRequiredFileds();
            return newRoyalCommandTask;
        }

        private RoyalKeySequenceTask CreateNewRoyalKeySequenceTask()
        {
            RoyalKeySequenceTask newRoyalKeySequenceTask = new RoyalKeySequenceTask(this);
            newRoyalKeySequenceTask.InitRequiredFileds();
            return newRoyalKeySequenceTask;
        }

        private RoyalCredential CreateNewRoyalCredential()
        {
            RoyalCredential newRoyalCredential = new RoyalCredential(this);
            newRoyalCredential.InitRequiredFileds();
            return newRoyalCredential;
        }

        private RoyalManagementEndpoint CreateNewRoyalManagementEndpoint()
        {
            RoyalManagementEndpoint newRoyalManagementEndpoint = new RoyalManagementEndpoint(this);
            newRoyalManagementEndpoint.InitRequiredFileds();
            return newRoyalManagementEndpoint;
        }

        private RoyalApplicationSetting CreateNewRoyalApplicationSetting()
        {
            RoyalApplicationSetting newRoyalApplicationSetting = new RoyalApplicationSetting(this);
            newRoyalApplicationSetting.InitRequiredFileds();
            return newRoyalApplicationSetting;
        }

        /// <summary>
        /// Replaces the options object with a newly built one, named and flagged as a default
        /// setting and added to the application document; ApplicationDocument must be set.
        /// </summary>
        public void ResetOptions()
        {
            ApplicationDocument.Remove(Options);
            Options = CreateNewRoyalObjectByName("RoyalApplicationSetting") as RoyalApplicationSetting;
            Options.Name = "Application Settings";
            Options.SpecialUsage = ObjectSpecialUsages.DefaultSetting;
            ApplicationDocument.Add(Options, Guid.Empty, false, true);
        }

        /// <summary>
        /// Makes sure the application document holds its trashcan, the default settings folder, one
        /// default object per connection type and the options object, reusing any that are found
        /// and creating the rest. It then adds a new Ad Hoc folder, so each call adds another one.
        /// The defaults folder has to be set first, because VerifyDefaultSettingObject adds new
        /// defaults into it.
        /// </summary>
        public void VerifyApplicationDocument()
        {
            ApplicationDocument.InitTrashcan();
            // Only objects of this document that are flagged DefaultSetting and are outside the
            // trash count.
            RoyalFolder defaultsFolder = this.GetObjectList<RoyalFolder>(ObjectScopes.ExcludeTrashcan, ObjectSpecialUsages.DefaultSetting, ApplicationDocument).FirstOrDefault(f => f.IsDefaultSetting);
            if (defaultsFolder == null)
            {
                defaultsFolder = CreateNewRoyalFolder(true);
                ApplicationDocument.Add(defaultsFolder, Guid.Empty, false, true);
            }
            DefaultRoyalFolder = defaultsFolder;
            DefaultRoyalFolder.Name = "Default Settings";
            DefaultRoyalFolder.SpecialUsage = ObjectSpecialUsages.DefaultSetting;

            // Get default connections and init them if not available
            DefaultRoyalRDSConnection = VerifyDefaultSettingObject<RoyalRDSConnection>();
            DefaultRoyalVNCConnection = VerifyDefaultSettingObject<RoyalVNCConnection>();
            DefaultRoyalSSHConnection = VerifyDefaultSettingObject<RoyalSSHConnection>();
            DefaultRoyalWebConnection = VerifyDefaultSettingObject<RoyalWebConnection>();
            DefaultRoyalAppConnection = VerifyDefaultSettingObject<RoyalAppConnection>();
            DefaultRoyalPerformanceConnection = VerifyDefaultSettingObject<RoyalPerformanceConnection>();
            // Fixed odd positions keep the defaults in a stable order once the folder is resorted
            // below: RDS 1, VNC 3, SSH 5, Web 7, App 9, Performance 11.
            DefaultRoyalRDSConnection.PositionNr = 1;
            DefaultRoyalVNCConnection.PositionNr = 3;
            DefaultRoyalSSHConnection.PositionNr = 5;
            DefaultRoyalWebConnection.PositionNr = 7;
            DefaultRoyalAppConnection.PositionNr = 9;
            DefaultRoyalPerformanceConnection.PositionNr = 11;
            // The five newer connection types get defaults only when the store version set through
            // LoginUser is above 1; otherwise their Default properties keep whatever value they
            // already had.
            if (StoreVersion > 1)
            {
                DefaultRoyalWindowsEventsConnection = VerifyDefaultSettingObject<RoyalWindowsEventsConnection>();
                DefaultRoyalTerminalServicesConnection = VerifyDefaultSettingObject<RoyalTerminalServicesConnection>();
                DefaultRoyalWindowsServicesConnection = VerifyDefaultSettingObject<RoyalWindowsServicesConnection>();
                DefaultRoyalHyperVConnection = VerifyDefaultSettingObject<RoyalHyperVConnection>();
                DefaultRoyalWindowsProcessesConnection = VerifyDefaultSettingObject<RoyalWindowsProcessesConnection>();
                DefaultRoyalHyperVConnection.PositionNr = 13;
                DefaultRoyalTerminalServicesConnection.PositionNr = 15;
                DefaultRoyalWindowsEventsConnection.PositionNr = 17;
                DefaultRoyalWindowsProcessesConnection.PositionNr = 19;
                DefaultRoyalWindowsServicesConnection.PositionNr = 21;
            }
            // Resort applies the positions just assigned.
            defaultsFolder.Resort(true);


            RoyalApplicationSetting applicationsetting = this.GetObjectList<RoyalApplicationSetting>(ObjectScopes.ExcludeTrashcan, ObjectSpecialUsages.DefaultSetting, ApplicationDocument).FirstOrDefault(f => f.IsDefaultSetting);
            if (applicationsetting == null)
            {
                applicationsetting = CreateNewRoyalApplicationSetting();
                // A new options object is added with the default folder's ID as the second
                // argument.
                ApplicationDocument.Add(applicationsetting, DefaultRoyalFolder.ID, false, true);
            }
            Options = applicationsetting;
            Options.Name = "Options";
            Options.SpecialUsage = ObjectSpecialUsages.DefaultSetting;


            // Built from default settings, so it copies DefaultRoyalFolder, which is set above;
            // IsAdHoc is set after the factory returns.
            AdHocFolder = CreateNewRoyalFolder(true);
            AdHocFolder.Name = "Ad Hoc";
            AdHocFolder.IsAdHoc = true;
            ApplicationDocument.Add(AdHocFolder, Guid.Empty, false, true);
        }

        /// <summary>
        /// Returns the default setting object of type T in the application document, creating it in
        /// the default settings folder when there is none.
        /// </summary>
        private T VerifyDefaultSettingObject<T>() where T : RoyalBase
        {
            T defaultObject = this.GetObjectList<T>(ObjectScopes.ExcludeTrashcan, ObjectSpecialUsages.DefaultSetting, ApplicationDocument).FirstOrDefault(o => o.IsDefaultSetting);
            if (defaultObject == null)
            {
                // The one-argument overload builds without default settings, so the new default is
                // a plain object rather than a copy of another default; its full type name becomes
                // its name.
                defaultObject = (T)CreateNewRoyalObjectByName(typeof(T).Name);
                defaultObject.Name = defaultObject.ObjectTypeFull;
                defaultObject.SpecialUsage = ObjectSpecialUsages.DefaultSetting;
                DefaultRoyalFolder.Add(defaultObject, Guid.Empty, false, true);
            }
            return defaultObject;
        }

        #endregion Private Methods (Objects)

        #region Public Methods (Queries)

        /// <summary>
        /// Sums the counts over all open documents.
        /// </summary>
        public int GetConnectionCount()
        {
            int count = 0;
            foreach (DallaRex rd in DallaRexs)
            {
                count = count + rd.GetConnectionCount();
            }
            return count;
        }

        /// <summary>
        /// Adds onto the caller's counters rather than resetting them, so they should be passed in
        /// at zero.
        /// </summary>
        public void GetConnectionAndConnectedCount(ref int connectionCount, ref int connectedConnectionCount)
        {
            foreach (DallaRex rd in DallaRexs)
            {
                rd.GetConnectionAndConnectedCount(ref connectionCount, ref connectedConnectionCount);
            }
        }

        public int GetCredentialCount()
        {
            int count = 0;
            foreach (DallaRex rd in DallaRexs)
            {
                count = count + rd.GetCredentialCount();
            }
            return count;
        }

        /// <summary>
        /// Looks the ID up in the shared cache; with the default scope, an object in the trash
        /// reads as absent.
        /// </summary>
        public RoyalBase GetObjectByID(Guid royalObjectID, ObjectScopes objectScope = ObjectScopes.ExcludeTrashcan)
        {
            RoyalBase rb = null;
            _royalObjectCache.TryGetValue(royalObjectID, out rb);
            if (objectScope == ObjectScopes.ExcludeTrashcan)
                if (rb != null)
                    if (rb.IsInTrash())
                        rb = null;
            return rb;
        }

        /// <summary>
        /// Returns the first exact, case-sensitive name match; which match is first among
        /// duplicates follows the cache's enumeration order.
        /// </summary>
        public RoyalBase GetObjectByName(string royalObjectName, ObjectScopes objectScope = ObjectScopes.ExcludeTrashcan)
        {
            var rbs = GetObjectsByName(royalObjectName, objectScope);
            return rbs.FirstOrDefault(obj => obj.Name.Equals(royalObjectName));
        }

        public List<RoyalBase> GetObjectsByName(string royalObjectName, ObjectScopes objectScope = ObjectScopes.ExcludeTrashcan)
        {
            List<RoyalBase> objectList = new List<RoyalBase>();
            // Works on a snapshot of the values, so the cache can change while the list is built.
            foreach (RoyalBase rb in _royalObjectCache.Values.ToList<RoyalBase>())
            {
                if (rb.Name == royalObjectName)
                {
                    if (objectScope == ObjectScopes.ExcludeTrashcan)
                        if (rb != null)
                            if (rb.IsInTrash())
                                continue;
                    objectList.Add(rb);
                }
            }
            return objectList;
        }

        /// <summary>
        /// Filters the whole cache by type, trash scope, special-usage flag and document.
        /// Enum.HasFlag with None (zero) is true for every value, so None is handled by the
        /// separate check below: None keeps only objects with no special usage, while Any keeps all
        /// of them.
        /// </summary>
        public List<T> GetObjectList<T>(ObjectScopes objectScope = ObjectScopes.IncludeTrashcan, ObjectSpecialUsages specialUsage = ObjectSpecialUsages.Any, DallaRex doc = null) where T : RoyalBase
        {
            List<T> objectList = new List<T>();

            foreach (RoyalBase rb in _royalObjectCache.Values.ToList())
            {
                if (rb is T)
                {
                    if (objectScope == ObjectScopes.ExcludeTrashcan)
                        if (rb.IsInTrash())
                            continue;

                    if (specialUsage != ObjectSpecialUsages.Any)
                        if (!rb.SpecialUsage.HasFlag(specialUsage))
                            continue;
                    if (specialUsage == ObjectSpecialUsages.None && rb.SpecialUsage != ObjectSpecialUsages.None)
                        continue;

                    // GetDocument is compared by reference, so objects belonging to other open
                    // documents are dropped.
                    if (doc != null)
                        if (rb.GetDocument() != doc)
                            continue;

                    objectList.Add(rb as T);
                }
            }
            return objectList;
        }



        /// <summary>
        /// Finds a direct child of the application document that has the given type and whose
        /// plugin ID for the current platform matches. If none exists, one is created from default
        /// settings, flagged PluginOverride and added. A created object that is not a
        /// RoyalConnection is not added, and the method then returns null.
        /// </summary>
        public RoyalConnection GetPluginOverrideObject(string pluginId, string royalObjectType)
        {
            RoyalBase rbFound = ApplicationDocument.GetChildren(false).FirstOrDefault(c => c.ObjectType == royalObjectType && ((Platform == Platforms.OSX && (c as RoyalConnection).PlugInOSX == pluginId)
                || (Platform == Platforms.Windows && (c as RoyalConnection).PlugInWin == pluginId)));

            if (rbFound == null)
            {
                rbFound = CreateNewRoyalObjectByName(royalObjectType, true);
                if (rbFound is RoyalConnection)
                {
                    rbFound.SpecialUsage = ObjectSpecialUsages.PluginOverride;
                    // Example: a type whose full name is X, overridden by plugin p, is named "X
                    // (Plugin Override: p)".
                    rbFound.Name = string.Format("{0} (Plugin Override: {1})", rbFound.ObjectTypeFull, pluginId);
                    if (Platform == Platforms.OSX)
                        (rbFound as RoyalConnection).PlugInOSX = pluginId;
                    else if (Platform == Platforms.Windows)
                        (rbFound as RoyalConnection).PlugInWin = pluginId;
                    ApplicationDocument.Add(rbFound, Guid.Empty, false, false);
                }
            }
            return rbFound as RoyalConnection;
        }
        /// <summary>
        /// Lists the open documents whose IsModified is true.
        /// </summary>
        public List<DallaRex> GetUnsavedDocuments()
        {
            List<DallaRex> changedDocuments = new List<DallaRex>();
            foreach (DallaRex doc in DallaRexs)
            {
                if (doc.IsModified())
                    changedDocuments.Add(doc);
            }
            return changedDocuments;
        }

        /// <summary>
        /// Finds the deepest shared level of the '/'-separated ObjectTypeHirachy strings and
        /// returns its last segment. Example: a/b/c and a/b/d share a/b, which gives b. Stops early
        /// once the prefix is RoyalBase. An empty list throws on index 0, and hierarchies with no
        /// common first segment give an empty string.
        /// </summary>
        public string GetCommonBaseClassName(List<RoyalBase> royalObjects)
        {
            string BaseClassName = royalObjects[0].ObjectTypeHirachy;
            foreach (RoyalBase rb in royalObjects)
            {
                if (rb.ObjectTypeHirachy != BaseClassName)
                {
                    string[] baseClassNameParts = BaseClassName.Split('/');
                    string[] rbClassNameParts = rb.ObjectTypeHirachy.Split('/');
                    BaseClassName = string.Empty;
                    for (int i = 0; i < baseClassNameParts.Length && i < rbClassNameParts.Length; i++)
                    {
                        if (baseClassNameParts[i] != rbClassNameParts[i])
                            break;
                        else
                        {
                            if (BaseClassName.Length > 0)
                                BaseClassName = BaseClassName + "/";
                            BaseClassName = BaseClassName + baseClassNameParts[i];
                        }
                    }
                }
                if (BaseClassName == "RoyalBase")
                    break;
            }
            string[] classNameParts = BaseClassName.Split('/');
            return classNameParts[classNameParts.Length - 1];
        }

        /// <summary>
        /// Makes a working copy of templateConnection for the context URI and context connection.
        /// Tokens are resolved, names and credentials are taken from the context as the template's
        /// kind requires, and with makeAdHoc the copy is placed in the Ad Hoc folder. With
        /// makeAdHoc, the AdHocFolder and Options set by VerifyApplicationDocument must exist.
        /// </summary>
        public RoyalConnection GetAdHocConnection(RoyalConnection templateConnection, RoyalConnection contextConnection, string contextUri, bool makeAdHoc)
        {

            // The template itself is never changed; every edit goes to this duplicate.
            RoyalConnection newConnection = templateConnection.DuplicateObject(true) as RoyalConnection;
            // The copy is an ordinary connection even when it is made from a template.
            newConnection.IsConnectionTemplate = false;

            // Without a context connection, the template itself supplies credentials and token
            // values.
            if (contextConnection == null)
                contextConnection = templateConnection;

            // Password values are read before any edit, and these raw values are what the token
            // step below resolves for those properties.
            Dictionary<string, string> savedPasswords = new Dictionary<string, string>();
            foreach (var registeredPassword in newConnection.RegisteredPasswordProperties)
            {
                savedPasswords[registeredPassword.Key] = registeredPassword.Value.Value;
            }

            if (makeAdHoc)
            {
                newConnection.IsAdHoc = true;
                // Places the copy after the Ad Hoc folder's current last object.
                newConnection.PositionNr = AdHocFolder.GetNextPositionNrForAppend();
                AdHocFolder.Add(newConnection, Guid.Empty, false, true);
                // An ad hoc copy never inherits credentials from its folder.
                newConnection.CredentialFormParent = false;
            }

            // An empty URI takes the context URI; otherwise $URI$ is replaced, or failing that
            // $URIS$. Example: "$URI$:3389" with context "host1" becomes "host1:3389".
            if (string.IsNullOrWhiteSpace(newConnection.URI))
                newConnection.URI = contextUri;
            else if (newConnection.URI.Contains("$URI$"))
                newConnection.URI = newConnection.URI.Replace("$URI$", contextUri);
            else if (newConnection.URI.Contains("$URIS$"))
                newConnection.URI = newConnection.URI.Replace("$URIS$", contextUri);


            // Each property first has $URI$ replaced when a context URI is given, then is reread
            // and passed through ResolveTokens with the context connection; password properties
            // resolve from the values saved above instead.
            foreach (var pi in newConnection.GetAllPropertyNames(string.Empty, false))
            {
                if (!string.IsNullOrWhiteSpace(contextUri))
                    newConnection.SetPropertyValueByName(pi.Name, newConnection.GetPropertyValueByName(pi.Name).Replace("$URI$", contextUri));
               

                string propertyString = string.Empty;

                if(savedPasswords.ContainsKey(pi.Name))
                {
                    propertyString = savedPasswords[pi.Name];
                }
                else
                {
                    propertyString = newConnection.GetPropertyValueByName(pi.Name);
                }
                newConnection.SetPropertyValueByName(pi.Name, TaltaBex.Utils.TokenExtensions.ResolveTokens(propertyString, contextConnection, null, newConnection));
            }

            // A name that is still empty falls back to the context URI.
            if (string.IsNullOrWhiteSpace(newConnection.Name))
                newConnection.Name = contextUri;

            // Templates fill in only the name and credentials; other connections copy credentials,
            // notes, color and custom fields from the context.
            if (templateConnection.IsConnectionTemplate)
            {
                // A template whose name holds no token takes the context connection's name.
                if (!templateConnection.Name.Contains("$"))
                    newConnection.Name = contextConnection.Name;
                // Ad hoc copies of a template that inherits credentials take them from
                // DefaultRoyalFolder, or get none when that folder inherits too.
                if (makeAdHoc && templateConnection.CredentialFormParent)
                {
                    if (DefaultRoyalFolder.CredentialFormParent)
                        newConnection.CredentialMode = CredentialModes.None;
                    else
                    {
                        newConnection.CredentialMode = DefaultRoyalFolder.CredentialMode;
                        newConnection.CredentialAutologon = DefaultRoyalFolder.CredentialAutologon;
                        newConnection.CredentialUsername = DefaultRoyalFolder.CredentialUsername;
                        newConnection.CredentialPassword = DefaultRoyalFolder.CredentialPassword;
                        newConnection.CredentialId = DefaultRoyalFolder.CredentialId;
                        newConnection.CredentialName = DefaultRoyalFolder.CredentialName;
                    }
                }
                else if (templateConnection.CredentialMode == CredentialModes.UseCredentialOfContextConnection)
                {
                    if (makeAdHoc)
                    {
                        // Handled per context credential mode: None is copied, a predefined
                        // credential by ID, a Windows credential by name. Any other mode becomes a
                        // direct credential holding the context's effective user name and
                        // password.
                        switch (contextConnection.CredentialMode)
                        {
                            case CredentialModes.None:
                                newConnection.CredentialMode = contextConnection.CredentialMode;
                                break;
                            case CredentialModes.PredefinedCredential:
                                newConnection.CredentialAutologon = contextConnection.CredentialAutologon;
                                newConnection.CredentialMode = contextConnection.CredentialMode;
                                newConnection.CredentialId = contextConnection.CredentialId;
                                break;
                            case CredentialModes.UseWindowsCredential:
                                newConnection.CredentialAutologon = contextConnection.CredentialAutologon;
                                newConnection.CredentialMode = contextConnection.CredentialMode;
                                newConnection.CredentialName = contextConnection.CredentialName;
                                break;
                            default:
                                newConnection.CredentialMode = CredentialModes.DirectCredential;
                                newConnection.CredentialAutologon = contextConnection.CredentialAutologon;
                                newConnection.CredentialUsername = contextConnection.EffectiveUsername;
                                newConnection.CredentialPassword = contextConnection.EffectivePassword;

                                break;
                        }
                    }
                    else
                    {
                        // When the copy is not ad hoc, the context's credential settings are
                        // copied as they are, the inheritance flag included.
                        newConnection.CredentialFormParent = contextConnection.CredentialFormParent;
                        newConnection.CredentialMode = contextConnection.CredentialMode;
                        newConnection.CredentialAutologon = contextConnection.CredentialAutologon;
                        newConnection.CredentialUsername = contextConnection.CredentialUsername;
                        newConnection.CredentialPassword = contextConnection.CredentialPassword;
                        newConnection.CredentialId = contextConnection.CredentialId;
                        newConnection.CredentialName = contextConnection.CredentialName;
                    }
                }
            }
            else
            {
                ApplyContextPropertiesToAdHocConnection(newConnection, contextConnection);
            }

            if (makeAdHoc)
            {
                // The suffix is appended once; the test ignores case.
                bool useAdHocIdentifierString = Options.AdHocIdentifierEnabled;
                string adHocIdentifierString = Options.AdHocIdentifierString;
                if (useAdHocIdentifierString)
                    if (!newConnection.Name.ToLower().EndsWith(adHocIdentifierString.ToLower()))
                        newConnection.Name = newConnection.Name + adHocIdentifierString;
            }
            

            return newConnection;
        }

        /// <summary>
        /// Copies credentials, key file, notes, color and custom fields 1 to 20 from the context
        /// and switches off each matching FromParent flag. Does nothing if either connection is
        /// null.
        /// </summary>
        private void ApplyContextPropertiesToAdHocConnection(RoyalConnection connectionObject, RoyalConnection contextConnection)
        {
            if (connectionObject == null || contextConnection == null)
                return;

            connectionObject.CredentialFormParent = false;
            connectionObject.CredentialAutologon = contextConnection.CredentialAutologon;
            connectionObject.CredentialMode = contextConnection.CredentialMode;
            connectionObject.CredentialId = contextConnection.CredentialId;
            connectionObject.CredentialName = contextConnection.CredentialName;
            connectionObject.CredentialUsername = contextConnection.CredentialUsername;
            connectionObject.CredentialPassword = contextConnection.CredentialPassword;
            connectionObject.CredentialKeyFile = contextConnection.CredentialKeyFile;
            connectionObject.CredentialPassphrase = contextConnection.CredentialPassphrase;
            connectionObject.NotesFromParent = false;
            connectionObject.Notes = contextConnection.Notes;
            connectionObject.ColorFromParent = false;
            connectionObject.Color = contextConnection.Color;
            connectionObject.CustomField1FromParent = false;
            connectionObject.CustomField2FromParent = false;
            connectionObject.CustomField3FromParent = false;
            connectionObject.CustomField4FromParent = false;
            connectionObject.CustomField5FromParent = false;
            connectionObject.CustomField6FromParent = false;
            connectionObject.CustomField7FromParent = false;
            connectionObject.CustomField8FromParent = false;
            connectionObject.CustomField9FromParent = false;
            connectionObject.CustomField10FromParent = false;
            connectionObject.CustomField11FromParent = false;
            connectionObject.CustomField12FromParent = false;
            connectionObject.CustomField13FromParent = false;
            connectionObject.CustomField14FromParent = false;
            connectionObject.CustomField15FromParent = false;
            connectionObject.CustomField16FromParent = false;
            connectionObject.CustomField17FromParent = false;
            connectionObject.CustomField18FromParent = false;
            connectionObject.CustomField19FromParent = false;
            connectionObject.CustomField20FromParent = false;
            connectionObject.CustomField1 = contextConnection.CustomField1;
            connectionObject.CustomField2 = contextConnection.CustomField2;
            connectionObject.CustomField3 = contextConnection.CustomField3;
            connectionObject.CustomField4 = contextConnection.CustomField4;
            connectionObject.CustomField5 = contextConnection.CustomField5;
            connectionObject.CustomField6 = contextConnection.CustomField6;
            connectionObject.CustomField7 = contextConnection.CustomField7;
            connectionObject.CustomField8 = contextConnection.CustomField8;
            connectionObject.CustomField9 = contextConnection.CustomField9;
            connectionObject.CustomField10 = contextConnection.CustomField10;
            connectionObject.CustomField11 = contextConnection.CustomField11;
            connectionObject.CustomField12 = contextConnection.CustomField12;
            connectionObject.CustomField13 = contextConnection.CustomField13;
            connectionObject.CustomField14 = contextConnection.CustomField14;
            connectionObject.CustomField15 = contextConnection.CustomField15;
            connectionObject.CustomField16 = contextConnection.CustomField16;
            connectionObject.CustomField17 = contextConnection.CustomField17;
            connectionObject.CustomField18 = contextConnection.CustomField18;
            connectionObject.CustomField19 = contextConnection.CustomField19;
            connectionObject.CustomField20 = contextConnection.CustomField20;
        }

        #endregion Public Methods (Queries)

        #region Public Methods (document actions)

        /// <summary>
        /// Reads the file as UTF-8 under an exclusive handle and hands the text to
        /// LoadDocumentFromFileContent, reporting progress as show, marquee and hide. Throws
        /// FileNotFoundException for a missing file, and returns null when a DocumentLoading
        /// handler cancels.
        /// </summary>
        public DallaRex LoadDocument(string fileName)
        {
            RoyalEventArgs ea = new RoyalEventArgs(null);
            ea.ProgressType = ProgressTypes.Load;
            ea.ProgressState = ProgressStates.Show;
            RaiseDocumentProgress(ea);
            ea.ProgressState = ProgressStates.Marquee;
            RaiseDocumentProgress(ea);

            FileStream fs = null;
            bool aqurieFileLock = false;
            if (!File.Exists(fileName))
                throw new FileNotFoundException("The specified file was not found.", fileName);
            while (!aqurieFileLock)
            {
                try
                {
                    // FileShare.None keeps other processes from opening the file until it is
                    // closed below.
                    fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
                    aqurieFileLock = true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // The finally hides the progress indicator whether the open succeeded or
                    // threw.
                    ea.ProgressState = ProgressStates.Hide;
                    RaiseDocumentProgress(ea);
                }
            }

            string stringContent = string.Empty;
            // StreamReader also honours a byte order mark if the file has one.
            using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
            {
                stringContent = sr.ReadToEnd();
            }
            fs.Close();
            fs.Dispose();

            // The text is already in memory and the handle released before parsing starts.
            DallaRex loadedDocument = LoadDocumentFromFileContent(fileName, stringContent);
            if (loadedDocument != null)
                loadedDocument.FileName = fileName;

            ea.ProgressState = ProgressStates.Hide;
            RaiseDocumentProgress(ea);
            return loadedDocument;
        }

        /// <summary>
        /// Saves by merging: opens the file for exclusive read and write, reads what is on disk,
        /// merges it through GetMergedFileContentAndSyncDocument and writes the result over the old
        /// content. The exclusive handle is held from the read to the write, so no other process
        /// can change the file in between. A null merge result leaves the file untouched and raises
        /// no DocumentSaved.
        /// </summary>
        public void SyncSaveDocument(DallaRex dallaRex)
        {
            string fileName = dallaRex.FileName;
            string fileContentNew = string.Empty;
            string fileContentModified = string.Empty;

            RoyalEventArgs ea = new RoyalEventArgs(null);
            ea.ProgressState = ProgressStates.Marquee;
            ea.ProgressType = ProgressTypes.Merge;
            RaiseDocumentProgress(ea);
            FileStream fs = null;
            bool aqurieFileLock = false;

            while (!aqurieFileLock)
            {
                try
                {
                    // OpenOrCreate lets a missing file be read as empty and then written.
                    fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                    aqurieFileLock = true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    ea.ProgressState = ProgressStates.Hide;
                    RaiseDocumentProgress(ea);
                }
            }

            // The reader is closed only after writing, since closing it also closes the shared
            // stream.
            StreamReader sr = new StreamReader(fs, Encoding.UTF8);
            fileContentNew = sr.ReadToEnd();

            try
            {
                fileContentModified = GetMergedFileContentAndSyncDocument(dallaRex, fileContentNew);
            }
            catch
            {
                // A merge that throws releases the file too.
                sr.Close();
                throw;
            }
            dallaRex.FileName = fileName;
            // No text to write (changes thrown away, or the merge prompt cancelled): the file is
            // left as it was and the handle is released.
            if (fileContentModified == null)
            {
                sr.Close();
                ea.ProgressState = ProgressStates.Hide;
                RaiseDocumentProgress(ea);
                return;
            }

            // Truncates before writing, so a shorter merge result leaves no old bytes behind; the
            // text is written as UTF-8 without a byte order mark.
            fs.SetLength(0);
            UTF8Encoding non_bom_utf8_encoding = new UTF8Encoding(false);
            StreamWriter sw = new StreamWriter(fs, non_bom_utf8_encoding);
            sw.AutoFlush = true;
            sw.Write(fileContentModified);
            sw.Flush();
            sw.Close();
            sr.Close();
            sr.Dispose();
            fs.Close();
            fs.Dispose();
            dallaRex.UpdateSavedToDiskStatus();

            ea.ProgressState = ProgressStates.Hide;
            RaiseDocumentProgress(ea);
            RaiseDocumentSaved(new RoyalEventArgs(dallaRex));
        }

        /// <summary>
        /// A regular save to the document's own file name.
        /// </summary>
        public void SaveDocument(DallaRex dallaRex)
        {
            SaveDocument(dallaRex, dallaRex.FileName, false);
        }


        /// <summary>
        /// Saves the document.
        /// Can also be used to crreate  a backup (isBackup=true)
        /// </summary>
        /// <param name="dallaRex">The dallarex.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="isBackup">if set to <c>true</c> [is backup].</param>
        public void SaveDocument(DallaRex dallaRex, string fileName, bool isBackup = false)
        {

            // The content is built before the file is opened, because FileMode.Create empties an
            // existing file at once; a failure while serialising therefore leaves the old file
            // intact.
            string fileContent = GetFileContentFromDocument(dallaRex, isBackup ? ProgressTypes.SaveBackup : ProgressTypes.Save, false);
            RoyalEventArgs ea = new RoyalEventArgs(null);
            ea.ProgressState = ProgressStates.Marquee;
            ea.ProgressType = isBackup ? ProgressTypes.SaveBackup : ProgressTypes.Save;
            RaiseDocumentProgress(ea);

            FileStream fs = null;
            bool aqurieFileLock = false;
            while (!aqurieFileLock)
            {
                try
                {
                    fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
                    aqurieFileLock = true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    ea.ProgressState = ProgressStates.Hide;
                    RaiseDocumentProgress(ea);
                }
            }
            UTF8Encoding non_bom_utf8_encoding = new UTF8Encoding(false);
            StreamWriter sw = new StreamWriter(fs, non_bom_utf8_encoding);
            sw.AutoFlush = true;
            sw.Write(fileContent);
            sw.Flush();
            sw.Close();
            fs.Close();
            fs.Dispose();
            // A backup leaves the document's file name and saved state alone, though DocumentSaved
            // still fires.
            if (!isBackup)
            {
                dallaRex.FileName = fileName;
                dallaRex.UpdateSavedToDiskStatus();
            }

            ea.ProgressState = ProgressStates.Hide;
            RaiseDocumentProgress(ea);
            RaiseDocumentSaved(new RoyalEventArgs(dallaRex));
        }

        #endregion Public Methods (document actions)
    
        #region public class SortArgument
        /// <summary>
        /// Holds up to three sort keys, each with a direction, plus whether sorting reaches
        /// subfolders; it round-trips through a semicolon-separated string and compares objects key
        /// by key.
        /// </summary>
        public class SortArgument
        {
            public SortCriteria SortCriteria1 { get; set; }
            public SortDirection SortDirection1 { get; set; }
            public SortCriteria SortCriteria2 { get; set; }
            public SortDirection SortDirection2 { get; set; }
            public SortCriteria SortCriteria3 { get; set; }
            public SortDirection SortDirection3 { get; set; }
            public bool ApplyToSubfolders { get; set; }

            /// <summary>
            /// The default sorts by object type, then by name, both ascending.
            /// </summary>
            public SortArgument()
            {
                SortCriteria1 = SortCriteria.ObjectType;
                SortDirection1 = SortDirection.Ascending;
                SortCriteria2 = SortCriteria.Name;
                SortDirection2 = SortDirection.Ascending;
                SortCriteria3 = SortCriteria.None;
                SortDirection3 = SortDirection.Ascending;
                ApplyToSubfolders = false;
            }
            public SortArgument(SortCriteria sortCriteria1, SortDirection sortDirection1, SortCriteria sortCriteria2, SortDirection sortDirection2, SortCriteria sortCriteria3, SortDirection sortDirection3, bool applyToSubFolders)
            {
                SortCriteria1 = sortCriteria1;
                SortDirection1 = sortDirection1;
                SortCriteria2 = sortCriteria2;
                SortDirection2 = sortDirection2;
                SortCriteria3 = sortCriteria3;
                SortDirection3 = sortDirection3;
                ApplyToSubfolders = applyToSubFolders;
            }
            /// <summary>
            /// Parses a string in the format that ToString produces.
            /// </summary>
            public SortArgument(string s)
            {
                FromString(s);
            }

            /// <summary>
            /// Writes the enum numbers and the flag; the default, for example, gives
            /// "2;1;1;1;0;1;False".
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0};{1};{2};{3};{4};{5};{6}", (int)SortCriteria1, (int)SortDirection1, (int)SortCriteria2, (int)SortDirection2, (int)SortCriteria3, (int)SortDirection3, ApplyToSubfolders);
            }

            /// <summary>
            /// Each field parses on its own, and a missing or unparsable field falls back to None,
            /// Ascending or false. A number that names no enum member is kept as cast, and
            /// CompareRoyalProperty throws when it is used.
            /// </summary>
            public void FromString(string s)
            {
                string[] sp = s.Split(';');
                // An index past the end of the array is caught too, so "1;2" sets key 1 to Name,
                // descending, and leaves the rest at their fallbacks.
                try { SortCriteria1 = (SortCriteria)int.Parse(sp[0]); } catch { SortCriteria1 = SortCriteria.None; }
                try { SortDirection1 = (SortDirection)int.Parse(sp[1]); } catch { SortDirection1 = SortDirection.Ascending; }
                try { SortCriteria2 = (SortCriteria)int.Parse(sp[2]); } catch { SortCriteria2 = SortCriteria.None; }
                try { SortDirection2 = (SortDirection)int.Parse(sp[3]); } catch { SortDirection2 = SortDirection.Ascending; }
                try { SortCriteria3 = (SortCriteria)int.Parse(sp[4]); } catch { SortCriteria3 = SortCriteria.None; }
                try { SortDirection3 = (SortDirection)int.Parse(sp[5]); } catch { SortDirection3 = SortDirection.Ascending; }
                try { ApplyToSubfolders = bool.Parse(sp[6]); } catch { ApplyToSubfolders = false; }
            }

            /// <summary>
            /// With no first key every pair compares equal; otherwise the second and third keys
            /// only break ties left by the key before them.
            /// </summary>
            public int CompareRoyalObjects(RoyalBase object1, RoyalBase object2)
            {
                if (SortCriteria1 == SortCriteria.None)
                    return 0;
                int returnvalue = CompareRoyalProperty(object1, object2, this.SortCriteria1, this.SortDirection1);
                if (returnvalue != 0)
                    return returnvalue;
                returnvalue = CompareRoyalProperty(object1, object2, this.SortCriteria2, this.SortDirection2);
                if (returnvalue != 0)
                    return returnvalue;
                return CompareRoyalProperty(object1, object2, this.SortCriteria3, this.SortDirection3);
            }

            /// <summary>
            /// Compares raw ticks and returns only the sign, since the long difference would not
            /// fit in an int.
            /// </summary>
            private int CompareDateTimes(DateTime dateTime1, DateTime dateTime2)
            {
                long compareValue = dateTime1.Ticks - dateTime2.Ticks;
                if (compareValue < 0)
                    return -1;
                if (compareValue > 0)
                    return 1;
                return 0;
            }

            /// <summary>
            /// Descending flips the sign of an ascending comparison by multiplying it by -1.
            /// </summary>
            private int CompareRoyalProperty(RoyalBase object1, RoyalBase object2, SortCriteria sortCreiteria, SortDirection sortDirection)
            {
                int multipyFactor;
                switch (sortDirection)
                {
                    case SortDirection.Descending:
                        multipyFactor = -1;
                        break;
                    case SortDirection.Ascending:
                        multipyFactor = 1;
                        break;
                    default:
                        throw new Exception("Unknown Sort Direction");
                }

                switch (sortCreiteria)
                {
                    case SortCriteria.None:
                        return 0;
                    case SortCriteria.ObjectType:
                        // Subtracts the types' sort-order numbers. Example: orders 2 and 5 give -3
                        // ascending and 3 descending.
                        return (object1.RoyalObjectTypeSortOrder - object2.RoyalObjectTypeSortOrder) * multipyFactor;
                    case SortCriteria.Name:
                        // string.Compare is culture-sensitive and puts null before any string.
                        return string.Compare(object1.Name, object2.Name) * multipyFactor;
                    case SortCriteria.ModifiedDate:
                        return CompareDateTimes(object1.Modified, object2.Modified) * multipyFactor;
                    case SortCriteria.CreationDate:
                        return CompareDateTimes(object1.Created, object2.Created) * multipyFactor;
                    case SortCriteria.CustomField1:
                        return string.Compare(object1.CustomField1, object2.CustomField1) * multipyFactor;
                    case SortCriteria.CustomField2:
                        return string.Compare(object1.CustomField2, object2.CustomField2) * multipyFactor;
                    case SortCriteria.CustomField3:
                        return string.Compare(object1.CustomField3, object2.CustomField3) * multipyFactor;
                    case SortCriteria.CustomField4:
                        return string.Compare(object1.CustomField4, object2.CustomField4) * multipyFactor;
                    case SortCriteria.CustomField5:
                        return string.Compare(object1.CustomField5, object2.CustomField5) * multipyFactor;
                    case SortCriteria.CustomField6:
                        return string.Compare(object1.CustomField6, object2.CustomField6) * multipyFactor;
                    case SortCriteria.CustomField7:
                        return string.Compare(object1.CustomField7, object2.CustomField7) * multipyFactor;
                    case SortCriteria.CustomField8:
                        return string.Compare(object1.CustomField8, object2.CustomField8) * multipyFactor;
                    case SortCriteria.CustomField9:
                        return string.Compare(object1.CustomField9, object2.CustomField9) * multipyFactor;
                    case SortCriteria.CustomField10:
                        return string.Compare(object1.CustomField10, object2.CustomField10) * multipyFactor;
                    // Criteria values with no case here, such as undefined numbers, throw.
                    default:
                        throw new Exception("Unknown Sort Creiteria");
                }
            }
        }
        /// <summary>
        /// These numbers are what ToString stores, so changing them changes how saved sort settings
        /// read back; custom fields start at 101.
        /// </summary>
        public enum SortCriteria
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
            CustomField10 = 110
        }

        /// <summary>
        /// No member is zero, so a default-initialised value makes CompareRoyalProperty throw.
        /// </summary>
        public enum SortDirection
        {
            Ascending = 1,
            Descending = 2
        }
        #endregion public class SortArgument


        #region cached or created on initialization Objects (Properties)
        /// <summary>
        /// Created by VerifyApplicationDocument and used by GetAdHocConnection for ad hoc copies.
        /// </summary>
        public RoyalFolder AdHocFolder { get; private set; }
        /// <summary>
        /// Set by loading an application document or by InitNewApplicationDocument; a second
        /// application document cannot be loaded while one is set.
        /// </summary>
        public DallaRex ApplicationDocument { get; private set; }
        public User CurrentUser { get; set; }
        /// <summary>
        /// Throws until LoginUser has set a user.
        /// </summary>
        public string CurrentUserName
        {
            get
            {
                if (CurrentUser != null)
                    return CurrentUser.Login;
                throw new Exception("No user logged in when access is made to document");
            }
        }
        /// <summary>
        /// Set by VerifyApplicationDocument; new folders copy it when built from default settings,
        /// and it holds the default connections.
        /// </summary>
        public RoyalFolder DefaultRoyalFolder { get; private set; }

        /// <summary>
        /// Each default connection is found when an application document loads, or set by
        /// VerifyApplicationDocument; the per-type factories duplicate it when asked to use default
        /// settings.
        /// </summary>
        public RoyalRDSConnection DefaultRoyalRDSConnection { get; private set; }
        public RoyalVNCConnection DefaultRoyalVNCConnection { get; private set; }
        public RoyalSSHConnection DefaultRoyalSSHConnection { get; private set; }
        public RoyalWebConnection DefaultRoyalWebConnection { get; private set; }
        public RoyalAppConnection DefaultRoyalAppConnection { get; private set; }
        public RoyalPerformanceConnection DefaultRoyalPerformanceConnection { get; private set; }
        public RoyalWindowsEventsConnection DefaultRoyalWindowsEventsConnection { get; private set; }
        public RoyalTerminalServicesConnection DefaultRoyalTerminalServicesConnection { get; private set; }
        public RoyalHyperVConnection DefaultRoyalHyperVConnection { get; private set; }
        public RoyalWindowsServicesConnection DefaultRoyalWindowsServicesConnection { get; private set; }
        public RoyalWindowsProcessesConnection DefaultRoyalWindowsProcessesConnection { get; private set; }
        /// <summary>
        /// True when any open document reports itself connected.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                foreach (DallaRex doc in DallaRexs)
                    if (doc.IsConnected)
                        return true;
                return false;
            }
        }
        /// <summary>
        /// Found when an application document loads, or set by VerifyApplicationDocument and
        /// ResetOptions; the ad hoc naming in GetAdHocConnection reads it.
        /// </summary>
        public RoyalApplicationSetting Options { get; private set; }
       
        #endregion cached or created on initialization Objects (Properties)

        #region public manual set by caller Objects (Properties)
        /// <summary>
        /// Decides which plugin ID GetPluginOverrideObject compares, OSX or Windows.
        /// </summary>
        public Platforms Platform { get; set; }
        /// <summary>
        /// Every open document, in the order it was created or loaded.
        /// </summary>
        public List<DallaRex> DallaRexs { get; private set; }
        public DallaRex SelectedDocument { get; set; }
        /// <summary>
        /// Set by LoginUser; VerifyApplicationDocument checks whether it is above 1.
        /// </summary>
        public int StoreVersion { get; set; }        

        #endregion public manual set by caller
        

        #region private Objects (Properties)

        /// <summary>
        /// One map from ID to object for all open documents, trash included. Every lookup by ID,
        /// name or type reads it, and the loader depends on it to find parents.
        /// </summary>
        Dictionary<Guid, RoyalBase> _royalObjectCache;
        /// <summary>
        /// Used while loading: ObjectID holds the current ID text and OldID holds the text it
        /// replaced.
        /// </summary>
        private class ObjectCreateInfo
        {
            public string ObjectID;
            public string ObjectType;
            public string OldID;
        }

        #endregion

 
    }
}
