using System;
using System.Xml.Serialization;

namespace TaltaBex
{
    /// <summary>
    /// Base for document items that hold configuration rather than connections. It cannot hold
    /// children, cannot be connected and cannot be sorted, but it can be edited.
    /// </summary>
    /// <remarks>
    /// Base for leaf entries that can be edited but cannot connect, cannot hold children and are
    /// never reported as connected.
    /// </remarks>
    public partial class RoyalConfigElement : RoyalBase
    {
        #region Constants

        public const string ObjectTypeName = "RoyalConfigElement";
        public const string ObjectTypeFullName = "Configuration Element";
        public const string ObjectTypeShortName = "Config Element";

        #endregion

        #region Public Constructors

        public RoyalConfigElement(RoyalStore royalStore) : base(royalStore)
        {
            this.InitializeProperties();
        }

        #endregion

        #region Public Properties

        public override String ObjectType
        {
            get { return ObjectTypeName; }
        }

        public override String ObjectTypeFull
        {
            get { return ObjectTypeFullName; }
        }

        public override String ObjectTypeShort
        {
            get { return ObjectTypeShortName; }
        }

        public override String ObjectTypeHirachy
        {
            // Subclasses append their own segment to this path.
            get { return base.ObjectTypeHirachy + "/RoyalConfigElement"; }
        }





        /// <summary>Determines whether the connection can have other connections added to it.</summary>
        public override Boolean CanAddConnection { get { return false; } }

        /// <summary>Determines whether the connection can have folders added to it.</summary>
        public override Boolean CanAddFolder { get { return false; } }

        /// <summary>Determines whether the connection can have config elements added to it.</summary>
        public override Boolean CanAddConfigElement { get { return false; } }

        /// <summary>Determines if AdvancedEdit mode is allowed.</summary>
        public override Boolean CanAdvancedEdit { get { return true; } }

        /// <summary>Determines if a connect function is allowed for this connection.</summary>
        public override Boolean CanConnect { get { return false; } }

        /// <summary>Determines if the connection can be deleted.</summary>
        public override Boolean CanDelete 
        {
            get
            {
                // Items that are the default setting or a plugin override keep a fixed identity.
                // Delete, duplicate and rename are all refused for them by the same test.
                if (this.IsDefaultSetting || this.IsPluginOverride)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>Determines if the connection can be duplicated.</summary>
        public override Boolean CanDuplicate
        {
            get
            {
                if (this.IsDefaultSetting || this.IsPluginOverride)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>Determines if you can edit properties of this object or not.</summary>
        public override Boolean CanEdit { get { return true; } }

        /// <summary>Determines whether the connection can have children as defined in the base class.</summary>
        public override Boolean CanHaveChildren { get { return false; } }

        /// <summary>Determines if the connection can be renamed.</summary>
        public override Boolean CanRename
        {
            get
            {
                if (this.IsDefaultSetting || this.IsPluginOverride)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>Determines whether the connection can be sorted.</summary>
        public override Boolean CanSort { get { return false; } }





        /// <summary>This object has not childs</summary>
        public override Boolean HasChildren { get { return false; } }

        /// <summary>
        /// Overridden only to return the base value, which leaves behaviour unchanged.
        /// </summary>
        public override Boolean HasSibling { get { return base.HasSibling; } }

        /// <summary>Gets or sets a flag indicating if this object is connected or not.</summary>
        public override Boolean IsConnected { get { return false; } set { base.IsConnected = value; } }
        
        #endregion

        #region Property Methods

        /// <summary>
        /// There are no settings of its own. Subclasses create theirs in their own
        /// InitializeProperties.
        /// </summary>
        private void InitializeProperties()
        {

        }

        #endregion
    }
}
