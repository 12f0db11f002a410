using System;

namespace TaltaBex
{
    /// <summary>
    /// Base for leaf entries that can be edited but cannot connect, cannot hold children and are
    /// never reported as connected.
    /// </summary>
    public partial class RoyalConfigElement : RoyalBase
    {
    }
}
