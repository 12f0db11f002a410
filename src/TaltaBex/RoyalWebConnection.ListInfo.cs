/*
 * Overrides the list-info object type to return the fixed string "Web Page".
 */
namespace TaltaBex
{
    public partial class RoyalWebConnection : RoyalConnection
    {

        protected override string ListInfoObjectType
        {
            get { return "Web Page"; }
        }

    }
}
