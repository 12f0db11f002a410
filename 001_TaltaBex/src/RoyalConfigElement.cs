using System;

namespace TaltaBex
{
    /// <summary>
    /// Base for leaf entries that can be edited but cannot connect, cannot hold children and are
    /// never reported as connected.
    /// </summary>
    public class RoyalConfigElement : RoyalBase
    {
        #region Variables
        public const string ObjectTypeName = "RoyalConfigElement";
        #endregion
        #region Constructors
        public RoyalConfigElement(RoyalStore royalStore)
            : base(royalStore)
        {
            InitializeProperties();
        }
        #endregion
        #region Public Methods
        #endregion
        #region Properties
        public override string ObjectType
        {
            get { return ObjectTypeName; }
        }
        public override string ObjectTypeHirachy
        {
            get { return base.ObjectTypeHirachy + "/" + ObjectTypeName; }
        }
        public override Boolean CanAddConnection
        {
            get
            {
                return false;
            }
        }
        public override Boolean CanAddFolder
        {
            get
            {
                return false;
            }
        }
        public override Boolean CanAddConfigElement
        {
            get
            {
                return false;
            }
        }
        public override Boolean CanAdvancedEdit
        {
            get
            {
                return true;
            }
        }
        public override Boolean CanConnect
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Template entries cannot be deleted, duplicated or renamed; any other entry can.
        /// </summary>
        public override Boolean CanDelete
        {
            get
            {
                if (IsTemplate) return false;
                else return true;
            }
        }
        public override Boolean CanDuplicate
        {
            get
            {
                if (IsTemplate) return false;
                else return true;
            }
        }
        public override Boolean CanEdit
        {
            get { return true; }
        }
        public override Boolean CanHaveChildren
        {
            get { return false; }
        }
        public override Boolean CanRename
        {
            get
            {
                if (IsTemplate) return false;
                else return true;
            }
        }
        public override Boolean CanSort
        {
            get { return false; }
        }
        public override Boolean HasChildren
        {
            get
            {
                return false;
            }
        }
        public override Boolean HasSibling
        {
            get
            {
                return base.HasSibling;
            }
        }
        /// <summary>
        /// The getter always returns false; the setter still passes the value to the base, so
        /// setting it does not change what this getter reports.
        /// </summary>
        public override Boolean IsConnected
        {
            get
            {
                return false;
            }
            set
            {
                base.IsConnected = value;
            }
        }
        #endregion
        #region Override Properties
        #endregion
        #region Private Methods
        private void InitializeProperties()
        {
        }
        #endregion
    }
}
