/*
 * Defines an entry that refers to another stored object by its Guid instead of holding settings of
 * its own. The referenced ID is a RoyalProperty created in the constructor. Each call to
 * GetLinkedObject looks the ID up again in the store, so CanHaveChildren follows whatever object
 * the ID currently resolves to.
 */
using System;

namespace TaltaBex
{
    #region RoyalLink
    public class RoyalLink : RoyalBase
    {
        #region Variables

        public const string ObjectTypeName = "RoyalLink";
        private RoyalProperty<Guid> _linkedObject;
        #endregion

        #region Constructors

        public RoyalLink(RoyalStore royalStore)
            : base(royalStore)
        {
            // Created before the empty InitializeProperties call, so LinkedObject is usable as
            // soon as the constructor returns.
            _linkedObject = new RoyalProperty<Guid>(this, "LinkedObject", false);
            _linkedObject.DefaultValue = Guid.Empty;

            InitializeProperties();
        }
        #endregion

        #region Public Methods
        protected RoyalBase GetLinkedObject()
        {
            // Nothing is cached: the store is asked on every call, so a change to LinkedObject
            // takes effect on the next read.
            return GetStore().GetObjectByID(_linkedObject.Value);
        }
        #endregion
        #region Properties
        public Guid LinkedObject
        {
            get { return _linkedObject.Value; }
            set
            {
                _linkedObject.Value = value;
            }
        }

        public override Boolean CanHaveChildren
        {
            // Relies on the ID resolving to an object in the store; the link reports the target's
            // answer instead of one of its own.
            get { return GetLinkedObject().CanHaveChildren; }
        }

        public override string ObjectType
        {
            get { return ObjectTypeName; }
        }

        public override string ObjectTypeHirachy
        {
            get { return base.ObjectTypeHirachy + "/" + ObjectTypeName; }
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
    #endregion
}
