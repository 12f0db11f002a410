/*
 * Defines the common base for tasks: it adds two favourite-task flags to RoyalConfigElement and
 * extends the type key and hierarchy path. Its constructor creates both flags before a subclass
 * constructor body runs. Subclasses such as RoyalCommandTask and RoyalSequenceTask can therefore
 * rely on the flags being present.
 */
namespace TaltaBex
{
    #region RoyalTask
    public class RoyalTask : RoyalConfigElement
    {
        #region Variables

        public const string ObjectTypeName = "RoyalTask";
        private RoyalProperty<bool> _NoConfirmationRequired;
        private RoyalProperty<bool> _ShowInFavoriteTasks;
        #endregion

        #region Constructors

        public RoyalTask(RoyalStore royalStore)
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

        protected override string ListInfoObjectType
        {
            // Subclasses replace this label, as the command and sequence tasks do.
            get
            {
                return "Task";
            }
        }

        public bool NoConfirmationRequired
        {
            get { return _NoConfirmationRequired.Value; }
            set
            {
                _NoConfirmationRequired.Value = value;
            }
        }
        public bool ShowInFavoriteTasks
        {
            get { return _ShowInFavoriteTasks.Value; }
            set
            {
                _ShowInFavoriteTasks.Value = value;
            }
        }
        #endregion
        #region Override Properties
        #endregion
        #region Private Methods
        /// <summary>
        /// Both flags sit in the Favorite Task group, ShowInFavoriteTasks at 10 and
        /// NoConfirmationRequired at 20, and both default to false. The method is private, so a
        /// subclass's own InitializeProperties does not replace it; both run, this one first.
        /// </summary>
        private void InitializeProperties()
        {
            _ShowInFavoriteTasks = new RoyalProperty<bool>(this, "ShowInFavoriteTasks", false);
            _ShowInFavoriteTasks.DefaultValue = false;
            _ShowInFavoriteTasks.Category = "Favorite Task";
            _ShowInFavoriteTasks.FriendlyName = "Show in Favorite Tasks";
            _ShowInFavoriteTasks.SortOrder = 10;


            _NoConfirmationRequired = new RoyalProperty<bool>(this, "NoConfirmationRequired", false);
            _NoConfirmationRequired.DefaultValue = false;
            _NoConfirmationRequired.Category = "Favorite Task";
            _NoConfirmationRequired.FriendlyName = "No confirmation required";
            _NoConfirmationRequired.SortOrder = 20;


        }
        #endregion
    }
    #endregion
}
