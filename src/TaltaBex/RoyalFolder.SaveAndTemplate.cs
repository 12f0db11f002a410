/*
 * Writes a folder's own row and then each child's row into one table, and treats the folder as a
 * template when its special usage says so, otherwise deferring to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TaltaBex
{
    public partial class RoyalFolder : RoyalObject
    {

        public override void Save(System.Data.DataTable dt)
        {
            base.Save(dt);

            // An ad hoc folder stops after its own row, so none of its children are written to the
            // table.
            if (IsAdHoc)
                return;

            foreach (RoyalBase myObject in _royalObjects)
            {
                myObject.Save(dt);
            }
        }

        public override void InitFieldsFromTemplate()
        {
            base.InitFieldsFromTemplate();
        }

        public override bool IsTemplate
        {
            get
            {
                if (ObjectSpecialUsage == SpecialUsageTemplate)
                    return true;

                return base.IsTemplate;
            }
        }

        protected override string ListInfoObjectType
        {
            get
            {
                return "Folder";
            }
        }
    }

}
