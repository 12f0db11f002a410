/*
 * Holds a username, password, key file path and passphrase, built either from plain values or from
 * a RoyalCredential, whose ID is kept as CredentialID; only the value constructor can set
 * Canceled.
 */
using System;

namespace TaltaBex
{
    public class CredentialInfo
    {
        public string Username { get; private set; }

        public string Password { get; private set; }

        public string Keyfile { get; private set; }

        public string Passphrase { get; private set; }

        public Guid CredentialID { get; private set; }
        public bool Canceled { get; private set; }

        public string KeyfileWithExpandedEnvironmentVariables
        {
            // Expanded on every read, so %NAME% references in the stored path resolve against the
            // current environment; a null Keyfile makes ExpandEnvironmentVariables throw
            // ArgumentNullException.
            get { return Environment.ExpandEnvironmentVariables(Keyfile); }
        }

        /// <summary>
        /// Leaves CredentialID at its default value, because only the RoyalCredential constructor
        /// assigns it.
        /// </summary>
        public CredentialInfo(string username, string password, string keyfile, string passphrase, bool canceled = false)
        {
            Username = username;
            Password = password;
            Keyfile = keyfile;
            Passphrase = passphrase;
            Canceled = canceled;
        }

        /// <summary>
        /// Maps PrivateKeyPath to Keyfile and always passes false for Canceled.
        /// </summary>
        public CredentialInfo(RoyalCredential credential)
            :this(credential.UserName,credential.Password,credential.PrivateKeyPath,credential.Passphrase,false)
        {
            CredentialID = credential.ID;
        }

    }
}
