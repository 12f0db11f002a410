/*
 * Runs a save-and-reload round trip. Main builds a workspace in one store, fills its default
 * folders with a folder, two connections and a credential, and saves it to the file given as the
 * only argument. It then loads that file into a second store and prints the tree. Both stores come
 * from NewStore, whose encryption and decryption handlers route stored values through Crypt, so
 * the loading store can read what the saving store wrote.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using TaltaBex;

namespace TaltaBex.Example
{
    /// <summary>
    /// Builds a workspace with a folder, two connections and a credential, saves it to the file
    /// named on the command line, loads it into a second store and prints the loaded tree.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exactly one argument, the target file, is accepted. Any other count prints the usage
            // line and returns 2, while a finished run returns 0.
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: example <file>");
                return 2;
            }
            // The full path lets Path.GetDirectoryName below yield a folder even for a bare file
            // name, so the log file lands beside the saved document.
            string fileName = Path.GetFullPath(args[0]);

            // Each entry added to the compound goes to both a console store and a file store set
            // to LoggingMode.OnExit; log.Save(true) is called only after the last entry.
            var log = new RoyalLogStoreCompound();
            log.LogStores.Add(new RoyalLogStoreConsole(false));
            log.LogStores.Add(new RoyalLogStoreFile { LogFilePath = Path.GetDirectoryName(fileName), LogFileName = "example.rtsl", SaveToFileMode = LoggingMode.OnExit });

            var store = NewStore();
            DallaRex document = store.CreateNewDocument();
            document.Name = "Example";
            // The first default child is taken as the Connections folder; the cast throws if index
            // 0 is not a RoyalFolder.
            RoyalFolder connections = (RoyalFolder)document.GetChildren(false)[0];

            var servers = (RoyalFolder)store.CreateNewRoyalObjectByName("RoyalFolder");
            servers.Name = "Servers";
            connections.Add(servers, Guid.Empty);

            var desktop = (RoyalRDSConnection)store.CreateNewRoyalObjectByName("RoyalRDSConnection");
            desktop.Name = "Build server";
            desktop.URI = "build.example.org";
            servers.Add(desktop, Guid.Empty);

            var web = (RoyalWebConnection)store.CreateNewRoyalObjectByName("RoyalWebConnection");
            web.Name = "Wiki";
            web.URI = "https://wiki.example.org";
            // Passes the desktop connection's ID where the other adds pass Guid.Empty, so the web
            // connection is placed relative to that sibling.
            servers.Add(web, desktop.ID);

            var credential = (RoyalCredential)store.CreateNewRoyalObjectByName("RoyalCredential");
            credential.Name = "Administrator";
            credential.UserName = "admin";
            credential.Password = "s3cret!";
            ((RoyalFolder)document.GetChildren(false)[1]).Add(credential, Guid.Empty);
            log.Add("Created " + document.Name + " with " + store.GetConnectionCount() + " connections");

            store.SaveDocument(document, fileName);
            log.Add("Saved " + fileName);

            // A separate store loads the file, so what gets printed comes from the file rather
            // than from the objects built above.
            var loadingStore = NewStore();
            DallaRex loaded = loadingStore.LoadDocument(fileName);
            log.Add("Loaded " + loaded.Name);
            Print(loaded, 0);
            log.Save(true);
            return 0;
        }

        private static RoyalStore NewStore()
        {
            var store = new RoyalStore();
            store.LoginUser("example", string.Empty);
            // Every store NewStore returns gets both handlers, so a value encrypted while saving
            // in one store decrypts while loading in another.
            store.EncryptionRequested += (sender, e) => e.EncryptedValue = Crypt(e.DecryptedValue, true);
            store.DecryptionRequested += (sender, e) => e.DecryptedValue = Crypt(e.EncryptedValue, false);
            return store;
        }

        /// <summary>
        /// AES with a key derived from a fixed passphrase: the library leaves the choice to its
        /// caller.
        /// </summary>
        private static string Crypt(string value, bool encrypt)
        {
            // Null and empty values are returned as they are, without being encrypted or
            // base64-decoded.
            if (string.IsNullOrEmpty(value))
                return value;
            using (Aes aes = Aes.Create())
            {
                // The key is derived again with PBKDF2-SHA256 on each call, and its 32 bytes make
                // this AES-256. Encryption returns the CBC ciphertext as base64, and decryption
                // reverses those steps.
                aes.Key = Rfc2898DeriveBytes.Pbkdf2("example passphrase", new byte[16], 10000, HashAlgorithmName.SHA256, 32);
                aes.IV = new byte[16];
                if (encrypt)
                    return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV));
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(value), aes.IV));
            }
        }

        private static void Print(RoyalFolder folder, int depth)
        {
            // A folder prints as its name plus a slash after depth*2 spaces, then recurses one
            // level deeper. At depth 1 a leaf line starts with 4 spaces and reads name (type),
            // followed by the URI or user name and password where present.
            Console.WriteLine(new string(' ', depth * 2) + folder.Name + "/");
            foreach (RoyalBase child in folder.GetChildren(false))
            {
                if (child is RoyalFolder)
                {
                    Print((RoyalFolder)child, depth + 1);
                    continue;
                }
                string line = new string(' ', depth * 2 + 2) + child.Name + " (" + child.ObjectType + ")";
                if (child is RoyalConnection)
                    line += " " + ((RoyalConnection)child).URI;
                if (child is RoyalCredential)
                    line += " " + ((RoyalCredential)child).UserName + " / " + ((RoyalCredential)child).Password;
                Console.WriteLine(line);
            }
        }
    }
}
