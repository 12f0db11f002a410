using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading.Tasks;
using System.Xml;

namespace TaltaBex
{
    /// <summary>
    /// Central store for every open document. All objects created for those documents are
    /// registered in one flat cache, so every lookup by ID or name goes through that cache and not
    /// through the tree.
    /// </summary>
    public class RoyalStore
    {
        #region ObjectCreateInfo Helper Class
        private class ObjectCreateInfo
        {
            public string ObjectID;
            public string ObjectType;
            public string OldID;
        }
        #endregion

        #region Delegates
        public delegate void RoyalEventHandler(object sender, RoyalEventArgs e);
        public delegate void WriteToEventLogDelegate(LogEntry logEntry);
        #endregion

        #region Members
        public const string DEFAULT_ROYAL_DATABASE_NAME = "RoyalServerDatabase";
        private List<DallaRex> _dallaRexs = new List<DallaRex>();
        public WriteToEventLogDelegate WriteToEventLog;
        public RoyalLicenseManager LicenseManager;
        public User CurrentUser;
        private List<RoyalBase> _royalObjectCache = new List<RoyalBase>();

        public DallaRex SelectedDocument;
        public List<RoyalBase> SelectedObjects;
        public RoyalApplicationSetting Options;
        public DallaRex ApplicationDocument;
        public RoyalFolder TemplateFolder;
        public RoyalFolder AdHocFolder;
        public RoyalRDSConnection TemplateRDSConnectrion;
        public RoyalWebConnection TemplateWebConnection;

        private List<UndoRedoEvent> UndoStack;
        private List<UndoRedoEvent> RedoStack;
        private UndoRedoEvent CurrentUndoRedoEvent;
        #endregion

        #region Inits/Destructors
        public RoyalStore()
        {
            SelectedDocument = null;
            SelectedObjects = new List<RoyalBase>();
            ApplicationDocument = null;
            Options = null;
            TemplateFolder = null;
            TemplateRDSConnectrion = null;
            TemplateWebConnection = null;
            UndoStack = new List<UndoRedoEvent>();
            RedoStack = new List<UndoRedoEvent>();
            CurrentUndoRedoEvent = null;
            Log = new RoyalServerLogging();
            LicenseManager = new RoyalLicenseManager();
        }

        ~RoyalStore()
        {
            int count = _dallaRexs.Count; 
        }
        #endregion

        #region Public Properties
        public List<DallaRex> DallaRexs
        {
            get { return _dallaRexs; }
        }

        public RoyalServerLogging Log { get; private set; }
        #endregion

        #region Logging
        public void LogMessageOrError(LogEntry logEntry)
        {
            if (WriteToEventLog != null) WriteToEventLog(logEntry);
        }
        #endregion

        #region Generic Functions
        /// <summary>
        /// Returns the last segment of the longest shared prefix of the objects' '/'-separated type
        /// hierarchies. For "RoyalBase/RoyalObject/RoyalConnection/RoyalRDSConnection" and
        /// "RoyalBase/RoyalObject/RoyalConnection/RoyalSSHConnection" the shared prefix is
        /// "RoyalBase/RoyalObject/RoyalConnection", so the result is "RoyalConnection". An empty
        /// list throws on the first index.
        /// </summary>
        public string GetCommonBaseClassName(List<RoyalBase> royalObjects)
        {
            string s = royalObjects[0].ObjectTypeHirachy;
            string[] p;
            string[] q;

            foreach (RoyalBase obj in royalObjects)
            {
                if (obj.ObjectTypeHirachy != s)
                {
                    p = s.Split('/');
                    q = obj.ObjectTypeHirachy.Split('/');
                    s = String.Empty;

                    // Only the leading segments that match are kept. The first mismatch ends the
                    // prefix, even if later segments happen to be equal again.
                    for (int i = 0; i < p.Length && i < q.Length; i++)
                    {
                        if (p[i] != q[i]) break;

                        if (s.Length > 0) s += "/";
                        s += p[i];
                    }
                }

                // Once the prefix has shrunk to the root type it cannot shrink any further, so the
                // remaining objects are not compared.
                if (s == "RoyalBase") break;
            }

            string[] ss = s.Split('/');
            return ss[ss.Length - 1];
        }
        #endregion

        #region User Handling
        public string CurrentUserName
        {
            get
            {
                if (CurrentUser != null) return CurrentUser.Login;
                else throw new Exception("No user logged in when access is made to document");
            }
        }

        public void LoginUser(string userName, string passwordHash)
        {
            CurrentUser = new User();
            CurrentUser.Login = userName;
            CurrentUser.PasswordHash = passwordHash;
        }
        #endregion

        #region RoyalObject Caches
        /// <summary>
        /// Object IDs must be unique across all open documents, not only within one document.
        /// Adding a second object with an ID already in the cache throws and leaves the cache
        /// unchanged.
        /// </summary>
        public void RoyalObjectCacheAdd(RoyalBase newObject)
        {
            if (GetObjectByID(newObject.ID) != null)
            {
                RoyalBase existingObject = GetObjectByID(newObject.ID);
                throw new Exception(String.Format("Object ({0}) with same ID {1} is allready in the Cache when added {2}",
                                                   existingObject.Name,
                                                   existingObject.ID, newObject.Name));
            }

            _royalObjectCache.Add(newObject);
        }

        /// <summary>
        /// Removal is recursive: a folder's children leave the cache before the folder itself.
        /// Removing an object that is not cached throws. Because of that, a child that was already
        /// removed on its own makes the removal of its parent folder throw.
        /// </summary>
        public void RoyalObjectCacheRemove(RoyalBase objectToRemove)
        {
            if (_royalObjectCache.Contains(objectToRemove))
            {
                if (objectToRemove is RoyalFolder)
                {
                    RoyalFolder objAsRoyalFolder = (RoyalFolder)objectToRemove;
                    foreach (RoyalBase obj in objAsRoyalFolder.GetChildObjects())
                    {
                        RoyalObjectCacheRemove(obj);
                    }
                }

                bool result = _royalObjectCache.Remove(objectToRemove);
                if (result == false) throw new Exception(String.Format("Unable to remove RoyalObject ({0}) with ID {1} from the RoyalObjectCache", objectToRemove.Name, objectToRemove.ID));
            }
            else
            {
                throw new Exception(String.Format("RoyalObject ({0}) with ID {1} not found in the RoyalObjectCache", objectToRemove.Name, objectToRemove.ID));
            }
        }
        #endregion

        #region Retrivel Functions
        /// <summary>
        /// Returns null when no cached object has the ID, because First throws and the exception is
        /// swallowed. A cached object whose ID is Guid.Empty is treated as corrupt state and
        /// throws.
        /// </summary>
        public RoyalBase GetObjectByID(Guid royalObjectID)
        {
            RoyalBase returnObject = null;
            try
            {
                returnObject = _royalObjectCache.First(obj => obj.ID.Equals(royalObjectID));
            }
            catch
            {
                returnObject = null;
            }

            if (royalObjectID == Guid.Empty && returnObject != null) throw new Exception("Found Object with object ID = Guid.Empty:" + returnObject.Name);

            return returnObject;
        }

        public List<Type> GetRoyalObject<Type>() where Type : RoyalBase
        {
            List<Type> returnObjects = new List<Type>();
            foreach (DallaRex doc in _dallaRexs)
            {
                returnObjects.AddRange(doc.GetRoyalObject<Type>());
            }
            return returnObjects;
        }

        public List<RoyalBase> GetAllChildObjects(Guid royalObjectID)
        {
            RoyalBase rootObject = GetObjectByID(royalObjectID);
            if (rootObject is RoyalFolder) return ((RoyalFolder)rootObject).GetChildren(false);
            else return new List<RoyalBase>();

        }

        /// <summary>
        /// Returns the first cached object with exactly this name (ordinal, case-sensitive Equals),
        /// or null. Names are not unique, so with duplicates the result depends on the order in
        /// which objects were cached.
        /// </summary>
        public RoyalBase GetObjectByName(string royalObjectName)
        {
            RoyalBase returnObject = null;
            try
            {
                returnObject = _royalObjectCache.First(obj => obj.Name.Equals(royalObjectName));
            }
            catch
            {
                returnObject = null;
            }

            return returnObject;
        }
        #endregion

        #region New Royal Objects
        public RoyalBase CreateNewRoyalObjectByName(string typeName)
        {
            return CreateNewRoyalObjectByName(typeName, false);
        }

        /// <summary>
        /// Maps a stored type name to a new, uncached object. The types that have a dedicated
        /// factory return early through it so their required fields get initialised. The other
        /// types are constructed directly and skip that step. getDefaultsFromTemplate is not passed
        /// on to any branch.
        /// </summary>
        public RoyalBase CreateNewRoyalObjectByName(string typeName, bool getDefaultsFromTemplate)
        {
            RoyalBase returnObject = null;
            switch (typeName)
            {
                case "RoyalBase":
                    returnObject= new RoyalBase(this);
                    break;
                case "RoyalObject":
                    returnObject = new RoyalObject(this);
                    break;
                case "RoyalLink":
                    returnObject = new RoyalLink(this);
                    break;
                case "RoyalConnection":
                    returnObject = new RoyalConnection(this);
                    break;
                case "RoyalRDSConnection":
                    return CreateNewRoyalRDSConnection();
                case "RoyalSSHConnection":
                    returnObject = new RoyalSSHConnection(this);
                    break;
                case "RoyalVNCConnection":
                    returnObject = new RoyalVNCConnection(this);
                    break;
                case "RoyalWebConnection":
                    return CreateNewRoyalWebConnection();
                case "RoyalSQLConnection":
                    returnObject = new RoyalSQLConnection(this);
                    break;
                case "RoyalTask":
                    return CreateNewRoyalTask(false);
                case "RoyalCommandTask":
                    return CreateNewRoyalCommandTask(false);
                case "RoyalSequenceTask":
                    return CreateNewRoyalSequenceTask(false); 
                case "RoyalCredential":
                    return CreateNewRoyalCredential();
                case "RoyalFolder":
                    return CreateNewRoyalFolder();
                case "RoyalTrash":
                    return CreateNewRoyalTrash();
                case "RoyalSmartFolder":
                    returnObject = new RoyalSmartFolder(this);
                    break;
                case "DallaRex":
                    return CreateNewDallaRex();
                case "RoyalApplicationSetting":
                    return CreateNewRoyalApplicationSetting();
                default:
                    throw new Exception(String.Format("CreateNewRoyalObject failed: '{0}' is not a supported RoyalObjectType", typeName));
            }

            return returnObject;
        }

        private void InitRequiredBaseFields(ref RoyalBase royalObject)
        {

        }

        public RoyalTrash CreateNewRoyalTrash()
        {
            return CreateNewRoyalTrash(false);
        }

        public RoyalTrash CreateNewRoyalTrash(bool getDefaultsFromTemplate)
        {
            RoyalTrash returnObject = new RoyalTrash(this);
            returnObject.InitRequiredFileds();
            if (getDefaultsFromTemplate)  returnObject.InitFieldsFromTemplate();
            
            return returnObject;
        }

        public RoyalFolder CreateNewRoyalFolder()
        {
            return CreateNewRoyalFolder(false);
        }

        public RoyalFolder CreateNewRoyalFolder(bool getDefaultsFromTemplate)
        {
            RoyalFolder returnObject = new RoyalFolder(this);
            returnObject.InitRequiredFileds();
            if (getDefaultsFromTemplate) returnObject.InitFieldsFromTemplate();
            
            return returnObject;
        }

        public DallaRex CreateNewDallaRex()
        {
            return CreateNewDallaRex(false);
        }

        public DallaRex CreateNewDallaRex(bool getDefaultsFromTemplate)
        {
            DallaRex returnObject = new DallaRex(this);
            returnObject.InitRequiredFileds();
            if (getDefaultsFromTemplate)  returnObject.InitFieldsFromTemplate();
            return returnObject;
        }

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

        public RoyalRDSConnection CreateNewRoyalRDSConnection()
        {
            return CreateNewRoyalRDSConnection(false);
        }

        public RoyalRDSConnection CreateNewRoyalRDSConnection(bool getDefaultsFromTemplate)
        {
            RoyalRDSConnection returnObject = new RoyalRDSConnection(this);
            returnObject.InitRequiredFileds();
            if (getDefaultsFromTemplate)  returnObject.InitFieldsFromTemplate();
            return returnObject;
        }

        public RoyalWebConnection CreateNewRoyalWebConnection()
        {
            return CreateNewRoyalWebConnection(false);
        }

        public RoyalWebConnection CreateNewRoyalWebConnection(bool getDefaultsFromTemplate)
        {
            RoyalWebConnection returnObject = new RoyalWebConnection(this);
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

        public RoyalCredential CreateNewRoyalCredential()
        {
            return CreateNewRoyalCredential(false);
        }

        public RoyalCredential CreateNewRoyalCredential(bool getDefaultsFromTemplate)
        {
            RoyalCredential returnObject = new RoyalCredential(this);
            returnObject.InitRequiredFileds();
            if (getDefaultsFromTemplate)  returnObject.InitFieldsFromTemplate();
            return returnObject;
        }

        public RoyalApplicationSetting CreateNewRoyalApplicationSetting()
        {
            RoyalApplicationSetting returnObject = new RoyalApplicationSetting(this);
            returnObject.InitRequiredFileds();
            return returnObject;
        }

        #endregion

        #region Document Load/Save/New
        /// <summary>
        /// Order matters here. The license handlers see the new document before it is listed or
        /// cached, so a cancelled check leaves no trace in the store. After this returns, the
        /// document is both listed and cached, and the caller must close it again on failure.
        /// </summary>
        public DallaRex CreateNewDocument()
        {
            DallaRex newDoc = CreateNewDallaRex();

            //First check if the user is allowd to open another document
            RoyalEventArgs livenseEventArgs = new RoyalEventArgs(newDoc);
            livenseEventArgs.RoyalStore = this;
            RaiseLicenseCheck(ref livenseEventArgs);
            if (livenseEventArgs.Cancel) throw new Exception("Operation stopped by licence check");

            _dallaRexs.Add(newDoc);

            RoyalObjectCacheAdd(newDoc);

            return newDoc;
        }

        /// <summary>
        /// Handlers of DocumentClosing can veto the close through Cancel. DocumentClosed is raised
        /// only after the document and its whole subtree have left the list and the cache.
        /// </summary>
        public void CloseDocument(DallaRex documentToClose, bool appCloseReason)
        {
            RoyalEventArgs eventArgs = new RoyalEventArgs(documentToClose);
            eventArgs.AppCloseReason = appCloseReason;

            RaiseDocumentClosing(eventArgs);

            if (eventArgs.Cancel == true) return;

            QuietCloseDocument(documentToClose);
            RaiseDocumentClosed(eventArgs);
        }

        /// <summary>
        /// WARNING this funktion does not raise the documentclosing event, or do checks
        /// this funktion should ONLY be called on documents that are partially constructed because of errors during loading
        /// If you want to close a document always call CloseDocument()
        /// </summary>
        /// <param name="documentToClose"></param>
        protected void QuietCloseDocument(DallaRex documentToClose)
        {
            // Throws for a document that is not open, so closing the same document twice throws
            // the second time.
            if (_dallaRexs.Contains(documentToClose))
            {
                _dallaRexs.Remove(documentToClose);

                RoyalObjectCacheRemove(documentToClose);
            }
            else
            {
                throw new Exception("DallaRex not in the list of open document");
            }
        }

        /// <summary>
        /// Builds the default application tree. The second argument of Add is the ID of the sibling
        /// to insert after, so each Add chains after the previous folder to fix the display order:
        /// Credentials, Tasks, then Ad Hoc, Default Settings and Trashcan, each added after Tasks.
        /// The objects marked "Template" are the ones LoadDocument looks up again by
        /// ObjectSpecialUsage and type when an application document is loaded.
        /// </summary>
        public void InitNewApplicationDocument(DallaRex appicationDocument)
        {
            appicationDocument.Name = "Application";
            appicationDocument.DocumentType = "Application";

            RoyalFolder folderCredentials = CreateNewRoyalFolder();
            folderCredentials.Name = "Credentials";
            appicationDocument.Add(folderCredentials, Guid.Empty, false, true);

            RoyalFolder folderTasks = CreateNewRoyalFolder();
            folderTasks.Name = "Tasks";
            appicationDocument.Add(folderTasks, folderCredentials.ID, false, true);

            AdHocFolder = CreateNewRoyalFolder();
            AdHocFolder.Name = "Ad Hoc";
            AdHocFolder.IsAdHoc = true;
            appicationDocument.Add(AdHocFolder, folderTasks.ID, false, true);

            RoyalFolder folderConfigureDefaults = CreateNewRoyalFolder();
            folderConfigureDefaults.Name = "Default Settings";
            folderConfigureDefaults.ObjectSpecialUsage = "Template";
            appicationDocument.Add(folderConfigureDefaults, folderTasks.ID, false, true);

            RoyalRDSConnection rdpTemplate = CreateNewRoyalRDSConnection();
            rdpTemplate.Name = "Remote Desktop";
            rdpTemplate.ObjectSpecialUsage = "Template";
            folderConfigureDefaults.Add(rdpTemplate, Guid.Empty, false, true);

            RoyalWebConnection webTemplate = CreateNewRoyalWebConnection();
            webTemplate.Name = "Web Page";
            webTemplate.ObjectSpecialUsage = "Template";
            folderConfigureDefaults.Add(webTemplate, rdpTemplate.ID, false, true);

            RoyalApplicationSetting settings = CreateNewRoyalApplicationSetting();
            settings.Name = "Options";
            settings.ObjectSpecialUsage = "Template";
            appicationDocument.Add(settings, folderConfigureDefaults.ID, false, true);

            RoyalTrash trash = CreateNewRoyalTrash();
            trash.Name = "Trashcan";
            appicationDocument.Add(trash, folderTasks.ID, false, true);

            // The store fields are set only after the whole tree exists, so they never point at a
            // half-built application document.
            ApplicationDocument = appicationDocument;

            TemplateFolder = folderConfigureDefaults;
            TemplateRDSConnectrion = rdpTemplate;
            TemplateWebConnection = webTemplate;
            Options = settings;
        }

        public void ImportApplicationSetings()
        {
        }

        /// <summary>
        /// A workspace gets Connections, Credentials, Tasks and Trashcan, in that order, and
        /// becomes the selected document with an empty selection.
        /// </summary>
        public void InitNewDocument(DallaRex document)
        {
            document.Name = "New Document";
            document.DocumentType = "Workspace";

            RoyalFolder folderConnections = CreateNewRoyalFolder();
            folderConnections.Name = "Connections";
            document.Add(folderConnections, Guid.Empty, false, true);

            RoyalFolder folderCredentials = CreateNewRoyalFolder();
            folderCredentials.Name = "Credentials";
            document.Add(folderCredentials, folderConnections.ID, false, true);

            RoyalFolder folderTasks = CreateNewRoyalFolder();
            folderTasks.Name = "Tasks";
            document.Add(folderTasks, folderCredentials.ID, false, true);

            RoyalTrash trash = CreateNewRoyalTrash();
            trash.Name = "Trashcan";
            document.Add(trash, folderTasks.ID, false, true);

            SelectedDocument = document;
            SelectedObjects = new List<RoyalBase>();
        }

        public void ImportDocument()
        {
            
        }

        /// <summary>
        /// Loads a flat key/value XML table (ObjectID, Key, Value) into a new open document. The
        /// document is registered first through CreateNewDocument. Any exception afterwards closes
        /// it quietly and rethrows, so a failed load never leaves a partial document open.
        /// </summary>
        public DallaRex LoadDocument(string fileName)
        {
            DallaRex newDoc = CreateNewDocument();
            RoyalEventArgs eventArgs = null;

            List<RoyalBase> youngsterList = new List<RoyalBase>();

            newDoc.FileName = fileName;

            try
            {
                DataSet ds = new DataSet();
                // DTD processing is prohibited and no resolver is set, so the XML file cannot pull
                // in external entities or other files.
                using (XmlReader reader = XmlReader.Create(fileName, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    ds.ReadXml(reader);
                }

                // Only a single table with exactly three columns is read as document data;
                // anything else produces an empty document. These are the same three columns
                // SaveDocument writes.
                if (ds.Tables.Count == 1)
                {
                    DataTable table = ds.Tables[0];
                    if (table.Columns.Count == 3)
                    {
                        var royalObjectList =
                                   from RoyalObjectList in table.AsEnumerable()
                                   where RoyalObjectList.Field<String>("Key") == "RoyalObjectType" && RoyalObjectList.Field<String>("Value") == "DallaRex"
                                   select new ObjectCreateInfo
                                   {
                                       ObjectID = RoyalObjectList.Field<String>("ObjectID"),
                                       ObjectType = RoyalObjectList.Field<String>("Value")
                                   };
                        foreach (ObjectCreateInfo createInfo in royalObjectList)
                        {
                            Guid newDocID = Guid.Parse(createInfo.ObjectID);
                            // The same document file is already open. If DocumentAlreadyOpen
                            // handlers do not cancel, the file is opened as a copy: every object
                            // ID in it, including the document's own, is replaced with a fresh
                            // GUID. This keeps the copy from colliding with the open document in
                            // the shared cache.
                            foreach (DallaRex exsistingDoc in _dallaRexs)
                            {
                                if (newDocID == exsistingDoc.ID)
                                {
                                    eventArgs = new RoyalEventArgs(exsistingDoc);
                                    RaiseDocumentAlreadyOpen(eventArgs);
                                    if (eventArgs.Cancel)
                                    {
                                        throw new Exception("Document allready loaded");
                                    }
                                    else
                                    {
                                        var royalObjectIDList =
                                           from RoyalObjectList in table.AsEnumerable()
                                           where RoyalObjectList.Field<String>("Key") == "RoyalObjectType" 
                                           select new ObjectCreateInfo
                                           {
                                               ObjectID = RoyalObjectList.Field<String>("ObjectID"),
                                               ObjectType = RoyalObjectList.Field<String>("Value")
                                           };
                                        foreach (ObjectCreateInfo obj in royalObjectIDList)
                                        {
                                            obj.OldID = obj.ObjectID;
                                            obj.ObjectID = Guid.NewGuid().ToString();

                                            // Column 0 is ObjectID and column 2 is Value.
                                            // Rewriting both updates each object's own rows and
                                            // every value that refers to it by ID, such as a
                                            // ParentID, so the tree links survive the renumbering.
                                            foreach (DataRow row in table.Rows)
                                            {
                                                if (row[0].ToString() == obj.OldID) row[0] = obj.ObjectID;
                                                if (row[2].ToString() == obj.OldID) row[2] = obj.ObjectID;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        RoyalBase newObject = null;
                        string objectID = String.Empty;
                        string objectType = String.Empty;

                        //Handle ObjectType Objects Frist
                        DataRow[] rows = table.Select("Key = 'RoyalObjectType'");
                        int rowCount = rows.Length;
                        int rowIndex = 0;
                        foreach (DataRow dataRow in rows)
                        {
                            rowIndex++;
                            objectType = dataRow["Value"].ToString();
                            objectID = dataRow["ObjectID"].ToString();

                            // The document row fills the document created above instead of a new
                            // object, so the document keeps the cache entry it already has.
                            if (objectType == "DallaRex") newObject = newDoc;
                            else newObject = CreateNewRoyalObjectByName(objectType);

                            // Single quotes are doubled so an ID containing a quote cannot break
                            // the DataTable filter expression.
                            foreach (DataRow row in table.Select(String.Format("ObjectID ='{0}'", objectID.Replace("'", "''"))))
                            {
                                // Later rows for the same key overwrite earlier ones, so duplicate
                                // keys in the file keep the last value.
                                if (newObject.KeyValueStore.ContainsKey(row["Key"].ToString()))
                                    newObject.KeyValueStore[row["Key"].ToString()] = row["Value"].ToString();
                                else
                                    newObject.KeyValueStore.Add(row["Key"].ToString(), row["Value"].ToString());
                            }

                            // Typed properties are rebuilt from the key/value store, and the
                            // object is then marked unchanged relative to disk.
                            newObject.ReInitializeAllProperties();
                            newObject.UpdateSavedToDiskStatus();

                            RaiseDocumentLoadProgress(new RoyalEventArgs(newObject,rowCount,rowIndex));

                            if (newObject != newDoc)
                            {
                                //Now find our who this object belongs to
                                if (newObject.ParentID != newDoc.ID && newObject.ParentID != Guid.Empty)
                                {
                                    //Check for dupe
                                    RoyalBase existingObject = GetObjectByID(newObject.ID);
                                    // An object ID already in the cache can come from this file or
                                    // from another open document. Handlers decide the outcome.
                                    // Cancel with Command "StopLoad" aborts the whole load. Cancel
                                    // with any other command drops the object from the file and
                                    // keeps the existing one. Leaving Cancel unset gives the
                                    // loaded object a new ID.
                                    if (existingObject!=null)
                                    {
                                        RoyalEventArgs e_DupeCheck = new RoyalEventArgs(existingObject);
                                        RaiseDuplicateObjectDuringLoad(e_DupeCheck);
                                        if (e_DupeCheck.Cancel)
                                        {
                                            if (e_DupeCheck.Command == "StopLoad")
                                                throw new Exception("Duplicate Object ID during Load");
                                            else
                                                continue; //user said keep the old object instead
                                        }
                                        else
                                        {
                                            newObject.ID = Guid.NewGuid();
                                        }
                                    }

                                    // The parent must already be cached to be attached now. Rows
                                    // are not ordered parent-first, so children whose folder has
                                    // not been read yet are put aside for a second pass.
                                    RoyalFolder parentFolder = (RoyalFolder)GetObjectByID(newObject.ParentID);
                                    if (parentFolder != null)
                                    {
                                        parentFolder.Add(newObject, Guid.Empty, true, false);
                                    }
                                    else
                                    {
                                        youngsterList.Add(newObject);
                                    }
                                }
                                else
                                {
                                    newDoc.Add(newObject, Guid.Empty, true, false);
                                }
                            }
                        }
                    }

                    //Process the youngsters
                    int prevChildCount = youngsterList.Count + 1;

                    while (youngsterList.Count!=0 && youngsterList.Count < prevChildCount)
                    {
                        prevChildCount = youngsterList.Count;
                        // The list is iterated as a copy because matching entries are removed from
                        // it during the pass.
                        foreach (RoyalBase youngster in youngsterList.ToArray())
                        {
                            RoyalFolder parentFolder = (RoyalFolder)GetObjectByID(youngster.ParentID);
                            if (parentFolder != null)
                            {
                                parentFolder.Add(youngster, Guid.Empty, true, false);
                                youngsterList.Remove(youngster);
                            }
                        }
                    }
                    if (youngsterList.Count > 0)
                    {
                        // Objects whose parent never turned up, for example a missing folder or a
                        // parent that is not a folder, are kept in the document root so they are
                        // not lost.
                        foreach (RoyalBase leftover in youngsterList)
                        {
                            newDoc.Add(leftover, Guid.Empty, true, false);
                        }
                    }

                    switch (newDoc.DocumentType)
                    {
                        case "Workspace":
                            SelectedDocument = newDoc;
                            SelectedObjects = new List<RoyalBase>();
                            break;
                        case "Application":
                            // Only one application document may be open at a time. Loading a
                            // second one throws, and the load cleanup closes the new copy.
                            if (ApplicationDocument != null) throw new Exception("Application Document was loaded while an application document was allready open. Only one application Document possible at atime close application document first");
                            ApplicationDocument = newDoc;

                            try
                            {
                                // Single throws both when nothing matches and when more than one
                                // cached object matches. In either case the field becomes null,
                                // and the ad hoc folder is then recreated below.
                                AdHocFolder = (RoyalFolder)_royalObjectCache.Single(obj => obj.IsAdHoc == true && obj.ObjectType == "RoyalFolder");
                            }
                            catch
                            {
                                AdHocFolder = null;
                            }

                            if (AdHocFolder == null)
                            {
                                AdHocFolder = CreateNewRoyalFolder();
                                AdHocFolder.Name = "Ad hoc";
                                AdHocFolder.IsAdHoc = true;
                                ApplicationDocument.Add(AdHocFolder, Guid.Empty, false, true);
                            }

                            // Ad hoc entries do not persist between sessions; every load of the
                            // application document empties that folder.
                            foreach (RoyalBase obj in AdHocFolder.GetChildren(false)) AdHocFolder.Remove(obj);

                            try
                            {
                                // The same Single rule applies to each template: it is resolved
                                // only when exactly one matching object is cached across all open
                                // documents, otherwise the field stays null.
                                TemplateRDSConnectrion = (RoyalRDSConnection)_royalObjectCache.Single(obj => obj.ObjectSpecialUsage == "Template" && obj.ObjectType == "RoyalRDSConnection");
                            }
                            catch
                            {
                                TemplateRDSConnectrion = null;
                            }

                            try
                            {
                                TemplateWebConnection = (RoyalWebConnection)_royalObjectCache.Single(obj => obj.ObjectSpecialUsage == "Template" && obj.ObjectType == "RoyalWebConnection");
                            }
                            catch
                            {
                                TemplateWebConnection = null;
                            }

                            try
                            {
                                Options = (RoyalApplicationSetting)_royalObjectCache.Single(obj => obj.ObjectSpecialUsage == "Template" && obj.ObjectType == "RoyalApplicationSetting");
                            }
                            catch
                            {
                                Options = null;
                            }

                            break;
                        default:
                            throw new Exception(String.Format("Unknown Document type '{0}' decected during load",newDoc.DocumentType));
                    }
                }

                // DocumentLoading is raised only after the whole tree has been built, so handlers
                // can inspect it. Cancelling closes the document quietly and returns null, not an
                // exception.
                eventArgs = new RoyalEventArgs(newDoc);
                RaiseDocumentLoading(eventArgs);
                if (eventArgs.Cancel)
                {
                    QuietCloseDocument(newDoc);
                    return null;
                }
                else
                {
                    RaiseDocumentLoaded(eventArgs);
                }

                
            }
            catch (Exception e)
            {
                if (newDoc != null) QuietCloseDocument(newDoc);
                newDoc = null;
                throw e;
            }

            // The trashcan is emptied right after load. A document without one gets a new trashcan
            // at the root, which is added after the saved status is computed.
            if (newDoc.Trashcan != null) newDoc.Trashcan.TakeOutTheTrash();

            //If there was no Trash in this document we should probly create one ourselves
            if (newDoc.Trashcan == null)
            {
                RoyalTrash trash = CreateNewRoyalTrash();
                trash.Name = "Trashcan";
                newDoc.Add(trash, Guid.Empty, false, true);
            }

            // Runs last so the trashcan cleanup and any added trashcan count as the saved state.
            newDoc.UpdateSavedToDiskStatus();

            return newDoc;
        }

        public event RoyalEventHandler DuplicateObjectDuringLoad;
        public void RaiseDuplicateObjectDuringLoad(RoyalEventArgs e)
        {
            if (DuplicateObjectDuringLoad != null) 
                DuplicateObjectDuringLoad((e.RoyalObject), e);
        }

        /// <summary>
        /// Saves by merging with the file on disk. AlwaysThrowAway does nothing. AlwaysOverwrite
        /// writes memory straight to the file. AlwaysAsk lets MergeAtSave handlers cancel. Any
        /// other option merges without asking.
        /// </summary>
        public void SyncSaveDocument(DallaRex dallaRex)
        {
            if (dallaRex.SaveOption == RoyalSaveOption.AlwaysThrowAwayMyChangesAndDoNotLetTheUserChangeThatSettingOnThisDocument)
            {
                return;
            }
            else if (dallaRex.SaveOption == RoyalSaveOption.AlwaysOverwriteFileOnSave)
            {
                SaveDocument(dallaRex, dallaRex.FileName);
                return;
            }
            else if (dallaRex.SaveOption == RoyalSaveOption.AlwaysAskForSaveOptionDecision)
            {
                RoyalEventArgs eventArgs = new RoyalEventArgs(dallaRex);
                RaiseMergeAtSave(eventArgs);
                if (eventArgs.Cancel)
                    return;
            }

            // The temporary document receives only the document row. It is never added to the open
            // list or the cache, so GetObjectByID checks below see only the in-memory objects.
            DallaRex tempDocument = CreateNewDallaRex();
            Guid trashFolderID = Guid.Empty;

            tempDocument.FileName = dallaRex.FileName;
            try
            {
                DataSet ds = new DataSet();
                using (XmlReader reader = XmlReader.Create(tempDocument.FileName, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    ds.ReadXml(reader);
                }
                if (ds.Tables.Count == 1)
                {
                    DataTable table = ds.Tables[0];
                    if (table.Columns.Count == 3)
                    {
                        var dallaRexList =
                                   from RoyalObjectList in table.AsEnumerable()
                                   where RoyalObjectList.Field<String>("Key") == "RoyalObjectType" && RoyalObjectList.Field<String>("Value") == "DallaRex"
                                   select new ObjectCreateInfo
                                   {
                                       ObjectID = RoyalObjectList.Field<String>("ObjectID"),
                                       ObjectType = RoyalObjectList.Field<String>("Value")
                                   };

                        Guid sourceDocId = Guid.Empty;
                        // The file must belong to this document. A single document row with a
                        // different ID aborts the merge before anything is changed.
                        foreach (ObjectCreateInfo sourceDocument in dallaRexList)
                        {
                            sourceDocId = Guid.Parse(sourceDocument.ObjectID);
                            if (dallaRex.ID != sourceDocId) throw new Exception("Document ID different merge aborted");
                        }

                        RoyalBase loadedObject = null;

                        var royalObjectList =
                                   from RoyalObjectList in table.AsEnumerable()
                                   where RoyalObjectList.Field<String>("Key") == "RoyalObjectType"
                                   select new ObjectCreateInfo
                                   {
                                       ObjectID = RoyalObjectList.Field<String>("ObjectID"),
                                       ObjectType = RoyalObjectList.Field<String>("Value")
                                   };

                        foreach (ObjectCreateInfo loadInfo in royalObjectList)
                        {
                            if (loadInfo.ObjectType == "DallaRex")
                                loadedObject = tempDocument;
                            else
                                loadedObject = CreateNewRoyalObjectByName(loadInfo.ObjectType);

                            var objectRows = from values in table.AsEnumerable()
                                             where values.Field<String>("ObjectID") == loadInfo.ObjectID
                                             select new { key = values.Field<String>("Key"), Value = values.Field<String>("Value") };
                            foreach (var keyValue in objectRows)
                            {
                                if (loadedObject.KeyValueStore.ContainsKey(keyValue.key))
                                    loadedObject.KeyValueStore[keyValue.key] = keyValue.Value;
                                else
                                    loadedObject.KeyValueStore.Add(keyValue.key, keyValue.Value);
                            }

                            loadedObject.ReInitializeAllProperties();
                            loadedObject.UpdateSavedToDiskStatus();

                            // The first trash object read from the file fixes the trash ID. Only
                            // objects read after that row can be recognised as trashed and
                            // skipped.
                            if (trashFolderID == Guid.Empty && loadedObject is RoyalTrash) trashFolderID = loadedObject.ID;

                            // Objects present on disk but not in memory are added, because another
                            // writer created them. For objects present in both, the copy with the
                            // later Modified stamp wins. A newer disk copy is copied into the
                            // existing object, so references to that object stay valid.
                            RoyalBase existingObject = GetObjectByID(loadedObject.ID);
                            if (existingObject == null) //Object Not found we will add it
                            {
                                if (loadedObject.ParentID != trashFolderID) //if it was trashed we can skip adding it since we do a manual trashcheck at the end
                                {
                                    if (loadedObject.ParentID != dallaRex.ID && loadedObject.ParentID != Guid.Empty)
                                    {
                                        //Object has parent so try to find this parent and add the object there
                                        RoyalFolder parentFolder = (RoyalFolder)GetObjectByID(loadedObject.ParentID);
                                        if (parentFolder != null)
                                        {
                                            // Merged objects are added with the final flag set,
                                            // unlike during load.
                                            parentFolder.Add(loadedObject, Guid.Empty, true, true);
                                        }
                                        else //Unable to find the parent so we will throw it in the root of the userdocument silly goose
                                        {
                                            dallaRex.Add(loadedObject, Guid.Empty, true, true);
                                        }
                                    }
                                    else
                                    {
                                        dallaRex.Add(loadedObject, Guid.Empty, true, true);
                                    }
                                }
                            }
                            else if (loadedObject.Modified > existingObject.Modified)
                            {
                                //update baseProperties only
                                loadedObject.CopyAllPropertiesToObjectForMerge(ref existingObject);
                            }
                        }
                    }
                }

                //If there are any ophans left(folders where we could not find the correct parent) in the dallarex we do some magic to reparent them
                dallaRex.PlaceOphansInFosterFolders();
                dallaRex.Resort(true);

                if (dallaRex.Trashcan != null) dallaRex.Trashcan.TakeOutTheTrash();

                SaveDocument(dallaRex);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public event RoyalEventHandler MergeAtSave;
        public void RaiseMergeAtSave(RoyalEventArgs e)
        {
            if (MergeAtSave != null) MergeAtSave((e.RoyalObject), e);
        }

        public void SaveDocument(DallaRex dallaRex)
        {
            SaveDocument(dallaRex, dallaRex.FileName);
        }

        /// <summary>
        /// Writes the whole document as a flat three-column table. LoadDocument and
        /// SyncSaveDocument accept only a single table with exactly these three columns, so adding
        /// a column or table makes saved files unreadable to them.
        /// </summary>
        public void SaveDocument(DallaRex dallaRex, string fileName)
        {
            if (fileName == null || fileName == String.Empty) throw new Exception("Error: No filename to save to was specified");
            DataSet ds = new DataSet();

            DataTable dataTable = new DataTable("KeyValuePairs");
            ds.Tables.Add(dataTable);
            // ObjectID is typed as Guid, while the readers take it back as a string through
            // Field<String>.
            dataTable.Columns.Add("ObjectID", typeof(Guid));
            dataTable.Columns.Add("Key", typeof(string));
            dataTable.Columns.Add("Value", typeof(string));

            dallaRex.Save(dataTable);

            ds.WriteXml(fileName);
            ds = null;
            // The saved status is updated only after WriteXml returns. If writing throws, the
            // document stays marked as modified and DocumentSaved is not raised.
            dallaRex.UpdateSavedToDiskStatus();

            RaiseDocumentSaved(new RoyalEventArgs(dallaRex));
        }

        public List<DallaRex> GetUnsavedDocuments()
        {
            List<DallaRex> result = new List<DallaRex>();
            foreach (DallaRex document in _dallaRexs)
            {
                if (document.IsModified()) result.Add(document);
            }

            return result;
        }

        public bool AreAllDocumentSaved()
        {
            foreach (DallaRex document in _dallaRexs)
            {
                if (document.IsModified())
                    return false;
            }
            return true;
        }

        public int GetRoyalObjectCount()
        {
            int returnValue = 0;
            return returnValue;
        }

        public int GetRoyalObjectAttributeCount()
        {
            int returnValue = 0;

            return returnValue;
        }

        public int GetNumberOfOpenDocuments()
        {
            return _dallaRexs.Count;
        }

        public int GetNumberOfUnsavedDocuments()
        {
            int returnValue = 0;
            foreach (DallaRex document in _dallaRexs)
            {
            }

            return returnValue;
        }
        #endregion

        #region Tree Operations
        public event RoyalEventHandler ObjectAdded;
        public void RaiseObjectAdded(RoyalEventArgs e)
        {
            if (ObjectAdded != null) ObjectAdded((e.RoyalObject), e);
        }

        public event RoyalEventHandler LicenseCheck;
        /// <summary>
        /// Handlers receive the same args instance, and the caller reads Cancel from it afterwards
        /// to veto the operation.
        /// </summary>
        public void RaiseLicenseCheck(ref RoyalEventArgs e)
        {
            if (LicenseCheck != null)
            {
                LicenseCheck(e.RoyalObject, e);
            }
        }

        public event RoyalEventHandler ObjectDeleted;
        public void RaiseObjectDeleted(RoyalEventArgs e)
        {
            if (ObjectDeleted != null) ObjectDeleted((e.RoyalObject), e);
        }

        public event RoyalEventHandler ObjectMoved;
        protected void RaiseObjectMoved(RoyalEventArgs e)
        {
            if (ObjectMoved != null) ObjectMoved((e.RoyalObject), e);
        }

        /// <summary>
        /// Positions are moved past a neighbour by a step of 3 and then renumbered by Resort. An
        /// object whose PositionNr is 1 is treated as already first. A moved object must have a
        /// parent folder.
        /// </summary>
        public void MoveUp(RoyalBase royalObjectToMove)
        {
            if (royalObjectToMove.PositionNr == 1) return;

            royalObjectToMove.PositionNr = royalObjectToMove.PositionNr - 3;
            royalObjectToMove.GetParent().Resort(true);
        }

        public void MoveDown(RoyalBase royalObjectToMove)
        {
            royalObjectToMove.PositionNr = royalObjectToMove.PositionNr + 3;
            royalObjectToMove.GetParent().Resort(true);
        }

        public void MoveTo(RoyalBase royalObjectToMove, RoyalFolder royalFolderToMoveTo, Guid objectIDToInsertAfter)
        {
            MoveTo(royalObjectToMove, royalFolderToMoveTo, objectIDToInsertAfter, Guid.Empty);
        }

        /// <summary>
        /// A null target folder makes this a silent no-op. Otherwise the object is detached from
        /// its current parent and inserted into the target after objectIDToInsertAfter or before
        /// objectIDToInsertBefore. Guid.Empty means no anchor.
        /// </summary>
        public void MoveTo(RoyalBase royalObjectToMove, RoyalFolder royalFolderToMoveTo, Guid objectIDToInsertAfter, Guid objectIDToInsertBefore)
        {
            if (royalFolderToMoveTo == null) return;
            RoyalFolder parentOfObject = royalObjectToMove.GetParent();

                parentOfObject.RemoveForMove(royalObjectToMove);
                royalFolderToMoveTo.AddInternalForMove(royalObjectToMove, objectIDToInsertAfter, objectIDToInsertBefore);

                RaiseObjectMoved(new RoyalEventArgs(royalObjectToMove));
        }

        public void Sort(RoyalFolder royalFolderToSort)
        {
        }

        /// <summary>
        /// After a delete the selection is replaced by the deleted object's parent, so the UI never
        /// keeps a removed object selected.
        /// </summary>
        public void DeleteRoyalObject(RoyalBase royalObject)
        {
            RoyalFolder parent = royalObject.GetParent();
            parent.Remove(royalObject);
            SelectedObjects.Clear();
            SelectedObjects.Add(parent);
        }

        public void DeleteRoyalObject(Guid objectID)
        {
            DeleteRoyalObject(GetObjectByID(objectID));
        }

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
            RaiseObjectChanged(new RoyalEventArgs(royalObject));
        }

        public void EditCancel()
        {
            UndoRedoManagerCancel();
        }

        public int GetConnectionCount()
        {
            int connectionCount = 0;
            foreach (DallaRex doc in _dallaRexs)
            {
                connectionCount += doc.GetConnectionCount();
            }
            return connectionCount;
        }

        public void GetConnectionAndConnectedCount(ref int connectionCount, ref int connectedConnectionCount)
        {
            foreach (DallaRex doc in _dallaRexs)
            {
                doc.GetConnectionAndConnectedCount(ref connectionCount, ref connectedConnectionCount);
            }
        }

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

        public enum SortDirection
        {
            Ascending = 1,
            Descending = 2
        }

        /// <summary>
        /// Up to three sort keys with their own directions. The defaults sort by object type, then
        /// by name, both ascending.
        /// </summary>
        public class SortArgument
        {
            public SortArgument()
            {
                SortCreiteria1 = SortCreiteria.ObjectType;
                SortDirection1 = SortDirection.Ascending;
                SortCreiteria2 = SortCreiteria.Name;
                SortDirection2 = SortDirection.Ascending;
                SortCreiteria3 = SortCreiteria.None;
                SortDirection3 = SortDirection.Ascending;
                ApplyToSubfolders = false;
            }

            public SortArgument(SortCreiteria sortCreiteria1, SortDirection sortDirection1, SortCreiteria sortCreiteria2, SortDirection sortDirection2, SortCreiteria sortCreiteria3, SortDirection sortDirection3, bool applyToSubFolders)
            {
                SortCreiteria1 = sortCreiteria1;
                SortDirection1 = sortDirection1;
                SortCreiteria2 = sortCreiteria2;
                SortDirection2 = sortDirection2;
                SortCreiteria3 = sortCreiteria3;
                SortDirection3 = sortDirection3;
                ApplyToSubfolders = applyToSubFolders;
            }

            public SortArgument(string s)
            {
                FromString(s);
            }

            public SortCreiteria SortCreiteria1 { get; set; }
            public SortDirection SortDirection1 { get; set; }
            public SortCreiteria SortCreiteria2 { get; set; }
            public SortDirection SortDirection2 { get; set; }
            public SortCreiteria SortCreiteria3 { get; set; }
            public SortDirection SortDirection3 { get; set; }
            public bool ApplyToSubfolders { get; set; }

            /// <summary>
            /// Serialised as seven ';'-separated fields using the enum numbers. The defaults give
            /// "2;1;1;1;0;1;False".
            /// </summary>
            public override string ToString()
            {
                return String.Format("{0};{1};{2};{3};{4};{5};{6}", (int)SortCreiteria1, (int)SortDirection1, (int)SortCreiteria2, (int)SortDirection2, (int)SortCreiteria3, (int)SortDirection3, ApplyToSubfolders);
            }

            /// <summary>
            /// Each field parses on its own. A missing or invalid field falls back to None,
            /// Ascending or false, so a short or damaged string still gives a usable argument.
            /// Numbers that are not defined enum values are cast through unchanged.
            /// </summary>
            public void FromString(string s)
            {
                string[] p = s.Split(';');

                try
                {
                    SortCreiteria1 = (SortCreiteria)Int32.Parse(p[0]);
                }
                catch
                {
                    SortCreiteria1 = SortCreiteria.None;
                }
                try
                {
                    SortDirection1 = (SortDirection)Int32.Parse(p[1]);
                }
                catch
                {
                    SortDirection1 = SortDirection.Ascending;
                }
                try
                {
                    SortCreiteria2 = (SortCreiteria)Int32.Parse(p[2]);
                }
                catch
                {
                    SortCreiteria2 = SortCreiteria.None;
                }
                try
                {
                    SortDirection2 = (SortDirection)Int32.Parse(p[3]);
                }
                catch
                {
                    SortDirection2 = SortDirection.Ascending;
                }
                try
                {
                    SortCreiteria3 = (SortCreiteria)Int32.Parse(p[4]);
                }
                catch
                {
                    SortCreiteria3 = SortCreiteria.None;
                }
                try
                {
                    SortDirection3 = (SortDirection)Int32.Parse(p[5]);
                }
                catch
                {
                    SortDirection3 = SortDirection.Ascending;
                }
                try
                {
                    ApplyToSubfolders = Boolean.Parse(p[6]);
                }
                catch
                {
                    ApplyToSubfolders = false;
                }
            }

            

            public int CompareRoyalObjects(RoyalBase object1, RoyalBase object2)
            {
                // With no first key the order is left alone; the second and third keys are
                // ignored.
                if (SortCreiteria1 == SortCreiteria.None) return 0;

                int result;
                result = CompareRoyalProperty(object1, object2, SortCreiteria1, SortDirection1);
                if (result != 0) return result;

                result = CompareRoyalProperty(object1, object2, SortCreiteria2, SortDirection2);
                if (result != 0) return result;

                result = CompareRoyalProperty(object1, object2, SortCreiteria3, SortDirection3);
                return result;
            }

            /// <summary>
            /// Reduces the tick difference to its sign, because a long difference cast straight to
            /// int could overflow and flip the order.
            /// </summary>
            private int CompareDateTimes(DateTime dateTime1, DateTime dateTime2)
            {
                long result = dateTime1.Ticks - dateTime2.Ticks;

                if (result < 0) return -1;
                if (result > 0) return 1;
                return 0;
            }
            
            /// <summary>
            /// f flips the sign for descending order. Name and custom fields use culture-sensitive
            /// String.Compare. A null string sorts before any non-null one.
            /// </summary>
            private int CompareRoyalProperty(RoyalBase object1, RoyalBase object2, SortCreiteria sortCreiteria, SortDirection sortDirection)
            {
                int f;
                switch (sortDirection)
                {
                    case SortDirection.Ascending:
                        f = 1;
                        break;
                    case SortDirection.Descending:
                        f = -1;
                        break;
                    default:
                        throw new Exception("Unknown Sort Direction");
                }

                switch (sortCreiteria)
                {
                    case SortCreiteria.None: return 0;

                    case SortCreiteria.ObjectType:
                        // Plain subtraction of the type sort orders, so the result is their
                        // difference and not just -1, 0 or 1.
                        return ((object1.RoyalObjectTypeSortOrder - object2.RoyalObjectTypeSortOrder) * f);

                    case SortCreiteria.Name:
                        return (String.Compare(object1.Name, object2.Name) * f);

                    case SortCreiteria.ModifiedDate:
                        return (CompareDateTimes(object1.Modified, object2.Modified) * f);

                    case SortCreiteria.CreationDate:
                        return (CompareDateTimes(object1.Created, object2.Created) * f);

                    case SortCreiteria.CustomField1:
                        return (String.Compare(object1.CustomField1, object2.CustomField1) * f);

                    case SortCreiteria.CustomField2:
                        return (String.Compare(object1.CustomField2, object2.CustomField2) * f);

                    case SortCreiteria.CustomField3:
                        return (String.Compare(object1.CustomField3, object2.CustomField3) * f);

                    case SortCreiteria.CustomField4:
                        return (String.Compare(object1.CustomField4, object2.CustomField4) * f);

                    case SortCreiteria.CustomField5:
                        return (String.Compare(object1.CustomField5, object2.CustomField5) * f);

                    case SortCreiteria.CustomField6:
                        return (String.Compare(object1.CustomField6, object2.CustomField6) * f);

                    case SortCreiteria.CustomField7:
                        return (String.Compare(object1.CustomField7, object2.CustomField7) * f);

                    case SortCreiteria.CustomField8:
                        return (String.Compare(object1.CustomField8, object2.CustomField8) * f);

                    case SortCreiteria.CustomField9:
                        return (String.Compare(object1.CustomField9, object2.CustomField9) * f);

                    case SortCreiteria.CustomField10:
                        return (String.Compare(object1.CustomField10, object2.CustomField10) * f);
                        
                    default: throw new Exception("Unknown Sort Creiteria");
                }
            }
        }
        
        public void Sort(RoyalFolder folder, SortArgument sortArgument)
        {
            folder.Sort(sortArgument);
        }
        #endregion

        #region Connection Manager Functions

        public event RoyalEventHandler ObjectConnecting;
        public void RaiseObjectConnecting(RoyalEventArgs e)
        {
            if (ObjectConnecting != null) ObjectConnecting((e.RoyalObject), e);
        }

        public event RoyalEventHandler ObjectConnected;
        public void RaiseObjectConnected(RoyalEventArgs e)
        {
            if (ObjectConnected != null) ObjectConnected((e.RoyalObject), e);
        }

        public event RoyalEventHandler ObjectDisconnecting;
        public void RaiseObjectDisconnecting(RoyalEventArgs e)
        {
            if (ObjectDisconnecting != null) ObjectDisconnecting((e.RoyalObject), e);
        }

        public event RoyalEventHandler ObjectDisconnected;
        public void RaiseObjectDisconnected(RoyalEventArgs e)
        {
            if (ObjectDisconnected != null) ObjectDisconnected((e.RoyalObject), e);
        }

        #endregion

        #region Document Process Manager + Plugin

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

        #endregion

        #region Application/Document Loading Events

        public event RoyalEventHandler DocumentAlreadyOpen;
        protected void RaiseDocumentAlreadyOpen(RoyalEventArgs e)
        {
            if (DocumentAlreadyOpen != null) DocumentAlreadyOpen((e.RoyalObject), e);
        }

        public event RoyalEventHandler DocumentLoadProgress;
        protected void RaiseDocumentLoadProgress(RoyalEventArgs e)
        {
            if (DocumentLoadProgress != null) DocumentLoadProgress((e.RoyalObject), e);
        }

        public event RoyalEventHandler DocumentLoading;
        protected void RaiseDocumentLoading(RoyalEventArgs e)
        {
            if (DocumentLoading != null) DocumentLoading((e.RoyalObject), e);
        }

        public event RoyalEventHandler DocumentLoaded;
        protected void RaiseDocumentLoaded(RoyalEventArgs e)
        {
            if (DocumentLoaded != null) DocumentLoaded((e.RoyalObject), e);
        }

        public event RoyalEventHandler DocumentSaved;
        protected void RaiseDocumentSaved(RoyalEventArgs e)
        {
            if (DocumentSaved != null) DocumentSaved((e.RoyalObject), e);
        }

        public event RoyalEventHandler DocumentClosing;
        protected void RaiseDocumentClosing(RoyalEventArgs e)
        {
            if (DocumentClosing != null) DocumentClosing((e.RoyalObject), e);
        }

        public event RoyalEventHandler DocumentClosed;
        protected void RaiseDocumentClosed(RoyalEventArgs e)
        {
            if (DocumentClosed != null) DocumentClosed((e.RoyalObject), e);
        }

        #endregion

        #region Object add/delete, add is inline because it is used by RoyalObject

        public event RoyalEventHandler ObjectChanged;
        protected void RaiseObjectChanged(RoyalEventArgs e)
        {
            if (ObjectChanged != null) ObjectChanged((e.RoyalObject), e);
        }

        public event RoyalEventHandler PropertyChanged;
        protected void RaisePropertyChanged(RoyalEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged((e.RoyalObject), e);
        }

        #endregion

        #endregion

        #region Encryption Manager
        public event RoyalEventHandler EncryptionRequested;
        internal void RaiseEncryptionRequested(RoyalEventArgs e)
        {
            if (EncryptionRequested != null) EncryptionRequested((e.RoyalObject), e);
        }

        public event RoyalEventHandler DecryptionRequested;
        internal void RaiseDecryptionRequested(RoyalEventArgs e)
        {
            if (DecryptionRequested != null) DecryptionRequested((e.RoyalObject), e);
        }
        #endregion

        #region Undo/Redo Manager

        public enum UndoRedoEventType
        {
            Edit = 0,
            Add = 1,
            Delete = 2,
            Move = 3,
        }

        /// <summary>
        /// One recorded user action. The old parent and previous sibling locate the object for move
        /// undo. KVPairsOld and KVPairsNew hold the key values before and after an edit.
        /// </summary>
        public class UndoRedoEvent
        {
            public RoyalBase RoyalObject;
            public Guid OldParentID;
            public Guid OldPrevID;
            public UndoRedoEventType Type;
            public string CommandName;
            public Dictionary<string, string> KVPairsOld;
            public Dictionary<string, string> KVPairsNew;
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

        public void UndoRedoManagerStart(string commandName, UndoRedoEventType type, Guid objectID)
        {
            UndoRedoManagerStart(commandName, type, GetObjectByID(objectID));
        }
        /// <summary>
        /// Only one recording can be open at a time; it must be committed or cancelled before the
        /// next Start. The object's position is captured at Start, before the change.
        /// </summary>
        public void UndoRedoManagerStart(string commandName, UndoRedoEventType type, RoyalBase royalObject)
        {
            if (CurrentUndoRedoEvent != null)
                throw new Exception(String.Format("There is allready an Undo Event Active: {0}", CurrentUndoRedoEvent.CommandName));

            CurrentUndoRedoEvent = new UndoRedoEvent();
            CurrentUndoRedoEvent.CommandName = commandName;
            CurrentUndoRedoEvent.Type = type;
            CurrentUndoRedoEvent.RoyalObject = royalObject;
            CurrentUndoRedoEvent.OldParentID = royalObject.ParentID;
            CurrentUndoRedoEvent.OldPrevID = royalObject.GetPrevObjectID();
        }

        public void UndoRedoManagerAddKVPair(string key, string valueNew, string valueOld)
        {
            if (CurrentUndoRedoEvent == null)
                throw new Exception("No undo command is active");

            // Only the first old value of a key is kept, so several changes to one key in one
            // command undo back to the original value. A new value is added with Add, so the same
            // key twice in one command throws.
            if ((valueOld != null) && !CurrentUndoRedoEvent.KVPairsOld.ContainsKey(key)) CurrentUndoRedoEvent.KVPairsOld.Add(key, valueOld);
            if (valueNew != null) CurrentUndoRedoEvent.KVPairsNew.Add(key, valueNew);
        }

        /// <summary>
        /// Committing a new action clears the redo stack, because the redo history no longer
        /// applies after a fresh change.
        /// </summary>
        public void UndoRedoManagerCommit()
        {
            if (CurrentUndoRedoEvent == null)
                throw new Exception("No undo command is active");

            UndoStack.Add(CurrentUndoRedoEvent);
            RedoStack.Clear();
            CurrentUndoRedoEvent = null;
        }

        public void UndoRedoManagerCancel()
        {
            CurrentUndoRedoEvent = null;
        }

        /// <summary>
        /// Undo and redo are refused while a recording is open. Replaying through DeleteRoyalObject
        /// or MoveTo does not record new undo events here.
        /// </summary>
        public void UndoRedoManagerUndo()
        {
            if (CurrentUndoRedoEvent != null)
                throw new Exception("Redo called while a undo operation is recored");

            if (UndoRedoManagerCanUndo())
            {
                UndoRedoEvent undo = UndoStack.ElementAt(UndoStack.Count - 1);
                UndoStack.Remove(undo);

                switch (undo.Type)
                {
                    case UndoRedoEventType.Edit:
                        RoyalBase royalObject = GetObjectByID(undo.RoyalObject.ID);
                        // Only keys still present in the object's store are restored; keys added
                        // by the edit are not removed.
                        foreach (KeyValuePair<string, string> kv in undo.KVPairsOld)
                        {
                            if (royalObject.KeyValueStore.ContainsKey(kv.Key)) royalObject.KeyValueStore[kv.Key] = kv.Value;
                        }

                        royalObject.ReInitializeAllProperties();
                        break;
                    case UndoRedoEventType.Add:
                        DeleteRoyalObject(undo.RoyalObject.ID);
                        break;
                    case UndoRedoEventType.Delete:
                        // Re-adding a deleted object relies on its stored ParentID still naming a
                        // cached folder.
                        RoyalFolder parentFolder = (RoyalFolder)GetObjectByID(undo.RoyalObject.ParentID);
                        parentFolder.Add(undo.RoyalObject, undo.RoyalObject.GetPrevObjectID(), false, true);
                        break;
                    case UndoRedoEventType.Move:
                        MoveTo(undo.RoyalObject, (RoyalFolder)GetObjectByID(undo.OldParentID), undo.OldPrevID);
                        break;
                    default:
                        throw new Exception("Unknown Undo action encountered");
                }

                RedoStack.Add(undo);
            }
            else
                throw new Exception("No undoable action found in the undo/redo stack");

            CurrentUndoRedoEvent = null;
        }

        public void UndoRedoManagerRedo()
        {
            if (CurrentUndoRedoEvent != null)
                throw new Exception("Undo called while a undo operation is recored");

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
                        parentFolder.Add(redo.RoyalObject, redo.RoyalObject.GetPrevObjectID(), false, true);
                        break;
                    case UndoRedoEventType.Delete:
                        DeleteRoyalObject(redo.RoyalObject.ID);
                        break;
                    case UndoRedoEventType.Move:
                        MoveTo(redo.RoyalObject, (RoyalFolder)GetObjectByID(redo.OldParentID), redo.OldPrevID);
                        break;
                    default:
                        throw new Exception("Unknown Redo action encountered");
                }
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

        public void UndoRedoManagerFlushHistory()
        {
            UndoRedoManagerCancel();
            UndoStack.Clear();
            RedoStack.Clear();
        }
        #endregion

        #region Bulk Functions
        /// <summary>
        /// Requested properties that the template has not stored yet are first written from their
        /// current typed value. This way default values are copied too, instead of being skipped by
        /// the key loop.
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
            return BulkApply(objectsToApplyTo, templateObject.KeyValueStore,propertiesToApply);
        }

        /// <summary>
        /// Copies key/value pairs to every object in parallel. Without a key list, every key except
        /// the identity keys ID, Created, CreatedBy and RoyalObjectType is applied. With a list,
        /// only listed keys are applied. Returns the number of objects and the total number of
        /// properties written.
        /// </summary>
        public Tuple<int, int> BulkApply(List<RoyalBase> objectsToApplyTo, Dictionary<string, string> keyValuePairs, List<string> keysToApply = null)
        {
            int objCount = 0;
            int propCount = 0;

            Object countLock = new object();

            // Each object is handled by one worker, so only the shared counters need the lock. The
            // objects in the list must be distinct, because one object handled twice would be
            // written from two threads.
            Parallel.ForEach(objectsToApplyTo, obj =>
                {
                    int tempPropCount = 0;

                    foreach (string key in keyValuePairs.Keys)
                    {
                        if (keysToApply == null)
                        {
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
                            if (keysToApply.Contains(key))
                            {
                                if (obj.KeyValueStore.Keys.Contains(key))
                                    obj.KeyValueStore[key] = keyValuePairs[key];
                                else
                                    obj.KeyValueStore.Add(key, keyValuePairs[key]);

                                tempPropCount++;
                            }
                        }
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
        /// Collects objects of type T from every open document except the application document.
        /// </summary>
        public List<T> GetDocumentObjectList<T>() where T : RoyalBase
        {
            List<T> aggragate = new List<T>();
            List<T> partList;

            foreach (DallaRex document in _dallaRexs)
            {
                if (document != ApplicationDocument)
                {
                    partList = GetDocumentObjectList<T>(document);
                    if (partList != null) aggragate.AddRange(partList);
                }
            }

            return aggragate;
        }

        /// <summary>
        /// Scans the whole cache, not the tree, and leaves out template objects, so
        /// default-settings entries never show up as real credentials or tasks.
        /// </summary>
        public List<T> GetDocumentObjectList<T>(DallaRex doc) where T : RoyalBase
        {
            List<T> returnList = new List<T>();
            foreach (RoyalBase royalObject in _royalObjectCache)
            {
                if (royalObject is T && royalObject.ObjectSpecialUsage != "Template" && royalObject.GetDocument() == doc)
                {
                    returnList.Add((T)royalObject);
                }
            }

            return returnList;
        }

        /// <summary>
        /// The array is sized by all children, but only matching objects fill it, from the start.
        /// Entries after the last match stay null, so callers must stop at the first null.
        /// </summary>
        public ListRenderObject[] RenderList(RoyalFolder root, bool recursive, Func<RoyalBase, bool> ListSearchCondition)
        {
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

        #region IsConnected
        /// <summary>
        /// True as soon as any open document reports a connection.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                foreach (DallaRex doc in _dallaRexs)
                {
                    if (doc.IsConnected) return true;
                }
                return false;
            }
        }
        #endregion
    }

}
