using System.Collections.Generic;

namespace TaltaBex
{
    /// <summary>
    /// Level can be set; Groups has a getter only and is a list created with the user that callers
    /// change in place.
    /// </summary>
    public class User
    {
        private List<PermissionGroup> _groups = new List<PermissionGroup>();
        private string _login;
        private string _passwordHash;
        private UserPermissionLevel _level;

        public UserPermissionLevel Level
        {
            get { return _level; }
            set { _level = value; }
        }
        public string Login
        {
            get { return _login; }
            set { _login = value; }
        }
        public string PasswordHash
        {
            get { return _passwordHash; }
            set { _passwordHash = value; }
        }
        public List<PermissionGroup> Groups
        {
            get { return _groups; }
        }
    }
}
