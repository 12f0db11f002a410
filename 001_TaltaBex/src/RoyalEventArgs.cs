using System;

namespace TaltaBex
{
    /// <summary>
    /// Carries the object, store, document or folder for an event, plus cancel, command, progress
    /// and password encryption fields.
    /// </summary>
    public partial class RoyalEventArgs : EventArgs
    {
    }
}
