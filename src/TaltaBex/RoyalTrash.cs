/*
 * Defines the trash folder, a folder type that reports itself as trash, refuses delete, duplicate,
 * edit and rename, and sorts with a fixed key. GetTrash lists the IDs of everything under it.
 * TakeOutTheTrash removes entries older than the document's retention period in two passes: first
 * non-folder items, then folders that are empty by that point.
 */
using System;
using System.Collections.Generic;

namespace TaltaBex
{
    #region RoyalTrash
    public class RoyalTrash : RoyalFolder
    {
        #region Variables

        public const string ObjectTypeName = "RoyalTrash";

        #endregion

        #region Constructors

        public RoyalTrash(RoyalStore royalStore)
            : base(royalStore)
        {
            InitializeProperties();
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the IDs of every object under the trash, the trashed ones included; an empty
        /// trash gives an empty list, never null.
        /// </summary>
        public List<Guid> GetTrash()
        {
            List<Guid> Ids = new List<Guid>();

            foreach (RoyalBase Trash in GetChildren(true, ObjectScopes.IncludeTrashcan))
                Ids.Add(Trash.ID);
            return Ids;
        }

        public void TakeOutTheTrash() //Empty Trash
        {
            // Retention is read from the document in days, and an entry qualifies when Modified is
            // earlier than now minus that many days. Example: with 30, an item modified 40 days
            // ago is removed and one modified 10 days ago stays; with 0, any item modified before
            // now qualifies.
            int RetentionPeriod = GetDocument().DeletedObjectRetention;

                //Delete Content first
            List<RoyalBase> TrashContentToDelete = new List<RoyalBase>();

            // Candidates are collected first and deleted after the loop, so the store is not
            // changed while the children are being enumerated.
            foreach (RoyalBase Trash in GetChildren(true, ObjectScopes.IncludeTrashcan))
            {
                if ((Trash.Modified < System.DateTime.Now.AddDays(-RetentionPeriod) && !(Trash is RoyalFolder)))
                {    
                    TrashContentToDelete.Add(Trash);
                }
            }

            foreach (RoyalBase TrashToDelete in TrashContentToDelete)
            {
                GetStore().DeleteRoyalObject(TrashToDelete);
            }
            // The same list is reused for the folder pass, so it must be cleared first or the
            // items just deleted would be deleted again.
            TrashContentToDelete.Clear();

            //second, delete emtpy folders
            foreach(RoyalBase Trash in GetChildren(true, ObjectScopes.IncludeTrashcan))
            {
                // Folders are checked after the item pass, so a folder emptied by that pass can go
                // now. A folder whose only child is another old empty folder still counts that
                // child here and is removed only on a later call.
                if ((Trash.Modified < System.DateTime.Now.AddDays(-RetentionPeriod) && Trash is RoyalFolder && ((RoyalFolder)Trash).GetChildren(true, ObjectScopes.IncludeTrashcan).Count == 0))
                {
                    TrashContentToDelete.Add(Trash);
                }
            }


            foreach (RoyalBase TrashToDelete in TrashContentToDelete)
            {
                GetStore().DeleteRoyalObject(TrashToDelete);

            }
        }
        #endregion
        #region Properties
        public override Boolean IsTrash
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The trash itself cannot be deleted, duplicated, edited or renamed, only emptied through
        /// TakeOutTheTrash.
        /// </summary>
        public override Boolean CanDelete
        {
            get { return false; }
        }

        public override Boolean CanDuplicate
        {
            get { return false; }
        }

        public override Boolean CanEdit
        {
            get { return false; }
        }

        public override Boolean CanRename
        {
            get { return false; }
        }

        public override int RoyalObjectTypeSortOrder
        {
            get
            {
                // Fixed sort key, exposed to list rows through
                // ListRenderObject.ObjectTypeSortOrder.
                return 301;
            }
        }

        protected override string ListInfoObjectType
        {
            get
            {
                return "Trashcan";
            }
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
