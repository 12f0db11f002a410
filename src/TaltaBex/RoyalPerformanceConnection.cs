/*
 * Declares the performance view connection type. It is built like RoyalAppConnection: constants
 * feed the ObjectType overrides, and the type name is appended to the inherited hierarchy path.
 */
using System;

namespace TaltaBex
{
    /// <summary>
    /// Connection item that shows the performance of a machine. It has no settings of its own beyond
    /// those of RoyalConnection.
    /// </summary>
    public class RoyalPerformanceConnection : RoyalConnection
    {
        #region Constants

        /// <summary>
        /// Equals the class name, which DocumentTests checks for every type created by name.
        /// </summary>
        public const string ObjectTypeName = "RoyalPerformanceConnection";
        public const string ObjectTypeFullName = "Performance View";
        public const string ObjectTypeShortName = "Performance";

        #endregion

        #region Public Constructors

        public RoyalPerformanceConnection(RoyalStore royalStore) : base(royalStore)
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
            // For example, the base path followed by "/RoyalPerformanceConnection".
            get { return base.ObjectTypeHirachy + "/RoyalPerformanceConnection"; }
        }

        #endregion
    }
}
