/*
 * Checks the object model through xUnit facts. The areas covered are typed properties stored as
 * text in each object's key-value store, property metadata lists, temporary mode and variable
 * substitution, values inherited from a parent folder, encrypted passwords, credential resolution
 * in its modes, permissions, connect events, duplication, custom images, token resolution and
 * type-name constants. Most facts build a store and a document through TestStore and add objects
 * under a Connections, Credentials or Tasks folder. They then set properties and assert what the
 * getters, KeyValueStoreGet and the Effective members return. KeyValueStoreGet returns the raw
 * stored text, which lets a test tell the stored value apart from what a getter computes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CytaTro.Utils;
using Newtonsoft.Json.Linq;
using RoyalPasswords.BrowserExtensions;
using TaltaBex.Utils;
using Xunit;

namespace TaltaBex.Tests
{
    public class ObjectTests
    {
        /// <summary>
        /// Gives each fact its own store, document and Connections folder; the out parameters hand
        /// the store and document back for later calls.
        /// </summary>
        private static RoyalFolder Connections(out RoyalStore store, out DallaRex document)
        {
            store = TestStore.Create();
            document = store.CreateNewDocument();
            return TestStore.Folder(document, "Connections");
        }

        /// <summary>
        /// Adds a credential under the document's Credentials folder. The returned object is what
        /// tests refer to by ID or find by name.
        /// </summary>
        private static RoyalCredential Credential(RoyalStore store, DallaRex document, string name, string user, string password)
        {
            var credential = TestStore.Add<RoyalCredential>(store, TestStore.Folder(document, "Credentials"), "RoyalCredential", name);
            credential.UserName = user;
            credential.Password = password;
            return credential;
        }

        [Fact]
        public void TypedPropertiesReadAndWriteByName()
        {
            var folder = Connections(out RoyalStore store, out DallaRex document);
            var web = TestStore.Add<RoyalWebConnection>(store, folder, "RoyalWebConnection", "Web");

            // The defaults 60 and true are returned before anything is stored.
            Assert.Equal(60, web.AutoRefreshIntervalInSeconds);
            Assert.True(web.DashboardShowPage);
            web.AutoRefreshIntervalInSeconds = 30;
            // GetPropertyValueByName returns the stored value as text.
            Assert.Equal("30", web.GetPropertyValueByName("AutoRefreshIntervalInSeconds"));
            Assert.True(web.SetPropertyValueByName("BrowserWidth", "800"));
            Assert.Equal(800, web.BrowserWidth);
            // Text that does not parse as the property's type is refused with false, and the value
            // stays as it was.
            Assert.False(web.SetPropertyValueByName("BrowserWidth", "wide"));
            Assert.Equal(800, web.BrowserWidth);

            Assert.True(web.IsModified());
            // Marking the document saved clears the modified state. A later Modified timestamp
            // alone does not count as a change, but setting a property does, and the document then
            // reports it too.
            document.UpdateSavedToDiskStatus();
            Assert.False(web.IsModified());
            web.Modified = DateTime.Now.AddDays(1);
            Assert.False(web.IsModified());
            web.Description = "changed";
            Assert.True(web.IsModified());
            Assert.True(document.IsModified());
        }

        [Fact]
        public void EmptyNumberTextReadsAsZero()
        {
            var folder = Connections(out RoyalStore store, out DallaRex document);
            var web = TestStore.Add<RoyalWebConnection>(store, folder, "RoyalWebConnection", "Web");
            web.BrowserWidth = 800;
            // Empty text is accepted for number properties and reads back as zero, both for the
            // int width here and for the double font size below.
            Assert.True(web.SetPropertyValueByName("BrowserWidth", ""));
            Assert.Equal(0, web.BrowserWidth);

            var settings = (RoyalApplicationSetting)store.CreateNewRoyalObjectByName("RoyalApplicationSetting");
            Assert.True(settings.SetPropertyValueByName("TreeFontSize", ""));
            Assert.Equal(0d, settings.TreeFontSize);
        }

        [Fact]
        public void StoredTextReadsBackForEachValueType()
        {
            var folder = Connections(out RoyalStore store, out DallaRex document);
            var web = TestStore.Add<RoyalWebConnection>(store, folder, "RoyalWebConnection", "Web");
            // Properties of short, long and string created on the object can be reached by name
            // through SetPropertyValueByName straight away.
            var small = new RoyalProperty<short>(web, "Small") { DefaultValue = 0 };
            var large = new RoyalProperty<long>(web, "Large") { DefaultValue = 0 };
            var note = new RoyalProperty<string>(web, "Note");
            Assert.True(web.SetPropertyValueByName("Small", "-12"));
            Assert.Equal((short)-12, small.Value);
            // 5000000000 is beyond the int range, so this shows the long property parses the full
            // value.
            Assert.True(web.SetPropertyValueByName("Large", "5000000000"));
            Assert.Equal(5000000000L, large.Value);
            Assert.True(web.SetPropertyValueByName("Note", "stored"));
            Assert.Equal("stored", note.Value);

            // Written under one culture, read under another.
            var written = (RoyalApplicationSetting)store.CreateNewRoyalObjectByName("RoyalApplicationSetting");
            var read = (RoyalApplicationSetting)store.CreateNewRoyalObjectByName("RoyalApplicationSetting");
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // de-DE writes decimals with a comma, yet the text reads back as 9.5 under en-US,
                // so the stored form does not depend on the culture it was written under.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                written.TreeFontSize = 9.5;
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                Assert.True(read.SetPropertyValueByName("TreeFontSize", written.KeyValueStoreGet("TreeFontSize")));
                Assert.Equal(9.5, read.TreeFontSize);
            }
            finally
            {
                // The culture is restored in finally so later code runs under the original one.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void PropertyListsAreFilteredAndOrdered()
        {
            var folder = Connections(out RoyalStore store, out DallaRex document);
            var web = TestStore.Add<RoyalWebConnection>(store, folder, "RoyalWebConnection", "Web");

            var categories = web.GetAllCategories();
            // No category appears twice in the list.
            Assert.Equal(categories.Distinct().Count(), categories.Count);
            Assert.Contains("Advanced", categories);
            Assert.Contains("Custom Fields", categories);

            var advanced = web.GetAllPropertyNames("Advanced").Select(p => p.Name).ToList();
            // The properties of one category come back in this fixed order.
            Assert.Equal(new[] { "RetryAutoFillUntilSuccess", "UseBasicAuth", "OpenLinksInBrowser", "OpenPopupsInBrowser", "ScriptErrorsSuppressed", "ShowToolbar", "AutoRefresh", "AutoRefreshIntervalInSeconds", "BrowserWidth", "BrowserHeight", "CustomUserAgentString" }, advanced);

            // Without a category, hidden properties as well as AutoFillMapping and
            // PermissionGroups are left out, and the list is ordered by
            // PropertyInfo.CompareFunction.
            var all = web.GetAllPropertyNames();
            Assert.DoesNotContain(all, p => p.IsHiddenProperty);
            Assert.DoesNotContain(all, p => p.Name == "AutoFillMapping" || p.Name == "PermissionGroups");
            for (int i = 1; i < all.Count; i++)
                Assert.True(PropertyInfo.CompareFunction(all[i - 1], all[i]) <= 0);

            // The second argument true limits the list to common properties: Name, URI and custom
            // fields are in, BrowserWidth is out, and General keeps just three.
            var common = web.GetAllPropertyNames("", true).Select(p => p.Name).ToList();
            Assert.Contains("Name", common);
            Assert.Contains("URI", common);
            Assert.Contains("CustomField11", common);
            Assert.DoesNotContain("BrowserWidth", common);
            Assert.Equal(new[] { "Name", "Description", "URI" }, web.GetAllPropertyNames("General", true).Select(p => p.Name));
        }

        [Fact]
        public void TemporaryModeAndVariablesLeaveStoredValuesAlone()
        {
            var folder = Connections(out RoyalStore store, out DallaRex document);
            var web = TestStore.Add<RoyalWebConnection>(store, folder, "RoyalWebConnection", "Web");
            web.Description = "stored";

            // In temporary mode, writes go to a separate layer. After EndTemporaryMode the stored
            // value shows again, while TemporaryGet still reads the temporary value.
            web.BeginTemporaryMode(true);
            web.Description = "temporary";
            Assert.Equal("temporary", web.Description);
            web.EndTemporaryMode();
            Assert.Equal("stored", web.Description);
            Assert.Equal("stored", web.KeyValueStoreGet("Description"));
            Assert.Equal("temporary", web.TemporaryGet(() => web.Description));
            Assert.False(web.TemporaryMode);
            // TemporaryGet turns temporary mode off again even when the function throws, and it
            // lets the exception pass through.
            Assert.Throws<InvalidOperationException>(() => web.TemporaryGet<string>(() => throw new InvalidOperationException()));
            Assert.False(web.TemporaryMode);

            // Variables are substituted on read only: the getter resolves $HOST$ and $PORT$, while
            // the stored text keeps the tokens.
            web.VariableList = new Dictionary<string, string> { { "$HOST$", "srv1" }, { "$PORT$", "8080" } };
            web.URI = "https://$HOST$:$PORT$/";
            Assert.Equal("https://srv1:8080/", web.URI);
            Assert.Equal("https://$HOST$:$PORT$/", web.KeyValueStoreGet("URI"));
        }

        [Fact]
        public void VariablesFollowTheListOfTheMoment()
        {
            var folder = Connections(out RoyalStore store, out DallaRex document);
            var web = TestStore.Add<RoyalWebConnection>(store, folder, "RoyalWebConnection", "Web");
            web.VariableList = new Dictionary<string, string> { { "$HOST$", "alpha" } };
            web.URI = "$HOST$.corp";
            Assert.Equal("alpha.corp", web.URI);
            // Replacing the list changes the next read, and a null list returns the raw text.
            web.VariableList = new Dictionary<string, string> { { "$HOST$", "beta" } };
            Assert.Equal("beta.corp", web.URI);
            web.VariableList = null;
            Assert.Equal("$HOST$.corp", web.URI);
            // A plain value is stored as given.
            web.URI = "alpha.corp";
            Assert.Equal("alpha.corp", web.KeyValueStoreGet("URI"));
        }

        [Fact]
        public void ObjectReadsItsFolderValuesWhileInheriting()
        {
            var folder = Connections(out RoyalStore store, out DallaRex document);
            // The folder and the connection get different values for each field, so every read
            // shows which of the two was used.
            folder.CredentialMode = CredentialModes.DirectCredential;
            folder.CredentialUsername = "folderUser";
            folder.CredentialPassword = "folderPassword";
            folder.Notes = "folder notes";
            folder.Color = "#FF0000";
            folder.CustomField1 = "folder field";
            var connection = TestStore.Add<RoyalConnection>(store, folder, "RoyalSSHConnection", "Server");
            connection.CredentialMode = CredentialModes.DirectCredential;
            connection.CredentialUsername = "ownUser";
            connection.CredentialPassword = "ownPassword";
            connection.Notes = "own notes";
            connection.Color = "#00FF00";
            connection.CustomField1 = "own field";

            // With the FromParent flags set, the getters return the folder's values while the
            // connection's own values stay stored. Clearing the flags brings the own values back.
            connection.CredentialFormParent = connection.NotesFromParent = connection.ColorFromParent = connection.CustomField1FromParent = true;
            Assert.Equal("folderUser", connection.CredentialUsername);
            Assert.Equal("folderPassword", connection.CredentialPassword);
            Assert.Equal("folder notes", connection.Notes);
            Assert.Equal("#FF0000", connection.Color);
            Assert.Equal("folder field", connection.CustomField1);
            // The flag is stored under the key CredentialFromParent. ToLower makes the check
            // accept either casing of the boolean text.
            Assert.Equal("true", connection.KeyValueStoreGet("CredentialFromParent").ToLower());

            connection.CredentialFormParent = connection.NotesFromParent = connection.ColorFromParent = connection.CustomField1FromParent = false;
            Assert.Equal("ownUser", connection.CredentialUsername);
            Assert.Equal("ownPassword", connection.CredentialPassword);
            Assert.Equal("own notes", connection.Notes);
            Assert.Equal("#00FF00", connection.Color);
            Assert.Equal("own field", connection.CustomField1);
        }

        [Fact]
        public void PasswordsAreStoredEncrypted()
        {
            var store = TestStore.Create();
            var document = store.CreateNewDocument();
            var credential = Credential(store, document, "Admin", "admin", "secret");

            // The stored text is the encrypted form that TestStore.Encrypt produces, while the
            // property and the by-name getter return plain text. SetPropertyValueByName encrypts
            // as well.
            Assert.Equal(TestStore.Encrypt("secret"), credential.KeyValueStoreGet("Password"));
            Assert.Equal("secret", credential.Password);
            Assert.Equal("secret", credential.GetPropertyValueByName("Password"));
            Assert.True(credential.SetPropertyValueByName("Password", "other"));
            Assert.Equal(TestStore.Encrypt("other"), credential.KeyValueStoreGet("Password"));
            Assert.Equal("other", credential.Password);

            // A handler that cancels EncryptionRequested makes the next password write leave the
            // old value in place.
            store.EncryptionRequested += (sender, e) => e.Cancel = true;
            credential.Password = "refused";
            Assert.Equal("other", credential.Password);

            var settings = (RoyalApplicationSetting)store.CreateNewRoyalObjectByName("RoyalApplicationSetting");
            var names = settings.GetAllPasswordProperties().Select(p => p.Name).ToList();
            // Custom fields 11 to 20 and ProxyPassword are the password properties of application
            // settings. Both sides are sorted because their order is not under test.
            var expected = Enumerable.Range(11, 10).Select(i => "CustomField" + i).Append("ProxyPassword");
            Assert.Equal(expected.OrderBy(n => n), names.OrderBy(n => n));
        }

        [Fact]
        public void ConnectionCredentialInEachMode()
        {
            var folder = Connections(out RoyalStore store, out DallaRex document);
            var credential = Credential(store, document, "Shared", @"corp\shared", "sharedPassword");
            var connection = TestStore.Add<RoyalConnection>(store, folder, "RoyalSSHConnection", "Server");

            // Direct mode uses the connection's own user and password. EffectiveHasPassword is the
            // text Yes or No.
            connection.CredentialMode = CredentialModes.DirectCredential;
            connection.CredentialUsername = "own";
            connection.CredentialPassword = "ownPassword";
            var own = connection.GetEffectiveCredential();
            Assert.Equal("own", own.Username);
            Assert.Equal("ownPassword", own.Password);
            Assert.Equal("ownPassword", connection.EffectivePassword);
            Assert.Equal("Yes", connection.EffectiveHasPassword);

            // Predefined mode follows CredentialId to the credential object.
            connection.CredentialMode = CredentialModes.PredefinedCredential;
            connection.CredentialId = credential.ID;
            Assert.Equal(credential.ID, connection.GetEffectiveCredential().CredentialID);
            Assert.Equal(@"corp\shared", connection.EffectiveUsername);
            Assert.Equal("sharedPassword", connection.EffectivePassword);
            Assert.Equal("Yes", connection.EffectiveHasPassword);

            // With mode 4 set, the test expects the credential to be found through CredentialName.
            connection.CredentialMode = 4;
            connection.CredentialName = "Shared";
            Assert.Equal("sharedPassword", connection.GetEffectiveCredential().Password);
            Assert.Equal(@"corp\shared", connection.EffectiveUsername);

            // With CredentialFormParent set, the connection takes the folder's predefined
            // credential even though its own mode is direct.
            folder.CredentialMode = CredentialModes.PredefinedCredential;
            folder.CredentialId = credential.ID;
            connection.CredentialMode = CredentialModes.DirectCredential;
            connection.CredentialFormParent = true;
            Assert.Equal(credential.ID, connection.GetEffectiveCredential().CredentialID);
            Assert.Equal(@"corp\shared", connection.EffectiveUsername);
        }

        [Fact]
        public void HasPasswordFollowsTheParentCredential()
        {
            var folder = Connections(out RoyalStore store, out DallaRex document);
            folder.CredentialMode = CredentialModes.DirectCredential;
            folder.CredentialUsername = "ops";
            var connection = TestStore.Add<RoyalConnection>(store, folder, "RoyalSSHConnection", "Server");
            connection.CredentialMode = CredentialModes.DirectCredential;
            connection.CredentialPassword = "own";
            connection.CredentialFormParent = true;
            // Inheriting from a folder that has a user but no password gives an empty password and
            // No, even though the connection holds a password of its own.
            Assert.Equal("", connection.EffectivePassword);
            Assert.Equal("No", connection.EffectiveHasPassword);

            // Once the folder gets a password, the connection reports it.
            folder.CredentialPassword = "ops-pw";
            Assert.Equal("ops-pw", connection.EffectivePassword);
            Assert.Equal("Yes", connection.EffectiveHasPassword);
        }

        [Fact]
        public void TaskAndEndpointCredentials()
        {
            var store = TestStore.Create();
            var document = store.CreateNewDocument();
            var tasks = TestStore.Folder(document, "Tasks");
            var credential = Credential(store, document, "Shared", "shared", "sharedPassword");

            // In this test the command task uses modes 2, 3 and 4 for its own values, a credential
            // by ID, and a credential by name.
            var command = TestStore.Add<RoyalCommandTask>(store, tasks, "RoyalCommandTask", "Command");
            command.CredentialMode = 2;
            command.CredentialUsername = "commandUser";
            command.CredentialPassword = "commandPassword";
            Assert.Equal("commandUser", command.GetEffectiveCredential().Username);
            Assert.Equal("commandPassword", command.EffectivePassword);
            Assert.Equal("Yes", command.EffectiveHasPassword);
            command.CredentialMode = 3;
            command.CredentialId = credential.ID;
            Assert.Equal(credential.ID, command.GetEffectiveCredential().CredentialID);
            Assert.Equal("shared", command.EffectiveUsername);
            command.CredentialMode = 4;
            command.CredentialName = "Shared";
            Assert.Equal("sharedPassword", command.GetEffectiveCredential().Password);

            var keys = TestStore.Add<RoyalKeySequenceTask>(store, tasks, "RoyalKeySequenceTask", "Keys");
            // For the key-sequence task, the same three cases use modes 1, 2 and 3.
            keys.CredentialMode = 1;
            keys.CredentialUsername = "keysUser";
            keys.CredentialPassword = "keysPassword";
            Assert.Equal("keysPassword", keys.GetEffectiveCredential().Password);
            Assert.Equal("keysUser", keys.EffectiveUsername);
            Assert.Equal("Yes", keys.EffectiveHasPassword);
            keys.CredentialMode = 2;
            keys.CredentialId = credential.ID;
            Assert.Equal("sharedPassword", keys.EffectivePassword);
            keys.CredentialMode = 3;
            keys.CredentialName = "Shared";
            Assert.Equal(credential.ID, keys.GetEffectiveCredential().CredentialID);

            // The management endpoint has its own RoyalServer credential fields, with modes 1, 2
            // and 3 in the same three roles.
            var endpoint = TestStore.Add<RoyalManagementEndpoint>(store, tasks, "RoyalManagementEndpoint", "Endpoint");
            endpoint.RoyalServerCredentialMode = 1;
            endpoint.RoyalServerUsername = "endpointUser";
            endpoint.RoyalServerPassword = "endpointPassword";
            Assert.Equal("endpointUser", endpoint.GetEffectiveCredential().Username);
            Assert.Equal("endpointPassword", endpoint.EffectivePassword);
            Assert.Equal("Yes", endpoint.EffectiveHasPassword);
            endpoint.RoyalServerCredentialMode = 2;
            endpoint.RoyalServerCredentialID = credential.ID;
            Assert.Equal("shared", endpoint.EffectiveUsername);
            endpoint.RoyalServerCredentialMode = 3;
            endpoint.RoyalServerCredentialName = "Shared";
            Assert.Equal(credential.ID, endpoint.GetEffectiveCredential().CredentialID);
        }

        [Fact]
        public void CredentialNameSearchAsksTheCaller()
        {
            var folder = Connections(out RoyalStore store, out DallaRex document);
            var first = Credential(store, document, "Twin", "first", "p1");
            var second = Credential(store, document, "Twin", "second", "p2");
            var connection = TestStore.Add<RoyalConnection>(store, folder, "RoyalSSHConnection", "Server");
            // A name lookup with several matches or with none raises MultipleCredentials. The
            // handler can pick an ID, supply a user and password, or cancel.
            connection.CredentialMode = 4;
            RoyalEventArgs asked = null;
            bool cancel = false;
            store.MultipleCredentials += (sender, e) =>
            {
                asked = e;
                e.Cancel = cancel;
                // PromptReason tells the two cases apart: several matches expect a chosen ID,
                // while no match expects typed values.
                if (e.PromptReason == PromptReasons.MultipleCredsFound)
                    e.SelectedCredential = second.ID;
                else
                {
                    e.SelectedUsername = "typed";
                    e.SelectedPassword = "typedPassword";
                }
            };

            connection.CredentialName = "Twin";
            var chosen = connection.GetEffectiveCredential();
            Assert.Equal(PromptReasons.MultipleCredsFound, asked.PromptReason);
            // The event lists the IDs of all matching credentials.
            Assert.Equal(new[] { first.ID, second.ID }.OrderBy(g => g), asked.CredentialIDs.OrderBy(g => g));
            Assert.Equal(second.ID, chosen.CredentialID);
            Assert.Equal("p2", chosen.Password);

            connection.CredentialName = "Nobody";
            var typed = connection.GetEffectiveCredential();
            Assert.Equal(PromptReasons.NoCredFound, asked.PromptReason);
            Assert.Equal("typed", typed.Username);
            Assert.Equal("typedPassword", typed.Password);
            Assert.False(typed.Canceled);

            // Cancelling marks the result Canceled, whether no credential or several were found,
            // and a canceled result has an empty user name.
            cancel = true;
            Assert.True(connection.GetEffectiveCredential().Canceled);
            connection.CredentialName = "Twin";
            var canceled = connection.GetEffectiveCredential();
            Assert.True(canceled.Canceled);
            Assert.Equal(string.Empty, canceled.Username);
        }

        [Fact]
        public void CredentialByNameSkipsOtherObjectsOfThatName()
        {
            var folder = Connections(out RoyalStore store, out DallaRex document);
            // The connection shares the credential's name, yet the lookup lands on the credential,
            // so objects that are not credentials are passed over.
            var connection = TestStore.Add<RoyalConnection>(store, folder, "RoyalSSHConnection", "vault");
            Credential(store, document, "vault", "vaultUser", "vaultPassword");
            connection.CredentialMode = 4;
            connection.CredentialName = "vault";
            Assert.Equal("vaultUser", connection.GetEffectiveCredential().Username);
            Assert.Equal("vaultUser", connection.EffectiveUsername);
            Assert.Equal("vaultPassword", connection.EffectivePassword);
            Assert.Equal("Yes", connection.EffectiveHasPassword);

            var endpoint = TestStore.Add<RoyalManagementEndpoint>(store, TestStore.Folder(document, "Tasks"), "RoyalManagementEndpoint", "Endpoint");
            endpoint.RoyalServerCredentialMode = 3;
            endpoint.RoyalServerCredentialName = "vault";
            Assert.Equal("vaultUser", endpoint.EffectiveUsername);
            Assert.Equal("vaultPassword", endpoint.EffectivePassword);
        }

        [Fact]
        public void EffectivePermissionFollowsLevelAndGroups()
        {
            var folder = Connections(out RoyalStore store, out DallaRex document);
            var connection = TestStore.Add<RoyalConnection>(store, folder, "RoyalSSHConnection", "Server");
            // One group grants admin access and one denies access. The user starts at plain user
            // level and belongs to the admin group.
            var admins = new PermissionGroup { ID = Guid.NewGuid(), Type = PermissionGroupType.AdminAccess };
            var denied = new PermissionGroup { ID = Guid.NewGuid(), Type = PermissionGroupType.DeniedAccess };
            var user = store.CurrentUser;
            user.Level = UserPermissionLevel.User;
            user.Groups.Add(admins);

            // Each change below is followed by CalculateEffectiveUserPermission before the
            // CurrentUser members are read.
            connection.CalculateEffectiveUserPermission();
            Assert.Equal(UserPermission.UserLevel, connection.CurrentUserUserPermission);
            Assert.True(connection.CurrentUserHasUserPermission);
            Assert.False(connection.CurrentUserHasAdminPermission);

            // PermissionGroups holds group IDs as text, separated by ";" when there are several.
            connection.PermissionGroups = admins.ID.ToString();
            connection.CalculateEffectiveUserPermission();
            Assert.True(connection.CurrentUserHasAdminPermission);

            // A denied group wins over an admin group when both are listed, at user level and at
            // Admin level alike. With no groups listed, an Admin gets admin permission.
            user.Groups.Add(denied);
            connection.PermissionGroups = admins.ID + ";" + denied.ID;
            connection.CalculateEffectiveUserPermission();
            Assert.Equal(UserPermission.Denied, connection.CurrentUserUserPermission);
            Assert.False(connection.CurrentUserHasUserPermission);

            user.Level = UserPermissionLevel.Admin;
            connection.CalculateEffectiveUserPermission();
            Assert.Equal(UserPermission.Denied, connection.CurrentUserUserPermission);
            connection.PermissionGroups = string.Empty;
            connection.CalculateEffectiveUserPermission();
            Assert.True(connection.CurrentUserHasAdminPermission);

            // The RoyalAdmin level keeps admin permission even when a denied group is listed.
            user.Level = UserPermissionLevel.RoyalAdmin;
            connection.PermissionGroups = denied.ID.ToString();
            connection.CalculateEffectiveUserPermission();
            Assert.True(connection.CurrentUserHasAdminPermission);
        }

        [Fact]
        public void ConnectDisconnectAndCommandsRaiseEvents()
        {
            var folder = Connections(out RoyalStore store, out DallaRex document);
            var connection = TestStore.Add<RoyalConnection>(store, folder, "RoyalSSHConnection", "Server");
            var events = new List<string>();
            bool cancel = false;
            // Connecting and CommandExecuting can be canceled through e.Cancel. The cancel flag is
            // read each time the event fires, so flipping it later changes the outcome.
            store.ObjectConnecting += (sender, e) => { events.Add("connecting"); e.Cancel = cancel; };
            store.ObjectConnected += (sender, e) => events.Add("connected:" + connection.IsConnected);
            store.ObjectDisconnecting += (sender, e) => events.Add("disconnecting");
            store.ObjectDisconnected += (sender, e) => events.Add("disconnected:" + connection.IsConnected);
            store.CommandExecuting += (sender, e) => { events.Add("executing " + e.Command); e.Cancel = cancel; };
            store.CommandExecuted += (sender, e) => events.Add("executed " + e.Command);

            DateTime before = DateTime.Now;
            connection.Connect();
            Assert.True(connection.IsConnected);
            // Connecting a child also marks its folder connected.
            Assert.True(folder.IsConnected);
            Assert.True(connection.StartTime >= before);
            connection.PerformCommand("ping");
            connection.Disconnect();
            Assert.False(connection.IsConnected);
            Assert.True(connection.EndTime >= connection.StartTime);
            Assert.Equal(new[] { "connecting", "connected:True", "executing ping", "executed ping", "disconnecting", "disconnected:False" }, events);

            events.Clear();
            // When canceled, neither the connected nor the executed event follows, and the
            // connection stays disconnected.
            cancel = true;
            connection.Connect();
            connection.PerformCommand("reboot");
            Assert.False(connection.IsConnected);
            Assert.Equal(new[] { "connecting", "executing reboot" }, events);
        }

        [Fact]
        public void DuplicatesGetNewIdsAndFreeNames()
        {
            var folder = Connections(out RoyalStore store, out DallaRex document);
            var web = TestStore.Add<RoyalWebConnection>(store, folder, "RoyalWebConnection", "Web");
            web.URI = "https://example.org";
            web.BrowserWidth = 640;

            // The copy gets a new ID and no parent, keeps the property values, and has CreatedBy
            // expected to be tester.
            var copy = (RoyalWebConnection)web.DuplicateObject();
            Assert.NotEqual(web.ID, copy.ID);
            Assert.Equal(Guid.Empty, copy.ParentID);
            Assert.Equal("https://example.org", copy.URI);
            Assert.Equal(640, copy.BrowserWidth);
            Assert.Equal("tester", copy.CreatedBy);

            // FindDuplicateName returns the name unchanged when the folder has no object of that
            // name. Otherwise it appends " - Duplicate", then " - Duplicate 2", " - Duplicate 3"
            // and so on, taking the first name that is free. A name already ending in " -
            // Duplicate" is treated as its base, so it also gives " - Duplicate 2".
            Assert.Equal("New", "New".FindDuplicateName(folder));
            Assert.Equal("Web - Duplicate", "Web".FindDuplicateName(folder));
            copy.Name = "Web".FindDuplicateName(folder);
            folder.Add(copy, web.ID);
            Assert.Equal("Web - Duplicate 2", "Web".FindDuplicateName(folder));
            Assert.Equal("Web - Duplicate 2", "Web - Duplicate".FindDuplicateName(folder));
            TestStore.Add<RoyalWebConnection>(store, folder, "RoyalWebConnection", "Web - Duplicate 2");
            Assert.Equal("Web - Duplicate 3", "Web".FindDuplicateName(folder));

            var group = TestStore.Add<RoyalFolder>(store, folder, "RoyalFolder", "Group");
            var inner = TestStore.Add<RoyalConnection>(store, group, "RoyalSSHConnection", "Inner");
            TestStore.Add<RoyalConnection>(store, group, "RoyalSSHConnection", "Second");
            var groupCopy = (RoyalFolder)group.DuplicateObject();
            // Duplicating a folder copies its children with new IDs and parents them to the copy,
            // while the original folder keeps its two children.
            folder.Add(groupCopy, Guid.Empty);
            var children = groupCopy.GetChildren(false);
            Assert.Equal(new[] { "Inner", "Second" }, children.Select(c => c.Name));
            Assert.All(children, c => Assert.Equal(groupCopy.ID, c.ParentID));
            Assert.DoesNotContain(children, c => c.ID == inner.ID);
            Assert.Equal(2, group.GetChildren(false).Count);
        }

        [Fact]
        public void WebAutoFillFallsBackToTheCredential()
        {
            var folder = Connections(out RoyalStore store, out DallaRex document);
            var credential = Credential(store, document, "Site", "user", "pw");
            // The credential's mapping includes a blank line that the result must leave out.
            credential.AutoFillMapping = new[] { "login=#user", " " };
            credential.RetryAutoFillUntilSuccess = true;
            var web = TestStore.Add<RoyalWebConnection>(store, folder, "RoyalWebConnection", "Web");
            web.CredentialMode = CredentialModes.PredefinedCredential;
            web.CredentialId = credential.ID;

            web.AutoFillMappingX = new[] { "field=#own" };
            // A connection with its own mapping uses that mapping and reports no credential; the
            // retry flag is then the connection's own, which is false.
            Assert.Equal(new[] { "field=#own" }, web.GetAutoFillMappings(out CredentialInfo info, out RoyalCredential used));
            Assert.Null(used);
            Assert.False(web.GetRetryAutoFillUntilSuccess());

            // Mappings made only of blanks count as none. The credential's non-blank lines, the
            // credential itself and its ID are returned, along with its retry flag.
            web.AutoFillMappingX = new[] { "", "  " };
            Assert.Equal(new[] { "login=#user" }, web.GetAutoFillMappings(out info, out used));
            Assert.Same(credential, used);
            Assert.Equal(credential.ID, info.CredentialID);
            Assert.True(web.GetRetryAutoFillUntilSuccess());
        }

        [Fact]
        public void CustomImagesSerializeAndSurviveSaveAndLoad()
        {
            // A serialize and deserialize round trip keeps the image data and the size.
            var image = RoyalCustomImage.Deserialize(new RoyalCustomImage("R0lGOD", 32).Serialize());
            Assert.Equal("R0lGOD", image.ImageData);
            Assert.Equal(32, image.Size);
            var strings = RoyalCustomImage.CustomImageListToStringArray(new[] { new RoyalCustomImage("a", 16), new RoyalCustomImage("b", 24) });
            // An item that is not XML is skipped, and null input gives an empty list.
            var images = RoyalCustomImage.CustomImageListFromStringArray(strings.Concat(new[] { "not xml" }).ToArray());
            Assert.Equal(new[] { "a:16", "b:24" }, images.Select(i => i.ImageData + ":" + i.Size));
            Assert.Empty(RoyalCustomImage.CustomImageListFromStringArray(null));

            var folder = Connections(out RoyalStore store, out DallaRex document);
            var connection = TestStore.Add<RoyalConnection>(store, folder, "RoyalSSHConnection", "Server");
            Assert.False(connection.HasCustomImage);
            // SetCustomImage stores one image, which GetCustomImage() and CustomImage both return;
            // there is no size-32 image yet.
            connection.SetCustomImage("icon16");
            Assert.True(connection.HasCustomImage);
            Assert.Equal("icon16", connection.GetCustomImage().ImageData);
            Assert.Equal("icon16", connection.CustomImage);
            Assert.Null(connection.GetCustomImage(32));
            // Both sizes survive saving the document and loading it into another store, and
            // CustomImage returns the size-16 one.
            connection.SetCustomImages(new[] { new RoyalCustomImage("small", 16), new RoyalCustomImage("large", 32) });

            string file = Path.Combine(TestStore.TempFolder(), "images.rtsz");
            store.SaveDocument(document, file);
            var loadedStore = TestStore.Create();
            loadedStore.LoadDocument(file);
            var loaded = loadedStore.GetObjectByID(connection.ID);
            Assert.Equal("small", loaded.GetCustomImage(16).ImageData);
            Assert.Equal("large", loaded.GetCustomImage(32).ImageData);
            Assert.Equal("small", loaded.CustomImage);
        }

        [Fact]
        public void TokenResolverReplacesAndLetsHandlersVeto()
        {
            // GetTokens returns the names between pairs of the delimiter. It skips the empty pair,
            // the name with a space and the delimiter that is never closed.
            Assert.Equal(new[] { "A", "B" }, TokenResolver.GetTokens("$A$ and $$ $B$ $c d$ $open", '$'));

            var resolver = new TokenResolver();
            // The Secret token carries a policy name, and the BeforeResolveToken handler cancels
            // any token with that name.
            resolver.ReplacementValues = new List<TokenInfoType> { new TokenInfoType("Host", "srv"), new TokenInfoType("Secret", "pw", "DoNotAllowRevealPasswords") };
            var resolved = new List<string>();
            resolver.BeforeResolveToken += (sender, e) => e.Cancel = e.TokenData.PolicyName == "DoNotAllowRevealPasswords";
            resolver.AfterResolveToken += (sender, e) => resolved.Add(e.TokenData.PropertyName);
            // A canceled token stays as its text and is noted in LogMessage. "$$Host$$" comes out
            // as the literal "$Host$", and AfterResolveToken fires only for the one resolved Host.
            Assert.Equal("srv $Secret$ $Host$", resolver.Resolve("$Host$ $Secret$ $$Host$$"));
            Assert.Equal(new[] { "Host" }, resolved);
            Assert.Contains("DoNotAllowRevealPasswords: Secret", resolver.LogMessage);
        }

        [Fact]
        public void ResolveTokensReadsObjectsAndCredentials()
        {
            var folder = Connections(out RoyalStore store, out DallaRex document);
            var connection = TestStore.Add<RoyalConnection>(store, folder, "RoyalSSHConnection", "Server");
            connection.URI = "host1";
            connection.CredentialMode = CredentialModes.DirectCredential;
            connection.CredentialUsername = @"corp\bob";
            connection.CredentialPassword = "pw";
            connection.CustomField11 = "hidden";
            var other = TestStore.Add<RoyalConnection>(store, folder, "RoyalSSHConnection", "Other");

            // ResolveTokens reads object properties, even password custom fields. It splits the
            // effective user at the backslash into domain and user, takes $this.Name$ from the
            // third argument, and leaves unknown tokens as they are.
            Assert.Equal(@"host1 corp\bob corp bob pw Other hidden $Unknown$",
                "$URI$ $EffectiveUsername$ $EffectiveUserdomain$ $EffectiveUsernameWithoutDomain$ $EffectivePassword$ $this.Name$ $CustomField11$ $Unknown$".ResolveTokens(connection, null, other));

            string logged = null;
            // A given CredentialInfo replaces the connection's own user name. The before-handler
            // vetoes the password by its policy, and the unknown token is reported through the log
            // action.
            var given = new CredentialInfo(@"dom\given", "givenPw", "", "");
            var vetoed = "$EffectivePassword$/$EffectiveUsername$/$URI$/$Missing$".ResolveTokens(connection, given,
                logAction: (sender, e) => logged = e.ResolverMessage,
                beforeAction: (sender, e) => e.Cancel = e.TokenData.PolicyName == "DoNotAllowRevealPasswords");
            Assert.Equal(@"$EffectivePassword$/dom\given/host1/$Missing$", vetoed);
            Assert.Contains("Missing", logged);
        }

        [Fact]
        public void BrowserCredentialJsonCarriesTheCredentialAndItsPlace()
        {
            var store = TestStore.Create();
            var document = store.CreateNewDocument();
            document.Name = "Vault";
            var credential = Credential(store, document, "Mail", "me@example.org", "pw");
            credential.URL = "https://mail.example.org";
            credential.Description = "mail login";
            credential.SetCustomImage("mailicon");

            // Serializing through Json.NET shows what the browser credential carries: identity,
            // user, URL, description, image, and the document and parent folder it sits in, but no
            // Password key.
            var json = JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(new BrowserPluginCredential(credential)));

            Assert.Equal(credential.ID, (Guid)json["ID"]);
            Assert.Equal("Mail", (string)json["Name"]);
            Assert.Equal("me@example.org", (string)json["UserName"]);
            Assert.Equal("https://mail.example.org", (string)json["URL"]);
            Assert.Equal("mail login", (string)json["Description"]);
            Assert.Equal("mailicon", (string)json["CustomImage"]);
            Assert.Equal(document.ID, (Guid)json["DocumentID"]);
            Assert.Equal("Vault", (string)json["DocumentName"]);
            Assert.Equal("Credentials", (string)json["ParentName"]);
            Assert.False(json.ContainsKey("Password"));
        }

        [Fact]
        public void TypeNamesComeFromTheClassConstants()
        {
            // The names come from constants on each class, and a type without them gives an empty
            // string.
            Assert.Equal("RoyalWebConnection", typeof(RoyalWebConnection).RoyalObjectTypeName());
            Assert.Equal("Web Page Connection", typeof(RoyalWebConnection).RoyalObjectTypeFullName());
            Assert.Equal("Web Page", typeof(RoyalWebConnection).RoyalObjectTypeShortName());
            Assert.Equal(string.Empty, typeof(string).RoyalObjectTypeName());
        }

        [Fact]
        public void ConnectionsOf001HaveDisplayTypeNames()
        {
            var store = TestStore.Create();
            // A document created with true and then checked by VerifyApplicationDocument provides
            // default connections named after their full type names.
            store.CreateNewDocument(true);
            store.VerifyApplicationDocument();

            Assert.Equal("RDP Connection", store.DefaultRoyalRDSConnection.Name);
            Assert.Equal("SSH Connection", store.DefaultRoyalSSHConnection.Name);
            Assert.Equal("VNC Connection", store.DefaultRoyalVNCConnection.Name);
            Assert.Equal("RDP", store.DefaultRoyalRDSConnection.ObjectTypeShort);
            Assert.Equal(new[] { "RoyalSSHConnection", "SSH Connection", "SSH" }, new[] { typeof(RoyalSSHConnection).RoyalObjectTypeName(), typeof(RoyalSSHConnection).RoyalObjectTypeFullName(), typeof(RoyalSSHConnection).RoyalObjectTypeShortName() });
            Assert.Equal(new[] { "RoyalVNCConnection", "VNC Connection", "VNC" }, new[] { typeof(RoyalVNCConnection).RoyalObjectTypeName(), typeof(RoyalVNCConnection).RoyalObjectTypeFullName(), typeof(RoyalVNCConnection).RoyalObjectTypeShortName() });
            Assert.Equal("RDP Connection", typeof(RoyalRDSConnection).RoyalObjectTypeFullName());
        }
    }
}
