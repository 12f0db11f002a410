using System.Collections.Generic;

namespace TaltaBex
{
    /// <summary>
    /// Holds a list of properties that is created empty here; nothing shown adds to it or reads it.
    /// </summary>
    public partial class RoyalPropertyCollection
    {
    }
}
