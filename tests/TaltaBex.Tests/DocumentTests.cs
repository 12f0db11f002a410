/*
 * Exercises the document operations of RoyalStore as a caller would. Each test makes its own store
 * with TestStore.Create, creates or loads a DallaRex workspace, and adds objects into its default
 * folders with TestStore.Add. It then checks the resulting tree, the events raised and the files
 * written. Most reloads go through a fresh store, so what is compared is what the file holds. The
 * private helpers turn objects into name lists, parent/name:type lines and sorted key=value
 * settings. SharedFile gives two stores the same file for the merge and overwrite tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TaltaBex;
using Xunit;

namespace TaltaBex.Tests
{
    /// <summary>
    /// The document jobs of the store: create, save and load, merge on save, close, move and sort,
    /// delete and trash, and the licence check, each as a caller uses them.
    /// </summary>
    public class DocumentTests
    {
        /// <summary>
        /// Every type name of both former factories.
        /// </summary>
        private static readonly string[] TypeNames =
        {
            "RoyalBase", "RoyalObject", "RoyalLink", "RoyalConnection", "RoyalSQLConnection", "RoyalRDSConnection",
            "RoyalSSHConnection", "RoyalAppConnection", "RoyalPerformanceConnection", "RoyalVNCConnection", "RoyalWebConnection",
            "RoyalWindowsEventsConnection", "RoyalTerminalServicesConnection", "RoyalWindowsServicesConnection",
            "RoyalHyperVConnection", "RoyalWindowsProcessesConnection", "RoyalTask", "RoyalCommandTask", "RoyalSequenceTask",
            "RoyalKeySequenceTask", "RoyalCredential", "RoyalManagementEndpoint", "RoyalFolder", "RoyalTrash",
            "RoyalSmartFolder", "RoyalApplicationSetting", "DallaRex"
        };

        /// <summary>
        /// Creating a document must select it and fire ObjectAdded for the trashcan and the three
        /// default folders in that order. Each of the 27 names must then create an object whose
        /// class and ObjectType equal the name. Each object but the document must be addable to
        /// Connections, leaving 25 listed children.
        /// </summary>
        [Fact]
        public void NewWorkspaceHoldsTrashcanAndFoldersAndTakesAnObjectOfEveryType()
        {
            var store = TestStore.Create();
            var added = new List<string>();
            // Recording names in event order lets the later assertion check both which objects
            // were added and their sequence.
            store.ObjectAdded += (sender, e) => added.Add(e.RoyalObject.Name);

            DallaRex document = store.CreateNewDocument();

            Assert.Same(document, store.SelectedDocument);
            // IncludeTrashcan is needed for the trashcan itself to appear among the document's
            // children.
            Assert.Equal(new[] { "Trashcan", "Connections", "Credentials", "Tasks" }, Names(document.GetChildren(false, ObjectScopes.IncludeTrashcan)));
            Assert.IsType<RoyalTrash>(document.Trashcan);
            Assert.Equal(new[] { "Trashcan", "Connections", "Credentials", "Tasks" }, added);
            RoyalFolder connections = TestStore.Folder(document, "Connections");
            foreach (string typeName in TypeNames)
            {
                RoyalBase royalObject = store.CreateNewRoyalObjectByName(typeName);
                Assert.Equal(typeName, royalObject.GetType().Name);
                Assert.Equal(typeName, royalObject.ObjectType);
                // A document is skipped here because it is not placed under a folder.
                if (royalObject is DallaRex)
                    continue;
                connections.Add(royalObject, Guid.Empty);
                Assert.Same(connections, royalObject.GetParent());
                // Add must both set the parent and register the object with the store so that
                // GetObjectByID finds it.
                Assert.Same(royalObject, store.GetObjectByID(royalObject.ID));
            }
            // All but the document, and the application setting that GetChildren never lists.
            Assert.Equal(TypeNames.Length - 2, connections.GetChildren(false, ObjectScopes.IncludeTrashcan).Count);
        }

        /// <summary>
        /// Places one object of every non-document type under a Servers folder and sets every
        /// registered password property, the document's own included, to "pw of" plus the owner's
        /// name. After a load, each copy can then be checked against its source.
        /// </summary>
        [Fact]
        public void SavedDocumentLoadsWithTheSameTreeSettingsAndPasswords()
        {
            var store = TestStore.Create();
            DallaRex document = store.CreateNewDocument();
            document.Name = "Saved";
            document.DeletedObjectRetention = 7;
            document.SaveOption = RoyalSaveOption.AlwaysMergeFileOnSave;
            RoyalFolder connections = TestStore.Folder(document, "Connections");
            var servers = TestStore.Add<RoyalFolder>(store, connections, "RoyalFolder", "Servers");
            var objects = new List<RoyalBase>();
            // The document is left out here and appended to the list later, because it is compared
            // but never added to a folder.
            foreach (string typeName in TypeNames.Where(t => t != "DallaRex"))
                objects.Add(TestStore.Add<RoyalBase>(store, servers, typeName, "A " + typeName));
            var desktop = objects.OfType<RoyalRDSConnection>().Single();
            desktop.URI = "desk.example.org";
            desktop.RDPPort = 3390;
            desktop.UseMultiMon = true;
            desktop.CredentialMode = 2;
            var credential = objects.OfType<RoyalCredential>().Single();
            credential.AutoFillMapping = new[] { "user", "pass" };
            // The link points at the desktop's ID, so the comparison also shows that IDs survive
            // the round trip.
            objects.OfType<RoyalLink>().Single().LinkedObject = desktop.ID;
            objects.Add(document);
            foreach (RoyalBase royalObject in objects)
                foreach (RoyalPasswordProperty password in royalObject.RegisteredPasswordProperties.Values)
                    password.Value = "pw of " + royalObject.Name;
            string path = Path.Combine(TestStore.TempFolder(), "saved.rtsz");

            store.SaveDocument(document, path);
            // Loading through a new store keeps the saving store's objects out of the lookups
            // below.
            DallaRex loaded = TestStore.Create().LoadDocument(path);

            // The file must not hold any password in plain text, yet must hold the credential's
            // password as TestStore.Encrypt produces it. That shows the encryption handler ran on
            // save.
            string fileText = File.ReadAllText(path);
            Assert.DoesNotContain("pw of", fileText);
            Assert.Contains(TestStore.Encrypt("pw of " + credential.Name), fileText);
            Assert.Equal(path, loaded.FileName);
            Assert.Equal(Tree(document), Tree(loaded));
            RoyalStore loadedStore = loaded.GetStore();
            foreach (RoyalBase royalObject in objects)
            {
                RoyalBase copy = loadedStore.GetObjectByID(royalObject.ID, ObjectScopes.IncludeTrashcan);
                Assert.Equal(royalObject.GetType(), copy.GetType());
                Assert.Equal(Settings(royalObject), Settings(copy));
                // GetPropertyValueByName on the copy must give back the plain text, so the loading
                // store decrypted each password.
                foreach (string password in royalObject.RegisteredPasswordProperties.Keys)
                    Assert.Equal("pw of " + royalObject.Name, copy.GetPropertyValueByName(password));
            }
            var loadedDesktop = (RoyalRDSConnection)loadedStore.GetObjectByID(desktop.ID);
            Assert.Equal(3390, loadedDesktop.RDPPort);
            Assert.True(loadedDesktop.UseMultiMon);
            Assert.Equal(new[] { "user", "pass" }, ((RoyalCredential)loadedStore.GetObjectByID(credential.ID)).AutoFillMapping);
            Assert.Equal(RoyalSaveOption.AlwaysMergeFileOnSave, loaded.SaveOption);
            Assert.Equal(7, loaded.DeletedObjectRetention);
        }

        /// <summary>
        /// Saving to a path sets FileName. A backup save leaves both FileName and the modified
        /// state alone, and a save without a path then writes to FileName and clears IsModified.
        /// </summary>
        [Fact]
        public void SaveToAPathNamesAndMarksTheDocumentButABackupDoesNeither()
        {
            var store = TestStore.Create();
            DallaRex document = store.CreateNewDocument();
            string folder = TestStore.TempFolder();
            string path = Path.Combine(folder, "doc.rtsz");
            store.SaveDocument(document, path);
            Assert.Equal(path, document.FileName);

            // Adding an object after the first save marks the document modified. The backup at the
            // next step must not clear that mark.
            TestStore.Add<RoyalBase>(store, TestStore.Folder(document, "Connections"), "RoyalRDSConnection", "Desktop");
            store.SaveDocument(document, Path.Combine(folder, "backup.rtsz"), isBackup: true);
            Assert.Equal(path, document.FileName);
            Assert.True(document.IsModified());
            store.SaveDocument(document);
            Assert.False(document.IsModified());
            // Desktop is found in the original file, so the save without a path went to FileName
            // and not to the backup.
            Assert.Contains("Desktop", Names(TestStore.Create().LoadDocument(path).GetChildren(true)));
        }

        [Fact]
        public void FileContentLoadsAndBackupsAndReloadsFollowTheirRules()
        {
            var store = TestStore.Create();
            DallaRex document = store.CreateNewDocument();
            TestStore.Add<RoyalRDSConnection>(store, TestStore.Folder(document, "Connections"), "RoyalRDSConnection", "Desktop");
            string folder = TestStore.TempFolder();
            string path = Path.Combine(folder, "doc.rtsz");
            store.SaveDocument(document, path);

            // The text of GetFileContentFromDocument has no byte-order mark and loads as it is.
            string content = store.GetFileContentFromDocument(document, ProgressTypes.Save);
            Assert.StartsWith("<?xml", content);
            DallaRex fromContent = TestStore.Create().LoadDocumentFromFileContent("content", content);
            Assert.Equal(Tree(document), Tree(fromContent));
            // The saved file, like the content string, starts directly with '<'.
            Assert.Equal((byte)'<', File.ReadAllBytes(path)[0]);

            // A backup writes the file but leaves the document's FileName alone.
            string backup = Path.Combine(folder, "backup.rtsz");
            store.SaveDocument(document, backup, isBackup: true);
            Assert.Equal(path, document.FileName);
            Assert.Equal(Tree(document), Tree(TestStore.Create().LoadDocument(backup)));

            // Loading a file that is open raises DocumentAlreadyOpen: a cancel stops the load, else
            // a second copy with new ids is opened.
            var alreadyOpen = new List<RoyalBase>();
            bool cancel = true;
            store.DocumentAlreadyOpen += (sender, e) => { alreadyOpen.Add(e.RoyalObject); e.Cancel = cancel; };
            // While the handler cancels, LoadDocument throws with this message and the store keeps
            // only the original document.
            Assert.Equal("Document already loaded", Assert.Throws<Exception>(() => store.LoadDocument(path)).Message);
            Assert.Equal(new RoyalBase[] { document }, alreadyOpen);
            Assert.Equal(new[] { document }, store.DallaRexs);
            cancel = false;
            // Without a cancel, the same store opens a second copy. Its names match the original
            // but no ID overlaps, so the two copies cannot collide in the store's lookups.
            DallaRex copy = store.LoadDocument(path);
            Assert.Equal(2, alreadyOpen.Count);
            Assert.Equal(2, store.DallaRexs.Count);
            Assert.NotEqual(document.ID, copy.ID);
            Assert.Equal(Names(document.GetChildren(true)), Names(copy.GetChildren(true)));
            Assert.Empty(copy.GetChildren(true).Select(c => c.ID).Intersect(document.GetChildren(true).Select(c => c.ID)));
        }

        /// <summary>
        /// Two stores rename different objects in the same file. With AlwaysMergeFileOnSave, each
        /// save merges the file's content into the saved document, so both renames end up in the
        /// file and in the first store's document.
        /// </summary>
        [Fact]
        public void MergeOnSaveKeepsTheChangesOfBothStores()
        {
            string path = SharedFile(out DallaRex first, out DallaRex second);
            first.SaveOption = RoyalSaveOption.AlwaysMergeFileOnSave;
            Rename(first, "Desktop", "Desktop changed in first");
            // A store that loads the file a second later keeps the file's Modified stamps.
            Thread.Sleep(1100);
            DallaRex later = TestStore.Create("later").LoadDocument(path);
            // The later store's Modified values equal those of the store that loaded earlier, so a
            // load keeps the stamps from the file rather than stamping the load time.
            Assert.Equal(second.GetChildren(true).Select(c => c.Modified), later.GetChildren(true).Select(c => c.Modified));

            later.SaveOption = RoyalSaveOption.AlwaysMergeFileOnSave;
            Rename(later, "Web", "Web changed later");
            // Order matters: later saves first, then first merges the file that already holds
            // later's rename.
            later.GetStore().SyncSaveDocument(later);
            first.GetStore().SyncSaveDocument(first);

            var expected = new[] { "Desktop changed in first", "Web changed later" };
            // Intersect keeps the order of the names, and Desktop precedes Web in the tree, so the
            // expected array order holds.
            Assert.Equal(expected, Names(TestStore.Create().LoadDocument(path).GetChildren(true)).Intersect(expected));
            Assert.Equal(expected, Names(first.GetChildren(true)).Intersect(expected));
        }

        /// <summary>
        /// The file holds a different document than the one being saved. A merging save must then
        /// throw "Document ID different. Merge aborted.".
        /// </summary>
        [Fact]
        public void MergeThatThrowsReleasesTheFile()
        {
            var store = TestStore.Create();
            DallaRex document = store.CreateNewDocument();
            string path = Path.Combine(TestStore.TempFolder(), "other.rtsz");
            store.SaveDocument(store.CreateNewDocument(), path);
            document.FileName = path;
            document.SaveOption = RoyalSaveOption.AlwaysMergeFileOnSave;

            Assert.Equal("Document ID different. Merge aborted.", Assert.Throws<Exception>(() => store.SyncSaveDocument(document)).Message);
            // A fresh store can still load the file afterwards, so the failed merge did not leave
            // it locked or unreadable.
            Assert.NotNull(TestStore.Create().LoadDocument(path));
        }

        /// <summary>
        /// Checks the save options against one shared file: overwrite, ask with a cancelled prompt,
        /// and throw away.
        /// </summary>
        [Fact]
        public void OverwritePromptAndThrowAwayOptionsDecideWhatTheFileKeeps()
        {
            string path = SharedFile(out DallaRex first, out DallaRex second);
            Rename(first, "Desktop", "Desktop changed in first");
            first.SaveOption = RoyalSaveOption.AlwaysOverwriteFileOnSave;
            first.GetStore().SyncSaveDocument(first);
            // Snapshot of the file after first's overwrite, used to restore the file and compare
            // against it later.
            string fileOfFirst = File.ReadAllText(path);

            // Overwrite: only the saver's change stands.
            Rename(second, "Web", "Web changed in second");
            second.SaveOption = RoyalSaveOption.AlwaysOverwriteFileOnSave;
            // Second still holds the unrenamed Desktop, so its overwrite replaces first's rename
            // in the file.
            second.GetStore().SyncSaveDocument(second);
            var names = Names(TestStore.Create().LoadDocument(path).GetChildren(true));
            Assert.Contains("Web changed in second", names);
            Assert.Contains("Desktop", names);
            Assert.DoesNotContain("Desktop changed in first", names);

            // The prompt cancelled and the throw-away option both leave the file as it was.
            File.WriteAllText(path, fileOfFirst);
            var prompted = new List<RoyalBase>();
            // With AskMeBeforeSave, the save raises MergeAtSave once, with the document as the
            // object. A cancel then leaves the file byte for byte as it was.
            second.GetStore().MergeAtSave += (sender, e) => { prompted.Add(e.RoyalObject); e.Cancel = true; };
            second.SaveOption = RoyalSaveOption.AskMeBeforeSave;
            second.GetStore().SyncSaveDocument(second);
            Assert.Equal(new RoyalBase[] { second }, prompted);
            Assert.Equal(fileOfFirst, File.ReadAllText(path));
            // The throw-away option also leaves the file unchanged.
            second.SaveOption = RoyalSaveOption.AlwaysThrowAwayMyChangesAndDoNotLetTheUserChangeThatSettingOnThisDocument;
            second.GetStore().SyncSaveDocument(second);
            Assert.Equal(fileOfFirst, File.ReadAllText(path));
        }

        /// <summary>
        /// DocumentClosing can veto a close. Only an uncancelled close removes the document and
        /// each of its objects, its trashcan included, from the store and raises DocumentClosed.
        /// </summary>
        [Fact]
        public void CloseDocumentTakesItOutUnlessAHandlerCancels()
        {
            var store = TestStore.Create();
            DallaRex document = store.CreateNewDocument();
            var desktop = TestStore.Add<RoyalRDSConnection>(store, TestStore.Folder(document, "Connections"), "RoyalRDSConnection", "Desktop");
            bool cancel = true;
            var closed = new List<RoyalBase>();
            store.DocumentClosing += (sender, e) => e.Cancel = cancel;
            store.DocumentClosed += (sender, e) => closed.Add(e.RoyalObject);

            // Cancelled: the document stays open, its objects are still found, and DocumentClosed
            // does not fire.
            store.CloseDocument(document, false);
            Assert.Contains(document, store.DallaRexs);
            Assert.Same(desktop, store.GetObjectByID(desktop.ID));
            Assert.Empty(closed);

            cancel = false;
            // Not cancelled: no open document remains, lookups in every scope return null, and
            // DocumentClosed has fired once for this document.
            store.CloseDocument(document, false);
            Assert.Empty(store.DallaRexs);
            Assert.Null(store.GetObjectByID(desktop.ID, ObjectScopes.IncludeTrashcan));
            Assert.Null(store.GetObjectByID(document.Trashcan.ID, ObjectScopes.IncludeTrashcan));
            Assert.Equal(new RoyalBase[] { document }, closed);
            // A document that is not open cannot be closed again.
            Assert.Throws<Exception>(() => store.CloseDocument(document, false));
        }

        /// <summary>
        /// Passing true to CreateNewDocument makes the new document the store's
        /// ApplicationDocument. The workspace created last is the selected document.
        /// </summary>
        [Fact]
        public void ClosingADocumentClearsTheSelectedAndApplicationDocument()
        {
            var store = TestStore.Create();
            DallaRex application = store.CreateNewDocument(true);
            string path = Path.Combine(TestStore.TempFolder(), "application.rtsz");
            store.SaveDocument(application, path);
            DallaRex workspace = store.CreateNewDocument();

            // Closing the selected workspace leaves SelectedDocument null.
            store.CloseDocument(workspace, false);
            Assert.Null(store.SelectedDocument);
            store.CloseDocument(application, false);
            Assert.Null(store.ApplicationDocument);
            // Loading the saved file into the same store makes the loaded document the
            // ApplicationDocument again.
            Assert.Same(store.LoadDocument(path), store.ApplicationDocument);
        }

        /// <summary>
        /// Traces positions through the move calls. Children start as a, b, c, d, and ObjectMoved
        /// records each moved name.
        /// </summary>
        [Fact]
        public void MoveAndSortGiveTheExpectedOrder()
        {
            var store = TestStore.Create();
            DallaRex document = store.CreateNewDocument();
            RoyalFolder connections = TestStore.Folder(document, "Connections");
            RoyalFolder tasks = TestStore.Folder(document, "Tasks");
            var a = TestStore.Add<RoyalBase>(store, connections, "RoyalRDSConnection", "a");
            var b = TestStore.Add<RoyalBase>(store, connections, "RoyalWebConnection", "b");
            var c = TestStore.Add<RoyalBase>(store, connections, "RoyalSSHConnection", "c");
            var d = TestStore.Add<RoyalBase>(store, connections, "RoyalFolder", "d");
            var moved = new List<string>();
            store.ObjectMoved += (sender, e) => moved.Add(e.RoyalObject.Name);

            // A third argument places the object after that sibling: a goes after c, giving b, c,
            // a, d.
            store.MoveTo(a, connections, c.ID);
            Assert.Equal(new[] { "b", "c", "a", "d" }, Names(connections.GetChildren(false)));
            // A fourth argument with Guid.Empty as the third places it before that sibling: d goes
            // before b, giving d, b, c, a.
            store.MoveTo(d, connections, Guid.Empty, b.ID);
            Assert.Equal(new[] { "d", "b", "c", "a" }, Names(connections.GetChildren(false)));
            // Moving into another folder removes b from Connections, leaving d, c, a.
            store.MoveTo(b, tasks, Guid.Empty);
            Assert.Equal(new[] { "d", "c", "a" }, Names(connections.GetChildren(false)));
            Assert.Same(tasks, b.GetParent());
            Assert.Equal(new[] { "a", "d", "b" }, moved);

            // MoveUp swaps a with its previous sibling (d, c, a becomes d, a, c), and MoveDown
            // then swaps d with the next one (giving a, d, c).
            store.MoveUp(a);
            Assert.Equal(new[] { "d", "a", "c" }, Names(connections.GetChildren(false)));
            store.MoveDown(d);
            Assert.Equal(new[] { "a", "d", "c" }, Names(connections.GetChildren(false)));
            // Sorting by name, descending, with no second or third criterion orders a, d, c as d,
            // c, a.
            store.Sort(connections, new RoyalStore.SortArgument(RoyalStore.SortCriteria.Name, RoyalStore.SortDirection.Descending, RoyalStore.SortCriteria.None, RoyalStore.SortDirection.Ascending, RoyalStore.SortCriteria.None, RoyalStore.SortDirection.Ascending, false));
            Assert.Equal(new[] { "d", "c", "a" }, Names(connections.GetChildren(false)));
        }

        [Fact]
        public void MoveAndSortRulesAtTheEdges()
        {
            var store = TestStore.Create();
            DallaRex document = store.CreateNewDocument();
            RoyalFolder connections = TestStore.Folder(document, "Connections");
            var web = TestStore.Add<RoyalBase>(store, connections, "RoyalWebConnection", "web");
            var sub = TestStore.Add<RoyalFolder>(store, connections, "RoyalFolder", "sub");
            var desk = TestStore.Add<RoyalBase>(store, connections, "RoyalRDSConnection", "desk");
            TestStore.Add<RoyalBase>(store, sub, "RoyalSSHConnection", "z");
            TestStore.Add<RoyalBase>(store, sub, "RoyalSSHConnection", "y");

            // The first object stays first, the last stays last, and a null target moves nothing.
            store.MoveUp(web);
            // These calls are no-ops: web is already first, desk is already last, and a null
            // target moves nothing and throws nothing.
            store.MoveDown(desk);
            store.MoveTo(web, null, desk.ID);
            Assert.Equal(new[] { "web", "sub", "desk" }, Names(connections.GetChildren(false)));

            // The default argument sorts by type, then name; subfolders only when asked.
            store.Sort(connections, new RoyalStore.SortArgument());
            // The default SortArgument puts desk, web and then the folder sub, and leaves sub's
            // own children z, y untouched.
            Assert.Equal(new[] { "desk", "web", "sub" }, Names(connections.GetChildren(false)));
            Assert.Equal(new[] { "z", "y" }, Names(sub.GetChildren(false)));
            // With ApplyToSubfolders, the sort also reaches sub and orders its children by name as
            // y, z.
            store.Sort(connections, new RoyalStore.SortArgument { ApplyToSubfolders = true });
            Assert.Equal(new[] { "y", "z" }, Names(sub.GetChildren(false)));
        }

        /// <summary>
        /// DeleteRoyalObject removes an object outright, while a move to the trashcan only hides it
        /// from the default scope. TakeOutTheTrash then removes trashed objects whose Modified is
        /// older than DeletedObjectRetention days.
        /// </summary>
        [Fact]
        public void DeletedAndTrashedObjectsLeaveTheDocument()
        {
            var store = TestStore.Create();
            DallaRex document = store.CreateNewDocument();
            RoyalFolder connections = TestStore.Folder(document, "Connections");
            var deleted = TestStore.Add<RoyalBase>(store, connections, "RoyalRDSConnection", "deleted");
            var old = TestStore.Add<RoyalBase>(store, connections, "RoyalRDSConnection", "old");
            var recent = TestStore.Add<RoyalBase>(store, connections, "RoyalWebConnection", "recent");

            store.DeleteRoyalObject(deleted);
            Assert.Null(store.GetObjectByID(deleted.ID, ObjectScopes.IncludeTrashcan));
            Assert.DoesNotContain(deleted, connections.GetChildren(false));

            // Once trashed, an object is found only with IncludeTrashcan, is missing from
            // GetChildren(true), and is listed by GetTrash in the order of the moves.
            store.MoveTo(old, document.Trashcan, Guid.Empty);
            store.MoveTo(recent, document.Trashcan, Guid.Empty);
            Assert.Null(store.GetObjectByID(old.ID));
            Assert.Same(old, store.GetObjectByID(old.ID, ObjectScopes.IncludeTrashcan));
            Assert.DoesNotContain(old, document.GetChildren(true));
            Assert.Equal(new[] { old.ID, recent.ID }, document.Trashcan.GetTrash());

            // Stamps old one day past the retention, so with a retention of 7 its Modified is 8
            // days back. Only old is removed and recent stays.
            old.Modified = DateTime.Now.AddDays(-document.DeletedObjectRetention - 1);
            document.Trashcan.TakeOutTheTrash();
            Assert.Equal(new[] { recent.ID }, document.Trashcan.GetTrash());
            Assert.Null(store.GetObjectByID(old.ID, ObjectScopes.IncludeTrashcan));
        }

        /// <summary>
        /// Both trashed folders are stamped 31 days back, which is taken to exceed the new
        /// document's default retention. The expired folder and its equally old child go in one
        /// call. The kept folder stays because its child has a recent stamp.
        /// </summary>
        [Fact]
        public void TakeOutTheTrashEmptiesExpiredFoldersInTheSameCall()
        {
            var store = TestStore.Create();
            DallaRex document = store.CreateNewDocument();
            RoyalFolder connections = TestStore.Folder(document, "Connections");
            var expired = TestStore.Add<RoyalFolder>(store, connections, "RoyalFolder", "expired");
            var expiredChild = TestStore.Add<RoyalBase>(store, expired, "RoyalRDSConnection", "expired child");
            var kept = TestStore.Add<RoyalFolder>(store, connections, "RoyalFolder", "kept");
            var recentChild = TestStore.Add<RoyalBase>(store, kept, "RoyalRDSConnection", "recent child");
            store.MoveTo(expired, document.Trashcan, Guid.Empty);
            store.MoveTo(kept, document.Trashcan, Guid.Empty);
            foreach (RoyalBase royalObject in new RoyalBase[] { expired, expiredChild, kept })
                royalObject.Modified = DateTime.Now.AddDays(-31);

            document.Trashcan.TakeOutTheTrash();

            // GetTrash lists nested objects too, so the kept folder and its child both remain
            // listed.
            Assert.Equal(new[] { kept.ID, recentChild.ID }, document.Trashcan.GetTrash());
            Assert.Null(store.GetObjectByID(expired.ID, ObjectScopes.IncludeTrashcan));
        }

        /// <summary>
        /// One connection and two folders are trashed and all made old. A single call must then
        /// leave GetTrash empty.
        /// </summary>
        [Fact]
        public void TakeOutTheTrashRemovesEveryExpiredObjectInOneCall()
        {
            var store = TestStore.Create();
            DallaRex document = store.CreateNewDocument();
            RoyalFolder connections = TestStore.Folder(document, "Connections");
            foreach (string typeName in new[] { "RoyalRDSConnection", "RoyalFolder", "RoyalFolder" })
                store.MoveTo(TestStore.Add<RoyalBase>(store, connections, typeName, typeName), document.Trashcan, Guid.Empty);
            // The enumeration takes IncludeTrashcan so the trashed objects are reached at all.
            foreach (RoyalBase royalObject in document.Trashcan.GetChildren(true, ObjectScopes.IncludeTrashcan))
                royalObject.Modified = DateTime.Now.AddDays(-31);

            document.Trashcan.TakeOutTheTrash();

            Assert.Empty(document.Trashcan.GetTrash());
        }

        /// <summary>
        /// A LicenseCheck handler that cancels makes both Add and CreateNewDocument throw
        /// "Operation stopped by licence check". The refused object stays unplaced, and no extra
        /// document is opened.
        /// </summary>
        [Fact]
        public void LicenceCheckHandlerStopsNewDocumentsAndAddsElseBothGoThrough()
        {
            var store = TestStore.Create();
            DallaRex document = store.CreateNewDocument();
            RoyalFolder connections = TestStore.Folder(document, "Connections");
            // Added before the handler is attached, so it is not checked and must still be listed
            // at the end.
            TestStore.Add<RoyalBase>(store, connections, "RoyalRDSConnection", "allowed");

            var checkedObjects = new List<RoyalBase>();
            store.LicenseCheck += (sender, e) => { checkedObjects.Add(e.RoyalObject); e.Cancel = true; };
            var refused = store.CreateNewRoyalObjectByName("RoyalRDSConnection");
            var stopped = Assert.Throws<Exception>(() => connections.Add(refused, Guid.Empty));
            Assert.Equal("Operation stopped by licence check", stopped.Message);
            Assert.Equal("Operation stopped by licence check", Assert.Throws<Exception>(() => store.CreateNewDocument()).Message);

            // The first check concerns the refused object and the second a new DallaRex. The
            // document is therefore checked before being opened.
            Assert.Same(refused, checkedObjects[0]);
            Assert.IsType<DallaRex>(checkedObjects[1]);
            // The refused object keeps a Guid.Empty parent and is not registered with the store.
            Assert.Equal(Guid.Empty, refused.ParentID);
            Assert.Null(store.GetObjectByID(refused.ID));
            Assert.Equal(new[] { "allowed" }, Names(connections.GetChildren(false)));
            Assert.Equal(new[] { document }, store.DallaRexs);
        }

        /// <summary>
        /// A move refused by the licence check throws. The object keeps its parent, and both
        /// folders keep their children and order.
        /// </summary>
        [Fact]
        public void MoveRefusedByTheLicenceCheckLeavesTheObjectWhereItWas()
        {
            var store = TestStore.Create();
            DallaRex document = store.CreateNewDocument();
            RoyalFolder connections = TestStore.Folder(document, "Connections");
            var desktop = TestStore.Add<RoyalBase>(store, connections, "RoyalRDSConnection", "desktop");
            TestStore.Add<RoyalBase>(store, connections, "RoyalWebConnection", "web");
            store.LicenseCheck += (sender, e) => e.Cancel = true;

            var stopped = Assert.Throws<Exception>(() => store.MoveTo(desktop, TestStore.Folder(document, "Tasks"), Guid.Empty));

            Assert.Equal("Operation stopped by licence check", stopped.Message);
            Assert.Same(connections, store.GetObjectByID(desktop.ID).GetParent());
            Assert.Equal(new[] { "desktop", "web" }, Names(connections.GetChildren(false)));
            Assert.Empty(TestStore.Folder(document, "Tasks").GetChildren(false));
        }

        /// <summary>
        /// Adding an object that already has a place throws an "already in the Cache" message. The
        /// object stays in its folder, and the target folder stays empty.
        /// </summary>
        [Fact]
        public void AddOfAnObjectThatIsAlreadyPlacedLeavesItWhereItWas()
        {
            var store = TestStore.Create();
            DallaRex document = store.CreateNewDocument();
            RoyalFolder connections = TestStore.Folder(document, "Connections");
            RoyalFolder tasks = TestStore.Folder(document, "Tasks");
            var desktop = TestStore.Add<RoyalBase>(store, connections, "RoyalRDSConnection", "desktop");

            Assert.Contains("already in the Cache", Assert.Throws<Exception>(() => tasks.Add(desktop, Guid.Empty)).Message);

            Assert.Same(connections, desktop.GetParent());
            Assert.Empty(tasks.GetChildren(false));
        }

        /// <summary>
        /// Saves a document with a remote desktop and a web connection, and opens the file in two
        /// stores.
        /// </summary>
        private static string SharedFile(out DallaRex first, out DallaRex second)
        {
            // Three stores are involved: one writes the file, and the stores named first and
            // second each load it. Both copies therefore share IDs but change independently.
            var store = TestStore.Create();
            DallaRex document = store.CreateNewDocument();
            RoyalFolder connections = TestStore.Folder(document, "Connections");
            TestStore.Add<RoyalBase>(store, connections, "RoyalRDSConnection", "Desktop");
            TestStore.Add<RoyalBase>(store, connections, "RoyalWebConnection", "Web");
            string path = Path.Combine(TestStore.TempFolder(), "shared.rtsz");
            store.SaveDocument(document, path);
            first = TestStore.Create("first").LoadDocument(path);
            second = TestStore.Create("second").LoadDocument(path);
            return path;
        }

        private static void Rename(DallaRex document, string name, string newName)
        {
            // Single throws unless exactly one object of the tree has that name.
            document.GetChildren(true).Single(c => c.Name == name).Name = newName;
        }

        private static string[] Names(IEnumerable<RoyalBase> objects)
        {
            return objects.Select(o => o.Name).ToArray();
        }

        /// <summary>
        /// Each object of the tree, trash included, as "parent/name:type" in GetChildren order.
        /// </summary>
        private static string[] Tree(RoyalFolder root)
        {
            // The top folders' parent is the document, so their lines start with the document
            // name.
            return root.GetChildren(true, ObjectScopes.IncludeTrashcan).Select(o => o.GetParent().Name + "/" + o.Name + ":" + o.ObjectType).ToArray();
        }

        /// <summary>
        /// The stored settings of an object, leaving out the modification stamp, which the file
        /// keeps to the second, and the position that a load renumbers (Tree checks the order).
        /// </summary>
        private static string[] Settings(RoyalBase royalObject)
        {
            // Sorting by key makes the comparison independent of KeyValueStore's enumeration
            // order.
            return royalObject.KeyValueStore.Where(kv => kv.Key != "Modified" && kv.Key != "PositionNr").OrderBy(kv => kv.Key).Select(kv => kv.Key + "=" + kv.Value).ToArray();
        }
    }
}
