using System;

namespace TaltaBex
{
    /// <summary>
    /// A string setting whose stored form is the encrypted text; plain text passes through the
    /// store's encryption events.
    /// </summary>
    public partial class RoyalPasswordProperty : RoyalProperty<string>
    {
    }
}
