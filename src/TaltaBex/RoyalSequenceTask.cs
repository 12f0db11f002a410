/*
 * Defines a task type that adds no settings on top of RoyalTask. It differs only in its type key,
 * its hierarchy path segment and the fixed texts it shows in list columns.
 */
namespace TaltaBex
{
    #region RoyalSequenceTask
    public class RoyalSequenceTask : RoyalTask
    {
        #region Variables

        public const string ObjectTypeName = "RoyalSequenceTask";
        #endregion

        #region Constructors

        public RoyalSequenceTask(RoyalStore royalStore)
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
        protected override string ListInfoURIString
        {
            get
            {
                // Fixed text, not derived from any setting, shown in the URI column for every
                // sequence task.
                return "Not yet defined";
            }
        }
        protected override string ListInfoObjectType
        {
            get
            {
                return "Sequence Task";
            }
        }
        #endregion
        #region Override Properties
        #endregion
        #region Private Methods
        /// <summary>
        /// Empty, because all stored settings of a sequence task come from RoyalTask.
        /// </summary>
        private void InitializeProperties()
        {
        }
        #endregion
    }
    #endregion
}
