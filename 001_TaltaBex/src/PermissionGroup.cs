using System;

namespace TaltaBex
{
    /// <summary>
    /// Type and ID have getters only and nothing shown assigns them.
    /// </summary>
    public class PermissionGroup
    {
        private PermissionGroupType _type;
        private Guid _id;
        private string _name;

        public PermissionGroupType Type
        {
            get { return _type; }
        }
        public Guid ID
        {
            get { return _id; }
        }
    }
}
