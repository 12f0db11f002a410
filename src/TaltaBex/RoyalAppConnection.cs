/*
 * Declares the external application connection type. Its constants feed the ObjectType overrides,
 * and ObjectTypeHirachy appends its own name to the path from RoyalConnection.
 */
using System;

namespace TaltaBex
{
    /// <summary>
    /// Connection item that starts an external application. It has no settings of its own beyond
    /// those of RoyalConnection.
    /// </summary>
    public class RoyalAppConnection : RoyalConnection
    {
        #region Constants

        /// <summary>
        /// Equals the class name, which DocumentTests checks for every type created through
        /// CreateNewRoyalObjectByName.
        /// </summary>
        public const string ObjectTypeName = "RoyalAppConnection";
        public const string ObjectTypeFullName = "External Application";
        public const string ObjectTypeShortName = "Application";

        #endregion

        #region Public Constructors

        public RoyalAppConnection(RoyalStore royalStore) : base(royalStore)
        {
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
            // For example, the base path followed by "/RoyalAppConnection".
            get { return base.ObjectTypeHirachy + "/RoyalAppConnection"; }
        }

        #endregion
    }
}
