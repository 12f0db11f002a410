/*
 * Exercises the store from the outside through xunit facts, each building a fresh store with
 * TestStore.Create and then documents, folders and objects before calling the API under test. The
 * facts cover undo and redo transactions (start, add key pairs, commit, cancel, undo, redo,
 * flush), bulk copying of properties, lookups and counts with their trash and default-setting
 * filters, and the application document with its defaults, options and ad hoc folder. Ad hoc
 * connections from templates, plugin overrides and a database access layer that must retry after a
 * failed open are checked last. No state is shared between facts except through the two private
 * helpers, which each return new objects.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using TaltaBex;
using Xunit;

namespace TaltaBex.Tests
{
    public class StoreTests
    {
        [Fact]
        public void UndoAndRedoTakeBackAPropertyChangeAndAMove()
        {
            var store = TestStore.Create();
            var doc = store.CreateNewDocument();
            var connections = TestStore.Folder(doc, "Connections");
            var tasks = TestStore.Folder(doc, "Tasks");
            var rds = TestStore.Add<RoyalRDSConnection>(store, connections, "RoyalRDSConnection", "old");

            // Start accepts the object's ID here and the object itself on the move below; the key
            // pair is given as key, new value, old value before the property is set, so undo can
            // restore the old value.
            store.UndoRedoManagerStart("Rename", RoyalStore.UndoRedoEventType.Edit, rds.ID);
            store.UndoRedoManagerAddKVPair("Name", "new", rds.Name);
            rds.Name = "new";
            store.UndoRedoManagerCommit();
            store.UndoRedoManagerStart("Move", RoyalStore.UndoRedoEventType.Move, rds);
            store.MoveTo(rds, tasks, Guid.Empty);
            store.UndoRedoManagerCommit();

            // Undo runs in reverse order of commit: the first call takes back the move to Tasks
            // and only the second takes back the rename.
            store.UndoRedoManagerUndo();
            Assert.Same(connections, rds.GetParent());
            Assert.DoesNotContain(rds, tasks.GetChildren(false));
            store.UndoRedoManagerUndo();
            Assert.Equal("old", rds.Name);
            // With both entries undone the undo side is empty and both entries sit on the redo
            // side; the redo calls below replay them in their original order, rename first.
            Assert.False(store.UndoRedoManagerCanUndo());
            Assert.True(store.UndoRedoManagerCanRedo());

            store.UndoRedoManagerRedo();
            Assert.Equal("new", rds.Name);
            store.UndoRedoManagerRedo();
            Assert.Same(tasks, rds.GetParent());
            Assert.False(store.UndoRedoManagerCanRedo());
            Assert.True(store.UndoRedoManagerCanUndo());

            store.UndoRedoManagerUndo();
            Assert.Same(connections, rds.GetParent());
            // Flushing after one undo empties both sides at once: one entry was waiting on each
            // side before the call.
            store.UndoRedoManagerFlushHistory();
            Assert.False(store.UndoRedoManagerCanUndo());
            Assert.False(store.UndoRedoManagerCanRedo());
        }

        [Fact]
        public void UndoRecordingRules()
        {
            var store = TestStore.Create();
            var doc = store.CreateNewDocument();
            var rds = TestStore.Add<RoyalRDSConnection>(store, TestStore.Folder(doc, "Connections"), "RoyalRDSConnection", "a");

            // Before any Start there is no open transaction, so adding a pair, committing, undoing
            // and redoing are each expected to throw a plain Exception.
            Assert.Throws<Exception>(() => store.UndoRedoManagerAddKVPair("Name", "b", "a"));
            Assert.Throws<Exception>(() => store.UndoRedoManagerCommit());
            Assert.Throws<Exception>(() => store.UndoRedoManagerUndo());
            Assert.Throws<Exception>(() => store.UndoRedoManagerRedo());

            // several changes to one key undo back to the first old value
            store.UndoRedoManagerStart("Edit", RoyalStore.UndoRedoEventType.Edit, rds);
            // A second Start while one is open throws, so transactions do not nest.
            Assert.Throws<Exception>(() => store.UndoRedoManagerStart("Other", RoyalStore.UndoRedoEventType.Edit, rds));
            store.UndoRedoManagerAddKVPair("Name", "b", "a");
            // The second pair records b as the old value and a null new value; the undo below must
            // still land on a, the old value of the first pair.
            store.UndoRedoManagerAddKVPair("Name", null, "b");
            rds.Name = "c";
            // Undo is refused while the transaction is still open, even though pairs are already
            // recorded.
            Assert.Throws<Exception>(() => store.UndoRedoManagerUndo());
            store.UndoRedoManagerCommit();
            store.UndoRedoManagerUndo();
            Assert.Equal("a", rds.Name);

            // a fresh commit clears the redo history; a cancelled one records nothing
            store.UndoRedoManagerStart("Edit", RoyalStore.UndoRedoEventType.Edit, rds);
            // Trace: after the undo above the rename waits on the redo side; committing this empty
            // transaction puts one entry on the undo side and is expected to drop that redo entry.
            store.UndoRedoManagerCommit();
            Assert.False(store.UndoRedoManagerCanRedo());
            store.UndoRedoManagerStart("Cancelled", RoyalStore.UndoRedoEventType.Edit, rds);
            store.UndoRedoManagerCancel();
            // This undo takes back the empty commit from above; CanUndo then being false shows
            // that the cancelled transaction left no entry of its own.
            store.UndoRedoManagerUndo();
            Assert.False(store.UndoRedoManagerCanUndo());
        }

        [Fact]
        public void UndoAndRedoOfAMoveRestoreTheExactPlace()
        {
            var store = TestStore.Create();
            var doc = store.CreateNewDocument();
            var connections = TestStore.Folder(doc, "Connections");
            var tasks = TestStore.Folder(doc, "Tasks");
            var a = TestStore.Add<RoyalRDSConnection>(store, connections, "RoyalRDSConnection", "a");
            var b = TestStore.Add<RoyalRDSConnection>(store, connections, "RoyalRDSConnection", "b");
            var t = TestStore.Add<RoyalCommandTask>(store, tasks, "RoyalCommandTask", "t");

            store.UndoRedoManagerStart("Move", RoyalStore.UndoRedoEventType.Move, a);
            // The fourth argument is the ID of a child of the target folder; the expected order a,
            // t shows the moved object lands directly before that child.
            store.MoveTo(a, tasks, Guid.Empty, t.ID);
            store.UndoRedoManagerCommit();
            Assert.Equal(new List<RoyalBase> { a, t }, tasks.GetChildren(false));

            store.UndoRedoManagerUndo();
            // Undo must restore the old position too: a goes back in front of b, not to the end of
            // Connections.
            Assert.Equal(new List<RoyalBase> { a, b }, connections.GetChildren(false));
            store.UndoRedoManagerRedo();
            Assert.Equal(new List<RoyalBase> { a, t }, tasks.GetChildren(false));
        }

        [Fact]
        public void UndoAndRedoOfAnAddAndADeleteRestoreTheExactPlace()
        {
            var store = TestStore.Create();
            var connections = TestStore.Folder(store.CreateNewDocument(), "Connections");
            var alpha = TestStore.Add<RoyalRDSConnection>(store, connections, "RoyalRDSConnection", "alpha");
            var gamma = TestStore.Add<RoyalRDSConnection>(store, connections, "RoyalRDSConnection", "gamma");
            var delta = (RoyalBase)store.CreateNewRoyalObjectByName("RoyalRDSConnection");

            store.UndoRedoManagerStart("Add", RoyalStore.UndoRedoEventType.Add, delta);
            // Add with alpha's ID places delta right after alpha, giving alpha, delta, gamma; note
            // the opposite side from MoveTo above, where the given ID's object ends up after the
            // moved one.
            connections.Add(delta, alpha.ID);
            store.UndoRedoManagerCommit();
            store.UndoRedoManagerUndo();
            // Undo of the add removes delta and leaves the other two in their order; the redo
            // below must put delta back between them.
            Assert.Equal(new List<RoyalBase> { alpha, gamma }, connections.GetChildren(false));
            store.UndoRedoManagerRedo();
            Assert.Equal(new List<RoyalBase> { alpha, delta, gamma }, connections.GetChildren(false));

            store.UndoRedoManagerStart("Delete", RoyalStore.UndoRedoEventType.Delete, alpha);
            // The delete runs inside a Delete transaction started with the object itself, so undo
            // can bring alpha back at the head of the list.
            store.DeleteRoyalObject(alpha);
            store.UndoRedoManagerCommit();
            store.UndoRedoManagerUndo();
            Assert.Equal(new List<RoyalBase> { alpha, delta, gamma }, connections.GetChildren(false));
            store.UndoRedoManagerRedo();
            Assert.Equal(new List<RoyalBase> { delta, gamma }, connections.GetChildren(false));
        }

        [Fact]
        public void UndoAndRedoRefusalsNameThemselves()
        {
            var store = TestStore.Create();
            var doc = store.CreateNewDocument();
            var rds = TestStore.Add<RoyalRDSConnection>(store, TestStore.Folder(doc, "Connections"), "RoyalRDSConnection", "a");

            store.UndoRedoManagerStart("Edit", RoyalStore.UndoRedoEventType.Edit, rds);
            // Undo and redo during an open transaction throw with messages that begin by naming
            // the refused call, which lets a caller tell the two refusals apart.
            Assert.StartsWith("Undo called", Assert.Throws<Exception>(() => store.UndoRedoManagerUndo()).Message);
            Assert.StartsWith("Redo called", Assert.Throws<Exception>(() => store.UndoRedoManagerRedo()).Message);
        }

        [Fact]
        public void EditBeginCommitAndCancelWrapAnEdit()
        {
            var store = TestStore.Create();
            var doc = store.CreateNewDocument();
            var rds = TestStore.Add<RoyalRDSConnection>(store, TestStore.Folder(doc, "Connections"), "RoyalRDSConnection", "a");
            var changed = new List<RoyalBase>();
            // The handler records every object for which ObjectChanged fires, so the assertion
            // below can count the events.
            store.ObjectChanged += (sender, e) => changed.Add(e.RoyalObject);

            var edited = store.EditBegin(rds.ID);
            // EditCancel is expected to close this transaction as well: otherwise the Start two
            // lines down would throw, as nested starts do.
            store.UndoRedoManagerStart("Edit", RoyalStore.UndoRedoEventType.Edit, edited);
            store.EditCancel();
            store.UndoRedoManagerStart("Edit", RoyalStore.UndoRedoEventType.Edit, edited);
            store.UndoRedoManagerCommit();
            // EditCommit raises ObjectChanged exactly once with the edited object; the cancel
            // before it raised nothing, so the list ends as just rds.
            store.EditCommit(edited);

            Assert.Same(rds, edited);
            Assert.Equal(new List<RoyalBase> { rds }, changed);
            // One undo removes the empty commit made above; nothing is left afterwards, so neither
            // EditBegin, EditCancel nor EditCommit adds an undo entry.
            store.UndoRedoManagerUndo();
            Assert.False(store.UndoRedoManagerCanUndo());
        }

        [Fact]
        public void BulkEditAndBulkApplyChangeEveryObject()
        {
            var store = TestStore.Create();
            var doc = store.CreateNewDocument();
            var connections = TestStore.Folder(doc, "Connections");
            var a = TestStore.Add<RoyalRDSConnection>(store, connections, "RoyalRDSConnection", "a");
            var b = TestStore.Add<RoyalRDSConnection>(store, connections, "RoyalRDSConnection", "b");
            var objects = new List<RoyalBase> { a, b };
            // The container is a detached object whose values are copied; it is never placed in a
            // folder.
            var container = (RoyalRDSConnection)store.CreateNewRoyalObjectByName("RoyalRDSConnection");
            container.Description = "edited";
            container.URI = "host";

            // The tuple is (objects changed, values written): 2 objects times 2 listed keys gives
            // 4, counted even where the container's value may be empty.
            Assert.Equal(Tuple.Create(2, 4), store.BulkEdit(objects, container, new List<string> { "Description", "CustomField1" }));
            Assert.Equal("edited", b.Description);
            // URI is not among the listed keys, so b keeps its empty URI although the container
            // holds host.
            Assert.Equal(string.Empty, b.URI);

            container.CustomField2 = "from template";
            Assert.Equal(Tuple.Create(2, 4), store.BulkApply(objects, container, new List<string> { "CustomField2", "CustomField3" }));
            Assert.Equal("from template", a.CustomField2);

            var pairs = new Dictionary<string, string> { { "URI", "bulk" }, { "ID", Guid.NewGuid().ToString() } };
            // Of the two pairs only URI is written, once per object, giving (2, 2); the ID pair is
            // skipped, which is why a is still found under its own ID below.
            Assert.Equal(Tuple.Create(2, 2), store.BulkApply(objects, pairs));
            Assert.Equal("bulk", a.URI);
            Assert.Equal("bulk", b.URI);
            Assert.Same(a, store.GetObjectByID(a.ID));
        }

        [Fact]
        public void BulkEditWithoutKeysCopiesAllButTheIdentity()
        {
            var store = TestStore.Create();
            var doc = store.CreateNewDocument();
            var a = TestStore.Add<RoyalRDSConnection>(store, TestStore.Folder(doc, "Connections"), "RoyalRDSConnection", "a");
            var container = (RoyalRDSConnection)store.CreateNewRoyalObjectByName("RoyalRDSConnection");
            container.Name = "renamed";
            container.CreatedBy = "someone else";

            var counts = store.BulkEdit(new List<RoyalBase> { a }, container);

            // With no key list every key of the container is copied except the identity, creation,
            // type and placement keys named here, so the written count equals the container's key
            // count minus those.
            Assert.Equal(container.KeyValueStore.Keys.Except(new[] { "ID", "Created", "CreatedBy", "RoyalObjectType", "ParentID", "ObjectSpecialUsage", "PositionNr" }).Count(), counts.Item2);
            Assert.Equal("renamed", a.Name);
            // CreatedBy is one of the excluded keys, so a keeps the value it was created with
            // instead of the container's.
            Assert.Equal("tester", a.CreatedBy);
            Assert.NotEqual(container.ID, a.ID);
            Assert.Same(a, store.GetObjectByID(a.ID));

            var keys = new List<string> { "URI" };
            // A key list limits the dictionary form too: Name is not in it, so one object is
            // visited and nothing is written, and the name stays renamed.
            Assert.Equal(Tuple.Create(1, 0), store.BulkApply(new List<RoyalBase> { a }, new Dictionary<string, string> { { "Name", "x" } }, keys));
            Assert.Equal("renamed", a.Name);
        }

        [Fact]
        public void BulkChangeWithoutKeysLeavesEachObjectWhereAndWhatItIs()
        {
            var store = TestStore.Create();
            store.CreateNewDocument(true);
            // The application document and VerifyApplicationDocument are needed here only so that
            // DefaultRoyalRDSConnection exists to serve as the source.
            store.VerifyApplicationDocument();
            var doc = store.CreateNewDocument();
            var connections = TestStore.Folder(doc, "Connections");
            var a = TestStore.Add<RoyalRDSConnection>(store, connections, "RoyalRDSConnection", "a");
            var b = TestStore.Add<RoyalRDSConnection>(store, connections, "RoyalRDSConnection", "b");
            // The position is taken before the bulk calls so the test can prove that placement
            // keys are not copied from the default object.
            int position = b.PositionNr;
            store.DefaultRoyalRDSConnection.Description = "from default";

            store.BulkApply(new List<RoyalBase> { a }, store.DefaultRoyalRDSConnection);
            // BulkApply without keys and BulkEdit with a null key list are expected to behave
            // alike: each copies the description but keeps parent, position and the non-default
            // flag.
            store.BulkEdit(new List<RoyalBase> { b }, store.DefaultRoyalRDSConnection, null);

            foreach (var rds in new[] { a, b })
            {
                Assert.Equal("from default", rds.Description);
                Assert.Same(connections, rds.GetParent());
                Assert.False(rds.IsDefaultSetting);
            }
            Assert.Equal(position, b.PositionNr);
            // Still 2 connections: copying from the default object creates nothing new and the
            // default itself is not counted.
            Assert.Equal(2, store.GetConnectionCount());
        }

        [Fact]
        public void LookupsAndListsAnswerForADocument()
        {
            var store = TestStore.Create();
            var app = store.CreateNewDocument(true);
            var doc = store.CreateNewDocument();
            var connections = TestStore.Folder(doc, "Connections");
            var sub = TestStore.Add<RoyalFolder>(store, connections, "RoyalFolder", "Servers");
            var rds = TestStore.Add<RoyalRDSConnection>(store, connections, "RoyalRDSConnection", "host");
            var web = TestStore.Add<RoyalWebConnection>(store, sub, "RoyalWebConnection", "host");
            var ssh = TestStore.Add<RoyalSSHConnection>(store, sub, "RoyalSSHConnection", "shell");
            var credential = TestStore.Add<RoyalCredential>(store, TestStore.Folder(doc, "Credentials"), "RoyalCredential", "admin");
            var task = TestStore.Add<RoyalCommandTask>(store, TestStore.Folder(doc, "Tasks"), "RoyalCommandTask", "ping");
            var appCredential = TestStore.Add<RoyalCredential>(store, TestStore.Folder(app, "Credentials"), "RoyalCredential", "global");
            var appTask = TestStore.Add<RoyalTask>(store, TestStore.Folder(app, "Tasks"), "RoyalTask", "job");
            rds.IsConnected = true;

            Assert.Same(web, store.GetObjectByID(web.ID));
            Assert.Same(ssh, store.GetObjectByName("shell"));
            // Two objects share the name host in different folders, so GetObjectsByName returns
            // both while GetObjectByName above returns a single match.
            Assert.Equal(new HashSet<RoyalBase> { rds, web }, store.GetObjectsByName("host").ToHashSet());
            // Three connections in doc: rds in Connections and web and ssh in its sub folder; the
            // folder, the credential and the task are not connections.
            Assert.Equal(3, store.GetObjectList<RoyalConnection>(ObjectScopes.ExcludeTrashcan, ObjectSpecialUsages.None, doc).Count);
            // Without a document argument the credentials of both documents count: credential in
            // doc plus appCredential in the application document makes 2.
            Assert.Equal(2, store.GetRoyalObject<RoyalCredential>().Count);
            // Only the folder's direct children are listed, in the order they were added; an
            // object that is not a folder gives an empty list.
            Assert.Equal(new List<RoyalBase> { web, ssh }, store.GetAllChildObjects(sub.ID));
            Assert.Empty(store.GetAllChildObjects(rds.ID));
            Assert.Equal(new List<RoyalCredential> { credential }, store.GetDocumentObjectList<RoyalCredential>(doc));
            // Without a document argument the result equals doc's list, as do the two
            // selected-document lists below, not the application document's.
            Assert.Equal(new List<RoyalCredential> { credential }, store.GetDocumentObjectList<RoyalCredential>());
            Assert.Equal(new List<RoyalCredential> { credential }, store.GetSelectedDocumentCredentialList());
            Assert.Equal(new List<RoyalTask> { task }, store.GetSelectedDocumentTaskList());
            Assert.Equal(new List<RoyalCredential> { appCredential }, store.GetApplicationCredentialList());
            Assert.Equal(new List<RoyalTask> { appTask }, store.GetApplicationTaskList());
            Assert.Equal(3, store.GetConnectionCount());
            int count = 0, connected = 0;
            // The counts come back through ref parameters: 3 connections, of which only rds was
            // marked connected, so 1.
            store.GetConnectionAndConnectedCount(ref count, ref connected);
            Assert.Equal(3, count);
            Assert.Equal(1, connected);
            Assert.Equal(2, store.GetCredentialCount());
            Assert.Contains(doc, store.GetUnsavedDocuments());

            var rendered = store.RenderList(connections, true, o => o is RoyalConnection);
            // Trace: the filter drops the sub folder itself but its children web (host) and ssh
            // (shell) come first, then rds (host), and the list ends with one null entry.
            Assert.Equal(new[] { "host", "shell", "host", null }, rendered.Select(r => r == null ? null : r.Name));
            Assert.Same(rds, rendered[2].GetRoyalObject());
            Assert.Equal("RoyalConnection", store.GetCommonBaseClassName(new List<RoyalBase> { rds, web, ssh }));
            // Mixing a connection with a folder falls back to RoyalObject as the shared base name,
            // while the three connections share RoyalConnection.
            Assert.Equal("RoyalObject", store.GetCommonBaseClassName(new List<RoyalBase> { rds, sub }));

            var selection = new RoyalObjectSelectionInfo(new List<RoyalBase> { rds, web });
            // rds is connected and web is not, so both the connected and disconnected flags hold
            // for the same two-object selection.
            Assert.True(selection.AllConnections && selection.AtLeastOneConnectedConnection && selection.AtLeastOneDisconnectedConnection);
            Assert.False(selection.AllSameType || selection.AllFolders || selection.AtLeastOneCredential);

            var rows = connections.FolderObjectsAsDisplayRowList(true);
            // Unlike RenderList there is no filter, so the sub folder gets its own row ahead of
            // its children, and those children report Servers as their parent folder.
            Assert.Equal(new[] { "Servers", "host", "shell", "host" }, rows.Select(r => r.Name));
            Assert.Equal("Servers", rows[1].ParentFolder);
            // The second argument limits the result: with 2 only two rows come back.
            Assert.Equal(2, connections.FolderObjectsAsDisplayRowList(true, 2).Count);
        }

        [Fact]
        public void LookupsLeaveOutTheTrashAndDefaults()
        {
            var store = TestStore.Create();
            var doc = store.CreateNewDocument();
            var connections = TestStore.Folder(doc, "Connections");
            var rds = TestStore.Add<RoyalRDSConnection>(store, connections, "RoyalRDSConnection", "gone");
            var template = TestStore.Add<RoyalCredential>(store, TestStore.Folder(doc, "Credentials"), "RoyalCredential", "template");
            template.SpecialUsage = ObjectSpecialUsages.DefaultSetting;
            // Moving to the trashcan keeps the object in the store; lookups must ask for the trash
            // to find it again.
            store.MoveTo(rds, doc.Trashcan, Guid.Empty);

            Assert.Null(store.GetObjectByID(rds.ID));
            // Only an explicit IncludeTrashcan scope finds the trashed object by ID or by name.
            Assert.Same(rds, store.GetObjectByID(rds.ID, ObjectScopes.IncludeTrashcan));
            Assert.Null(store.GetObjectByName("gone"));
            Assert.Single(store.GetObjectsByName("gone", ObjectScopes.IncludeTrashcan));
            Assert.Empty(store.GetObjectList<RoyalRDSConnection>(ObjectScopes.ExcludeTrashcan));
            // GetObjectList with no arguments includes the trash, unlike the ExcludeTrashcan call
            // just above and GetRoyalObject just below.
            Assert.Single(store.GetObjectList<RoyalRDSConnection>());
            Assert.Empty(store.GetRoyalObject<RoyalRDSConnection>());
            Assert.Equal(0, store.GetConnectionCount());
            // The credential marked as a default setting is left out of the selected-document list
            // and the credential count, yet the DefaultSetting filter below still finds it.
            Assert.Empty(store.GetSelectedDocumentCredentialList());
            Assert.Equal(0, store.GetCredentialCount());
            Assert.Single(store.GetObjectList<RoyalCredential>(ObjectScopes.ExcludeTrashcan, ObjectSpecialUsages.DefaultSetting));
            // No application document was created in this fact, so both application lists come
            // back null rather than empty.
            Assert.Null(store.GetApplicationCredentialList());
            Assert.Null(store.GetApplicationTaskList());

            // Marking the document as saved removes it from the unsaved list, which it was on
            // after creation.
            doc.UpdateSavedToDiskStatus();
            Assert.Empty(store.GetUnsavedDocuments());
        }

        [Fact]
        public void ObjectListWithNoneGivesOnlyPlainObjects()
        {
            var store = TestStore.Create();
            var doc = store.CreateNewDocument();
            var credentials = TestStore.Folder(doc, "Credentials");
            var plain = TestStore.Add<RoyalCredential>(store, credentials, "RoyalCredential", "plain");
            var template = TestStore.Add<RoyalCredential>(store, credentials, "RoyalCredential", "template");
            template.SpecialUsage = ObjectSpecialUsages.DefaultSetting;

            // None returns only objects without a special usage, while Any returns both the plain
            // credential and the template, giving 2.
            Assert.Equal(new List<RoyalCredential> { plain }, store.GetObjectList<RoyalCredential>(ObjectScopes.ExcludeTrashcan, ObjectSpecialUsages.None, doc));
            Assert.Equal(2, store.GetObjectList<RoyalCredential>(ObjectScopes.ExcludeTrashcan, ObjectSpecialUsages.Any, doc).Count);
        }

        [Fact]
        public void CountsAndSortOfTheStore()
        {
            var store = TestStore.Create();
            store.CreateNewDocument(true);
            store.VerifyApplicationDocument();
            var doc = store.CreateNewDocument();
            store.CreateNewDocument();
            var connections = TestStore.Folder(doc, "Connections");
            var web = TestStore.Add<RoyalWebConnection>(store, connections, "RoyalWebConnection", "b");
            var rds = TestStore.Add<RoyalRDSConnection>(store, connections, "RoyalRDSConnection", "a");

            Assert.Equal(store.GetUnsavedDocuments().Count, store.GetNumberOfUnsavedDocuments());
            // Three unsaved documents: the application document plus the two ordinary ones; the
            // second ordinary document is created only for this count.
            Assert.Equal(3, store.GetNumberOfUnsavedDocuments());
            var objects = store.GetObjectList<RoyalBase>();
            Assert.Equal(objects.Count, store.GetRoyalObjectCount());
            // The attribute count is the sum of every object's key-value store size, checked
            // against the same object list used for the object count.
            Assert.Equal(objects.Sum(o => o.KeyValueStore.Count), store.GetRoyalObjectAttributeCount());
            store.Sort(connections);
            // Sort orders the folder's children by name: a was added after b but comes first.
            Assert.Equal(new List<RoyalBase> { rds, web }, connections.GetChildren(false));
        }

        [Fact]
        public void ApplicationDocumentHoldsDefaultsOptionsAndAdHocFolder()
        {
            var store = TestStore.Create();
            // StoreVersion is set before the application document is built; with 2 the defaults
            // folder gets the 11 types listed below, while the facts that leave it unset get 6.
            store.StoreVersion = 2;
            var app = store.CreateNewDocument(true);
            store.VerifyApplicationDocument();

            Assert.Same(app, store.ApplicationDocument);
            Assert.Equal("Default Settings", store.DefaultRoyalFolder.Name);
            Assert.Same(app, store.DefaultRoyalFolder.GetParent());
            Assert.Equal(new[] { "RoyalRDSConnection", "RoyalVNCConnection", "RoyalSSHConnection", "RoyalWebConnection",
                "RoyalAppConnection", "RoyalPerformanceConnection", "RoyalHyperVConnection", "RoyalTerminalServicesConnection",
                "RoyalWindowsEventsConnection", "RoyalWindowsProcessesConnection", "RoyalWindowsServicesConnection" },
                store.DefaultRoyalFolder.GetChildren(false).Select(c => c.ObjectType));
            Assert.True(store.DefaultRoyalFolder.GetChildren(false).All(c => c.IsDefaultSetting));
            Assert.Equal("Options", store.Options.Name);
            Assert.True(store.Options.IsDefaultSetting);
            Assert.True(store.AdHocFolder.IsAdHoc);
            Assert.Same(app, store.AdHocFolder.GetParent());

            store.DefaultRoyalRDSConnection.Description = "from default";
            // Passing true copies the default object's values into the new object, but the new
            // object gets an empty name and is not itself a default setting; without the flag, as
            // below, the description stays empty.
            var rds = (RoyalRDSConnection)store.CreateNewRoyalObjectByName("RoyalRDSConnection", true);
            Assert.Equal("from default", rds.Description);
            Assert.Equal(string.Empty, rds.Name);
            Assert.False(rds.IsDefaultSetting);
            Assert.Equal(string.Empty, ((RoyalRDSConnection)store.CreateNewRoyalObjectByName("RoyalRDSConnection")).Description);

            var oldOptions = store.Options;
            // ResetOptions builds a new Options object, removes the old one from ID lookups and
            // registers the new one, which is still marked as a default setting.
            store.ResetOptions();
            Assert.NotSame(oldOptions, store.Options);
            Assert.Null(store.GetObjectByID(oldOptions.ID));
            Assert.Same(store.Options, store.GetObjectByID(store.Options.ID));
            Assert.True(store.Options.IsDefaultSetting);
        }

        [Fact]
        public void VerifyApplicationDocumentKeepsWhatIsThere()
        {
            var store = TestStore.Create();
            store.CreateNewDocument(true);
            store.VerifyApplicationDocument();
            var rds = store.DefaultRoyalRDSConnection;
            var options = store.Options;

            // A second VerifyApplicationDocument keeps the same default and options instances and
            // adds no second defaults folder.
            store.VerifyApplicationDocument();

            Assert.Same(rds, store.DefaultRoyalRDSConnection);
            Assert.Same(options, store.Options);
            Assert.Equal(6, store.DefaultRoyalFolder.GetChildren(false).Count);
            // With StoreVersion left unset the Hyper-V default is not among the 6 defaults, so its
            // property is null.
            Assert.Null(store.DefaultRoyalHyperVConnection);
            Assert.Single(store.GetObjectList<RoyalFolder>(ObjectScopes.ExcludeTrashcan, ObjectSpecialUsages.DefaultSetting));
        }

        [Fact]
        public void SavedApplicationDocumentLoadsBackWithDefaultsAndOptions()
        {
            var store = TestStore.Create();
            var app = store.CreateNewDocument(true);
            store.VerifyApplicationDocument();
            store.DefaultRoyalSSHConnection.Description = "ssh default";
            store.Options.AdHocIdentifierString = " [adhoc]";
            string file = Path.Combine(TestStore.TempFolder(), "application.rtsz");
            // Saving the application document writes the defaults and options changed above into a
            // file in a temporary folder, which a second, separate store then loads.
            store.SaveDocument(app, file);

            var loader = TestStore.Create();
            // The second store is given no application flag; the assertion below expects the
            // loaded document to become its ApplicationDocument anyway.
            var loaded = loader.LoadDocument(file);
            loader.VerifyApplicationDocument();

            Assert.Same(loaded, loader.ApplicationDocument);
            Assert.Equal("ssh default", loader.DefaultRoyalSSHConnection.Description);
            // IDs survive the round trip, so the loaded defaults and options are the same objects
            // by identity, not fresh ones.
            Assert.Equal(store.DefaultRoyalSSHConnection.ID, loader.DefaultRoyalSSHConnection.ID);
            Assert.Equal(" [adhoc]", loader.Options.AdHocIdentifierString);
            Assert.Equal(store.Options.ID, loader.Options.ID);
            Assert.Equal(store.DefaultRoyalFolder.ID, loader.DefaultRoyalFolder.ID);
            Assert.Equal(6, loader.DefaultRoyalFolder.GetChildren(false).Count);
            // The loaded default is used when creating with defaults, just as in the saving store.
            Assert.Equal("ssh default", ((RoyalSSHConnection)loader.CreateNewRoyalObjectByName("RoyalSSHConnection", true)).Description);
        }

        /// <summary>
        /// Builds a store with an application document and its defaults, plus one document holding
        /// an SSH connection that serves as the context for ad hoc connections; it carries a direct
        /// username and password so credential copying can be checked.
        /// </summary>
        private static RoyalStore AdHocStore(out RoyalSSHConnection context)
        {
            var store = TestStore.Create();
            store.CreateNewDocument(true);
            store.VerifyApplicationDocument();
            var doc = store.CreateNewDocument();
            context = TestStore.Add<RoyalSSHConnection>(store, TestStore.Folder(doc, "Connections"), "RoyalSSHConnection", "web01");
            context.URI = "web01.example";
            context.Description = "front end";
            context.CustomField1 = "cf";
            context.CredentialMode = CredentialModes.DirectCredential;
            context.CredentialUsername = "root";
            context.CredentialPassword = "secret";
            return store;
        }

        /// <summary>
        /// Builds a detached RDS connection marked as a connection template with the given name,
        /// URI and credential mode; it is never placed in a folder.
        /// </summary>
        private static RoyalRDSConnection Template(RoyalStore store, string name, string uri, int credentialMode)
        {
            var template = (RoyalRDSConnection)store.CreateNewRoyalObjectByName("RoyalRDSConnection");
            template.Name = name;
            template.URI = uri;
            template.IsConnectionTemplate = true;
            template.CredentialMode = credentialMode;
            return template;
        }

        [Fact]
        public void AdHocConnectionFromTemplateResolvesTokensAndTakesTheContextCredential()
        {
            var store = AdHocStore(out var context);
            // The template's name and URI hold $URI$ tokens and its credential mode asks for the
            // context's credential, which here is a direct one.
            var template = Template(store, "RDP to $URI$", "$URI$:3390", CredentialModes.UseCredentialOfContextConnection);
            template.Description = "for $Description$";

            // The last argument true asks for an ad hoc result; the assertions show it lands in
            // the ad hoc folder with the template flag cleared.
            var adHoc = store.GetAdHocConnection(template, context, context.URI, true);

            Assert.Same(store.AdHocFolder, adHoc.GetParent());
            Assert.True(adHoc.IsAdHoc);
            Assert.False(adHoc.IsConnectionTemplate);
            Assert.Equal("web01.example:3390", adHoc.URI);
            // The token is replaced by the context's URI and the identifier string, here " (Ad
            // Hoc)", is appended to the name.
            Assert.Equal("RDP to web01.example (Ad Hoc)", adHoc.Name);
            Assert.Equal("for front end", adHoc.Description);
            Assert.Equal(CredentialModes.DirectCredential, adHoc.CredentialMode);
            Assert.Equal("root", adHoc.CredentialUsername);
            Assert.Equal("secret", adHoc.CredentialPassword);
            // The template itself is left as it was, so the ad hoc connection is a separate object
            // built from it.
            Assert.True(template.IsConnectionTemplate);
            Assert.Equal("$URI$:3390", template.URI);
        }

        [Fact]
        public void AdHocConnectionCredentialAndNameRules()
        {
            var store = AdHocStore(out var context);
            var credential = Guid.NewGuid();

            // the context's predefined credential is taken by id
            context.CredentialMode = CredentialModes.PredefinedCredential;
            context.CredentialId = credential;
            // The template URI is empty, so the URI passed in is used as it is.
            var byId = store.GetAdHocConnection(Template(store, "Console", "", CredentialModes.UseCredentialOfContextConnection), context, "web01.example", true);
            Assert.Equal(CredentialModes.PredefinedCredential, byId.CredentialMode);
            Assert.Equal(credential, byId.CredentialId);
            Assert.Equal("web01.example", byId.URI);
            // The expected name is the context's name web01 plus the identifier, not the
            // template's name Console.
            Assert.Equal("web01 (Ad Hoc)", byId.Name);

            // an ad hoc context already named with the identifier does not get it twice
            var again = store.GetAdHocConnection(Template(store, "Console", "$URI$", CredentialModes.UseCredentialOfContextConnection), byId, "web01.example", true);
            Assert.Equal("web01 (Ad Hoc)", again.Name);

            // a template that inherits its credential takes the default folder's
            store.DefaultRoyalFolder.CredentialMode = CredentialModes.UseWindowsCredential;
            store.DefaultRoyalFolder.CredentialName = "DOMAIN";
            var inherits = Template(store, "$URI$", "$URI$", CredentialModes.None);
            // With the inherit flag set the credential mode and name come from the defaults
            // folder, not from the template's None or from the context.
            inherits.CredentialFormParent = true;
            var fromFolder = store.GetAdHocConnection(inherits, context, "db01", true);
            Assert.Equal(CredentialModes.UseWindowsCredential, fromFolder.CredentialMode);
            Assert.Equal("DOMAIN", fromFolder.CredentialName);

            // not ad hoc: no folder, no identifier, the context's own credential settings
            store.Options.AdHocIdentifierEnabled = false;
            var plain = store.GetAdHocConnection(Template(store, "$URI$", "$URIS$", CredentialModes.UseCredentialOfContextConnection), context, "db02", false);
            Assert.Null(plain.GetParent());
            Assert.False(plain.IsAdHoc);
            Assert.Equal("db02", plain.Name);
            Assert.Equal("db02", plain.URI);
            // Even when not ad hoc the context's predefined credential and its ID are still
            // copied.
            Assert.Equal(CredentialModes.PredefinedCredential, plain.CredentialMode);
            Assert.Equal(credential, plain.CredentialId);

            // a connection that is not a template takes the context's properties
            var notTemplate = Template(store, "copy", "$URI$", CredentialModes.None);
            // Clearing the template flag makes the object a plain connection: its name copy stays
            // unresolved and the context's credential mode and custom field are copied in.
            notTemplate.IsConnectionTemplate = false;
            var copied = store.GetAdHocConnection(notTemplate, context, "db03", true);
            Assert.Equal("copy", copied.Name);
            Assert.Equal(CredentialModes.PredefinedCredential, copied.CredentialMode);
            Assert.Equal("cf", copied.CustomField1);
            // The copied custom field is set on the object itself, not marked as taken from the
            // parent.
            Assert.False(copied.CustomField1FromParent);
        }

        [Fact]
        public void PluginOverrideIsCreatedOnceForThePlatform()
        {
            var store = TestStore.Create();
            var app = store.CreateNewDocument(true);
            store.VerifyApplicationDocument();
            store.DefaultRoyalRDSConnection.Description = "default";

            // The first call creates an override of the named type for the given plugin ID; it is
            // placed under the application document and starts from the RDS default's values.
            var pluginOverride = store.GetPluginOverrideObject("plugin.a", "RoyalRDSConnection");

            Assert.IsType<RoyalRDSConnection>(pluginOverride);
            Assert.Same(app, pluginOverride.GetParent());
            Assert.True(pluginOverride.IsPluginOverride);
            Assert.Equal("plugin.a", pluginOverride.PlugInWin);
            Assert.Equal("default", pluginOverride.Description);
            // A second call with the same plugin ID and type returns the same object instead of
            // creating another.
            Assert.Same(pluginOverride, store.GetPluginOverrideObject("plugin.a", "RoyalRDSConnection"));
        }

        [Fact]
        public void PluginOverridesDifferByPluginPlatformAndType()
        {
            var store = TestStore.Create();
            store.CreateNewDocument(true);
            store.VerifyApplicationDocument();
            var windows = store.GetPluginOverrideObject("plugin.a", "RoyalRDSConnection");

            Assert.NotSame(windows, store.GetPluginOverrideObject("plugin.b", "RoyalRDSConnection"));
            Assert.IsType<RoyalVNCConnection>(store.GetPluginOverrideObject("plugin.a", "RoyalVNCConnection"));
            // Switching the platform gives a separate override for the same plugin and type, with
            // the plugin ID stored for that platform; the Windows one stays as it was.
            store.Platform = Platforms.OSX;
            var mac = store.GetPluginOverrideObject("plugin.a", "RoyalRDSConnection");
            Assert.NotSame(windows, mac);
            Assert.Equal("plugin.a", mac.PlugInOSX);
            Assert.Same(mac, store.GetPluginOverrideObject("plugin.a", "RoyalRDSConnection"));
            // A credential type gets no override, and the connection count of 0 shows that
            // overrides are not counted as connections.
            Assert.Null(store.GetPluginOverrideObject("plugin.a", "RoyalCredential"));
            Assert.Equal(0, store.GetConnectionCount());
        }

        [Fact]
        public void DataAccessLayerOpensAgainAfterAFailedOpen()
        {
            // Nothing listens on port 1 of this machine, so each open fails at once.
            var layer = new DataAccessLayer(new RoyalDatabaseConnectionInfo("localhost,1", additionalConnectionInfo: "Connect Timeout=2"));

            // Reading Connection opens the database; the second read must raise the same
            // SqlException again, so a failed open does not leave a broken connection behind that
            // later reads would hand out.
            Assert.Throws<SqlException>(() => layer.Connection);
            Assert.Throws<SqlException>(() => layer.Connection);
        }
    }
}
