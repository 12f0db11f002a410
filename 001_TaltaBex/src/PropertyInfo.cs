using System;

namespace TaltaBex
{
    /// <summary>
    /// Display metadata for a property; CompareFunction orders by category, then sort order, then
    /// common field, then friendly name.
    /// </summary>
    public partial class PropertyInfo
    {
    }
}
