using System;

namespace TaltaBex
{
    /// <summary>
    /// Type and ID are set by the caller that builds the group.
    /// </summary>
    public class PermissionGroup
    {
        private PermissionGroupType _type;
        private Guid _id;
        private string _name;

        public PermissionGroupType Type
        {
            get { return _type; }
            set { _type = value; }
        }
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
