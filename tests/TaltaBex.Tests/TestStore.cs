using System;
using System.Text;
using TaltaBex;

namespace TaltaBex.Tests
{
    /// <summary>
    /// Builds a store as a caller does: a logged-in user and the caller's encryption handlers.
    /// The "encryption" is a reversible marker so tests can see what is stored.
    /// </summary>
    internal static class TestStore
    {
        public const string Prefix = "enc:";

        public static RoyalStore Create(string user = "tester")
        {
            var store = new RoyalStore();
            store.LoginUser(user, "hash");
            store.EncryptionRequested += (sender, e) => e.EncryptedValue = Encrypt(e.DecryptedValue);
            store.DecryptionRequested += (sender, e) => e.DecryptedValue = Decrypt(e.EncryptedValue);
            return store;
        }

        public static string Encrypt(string plain)
        {
            return string.IsNullOrEmpty(plain) ? plain : Prefix + Convert.ToBase64String(Encoding.UTF8.GetBytes(plain));
        }

        public static string Decrypt(string stored)
        {
            return string.IsNullOrEmpty(stored) || !stored.StartsWith(Prefix) ? stored : Encoding.UTF8.GetString(Convert.FromBase64String(stored.Substring(Prefix.Length)));
        }

        /// <summary>
        /// The first child folder of a new workspace with the given name (Connections, Credentials
        /// or Tasks).
        /// </summary>
        public static RoyalFolder Folder(DallaRex document, string name)
        {
            foreach (RoyalBase child in document.GetChildren(false))
            {
                if (child is RoyalFolder && child.Name == name)
                    return (RoyalFolder)child;
            }
            return null;
        }

        public static T Add<T>(RoyalStore store, RoyalFolder folder, string typeName, string name) where T : RoyalBase
        {
            var royalObject = (T)store.CreateNewRoyalObjectByName(typeName);
            royalObject.Name = name;
            folder.Add(royalObject, Guid.Empty);
            return royalObject;
        }

        public static string TempFolder()
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "TaltaBexTests", Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(path);
            return path;
        }
    }
}
