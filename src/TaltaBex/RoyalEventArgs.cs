/*
 * Event data whose RoyalStore, DallaRex and RoyalFolder are either set directly or, while left
 * null, looked up from RoyalObject each time they are read. Cancel and the progress, encryption
 * and credential fields are plain properties that the raiser fills before the event and a handler
 * may change. The three constructors differ only in whether they also set a command or a count and
 * progress.
 */
using System;
using System.Collections.Generic;

namespace TaltaBex
{
    /// <summary>
    /// Event data shared by document events, progress reports and credential prompts; only the
    /// fields relevant to a given event are set.
    /// </summary>
    /// <remarks>
    /// Carries the object, store, document or folder for an event, plus cancel, command, progress
    /// and password encryption fields.
    /// </remarks>
    public partial class RoyalEventArgs : EventArgs
    {
        /// <summary>
        /// While this field is null, the getter asks RoyalObject.GetStore(). RoyalObject must
        /// therefore be non-null when the store was not set explicitly, and assigning null restores
        /// the lookup.
        /// </summary>
        private RoyalStore _RoyalStore = null;
        public RoyalStore RoyalStore
        {
            get { return _RoyalStore == null ? RoyalObject.GetStore() : _RoyalStore; }
            set { _RoyalStore = value; }
        }

        /// <summary>
        /// Same fallback as the store, using RoyalObject.GetDocument().
        /// </summary>
        private DallaRex _DallaRex = null;
        public DallaRex DallaRex
        {
            get { return _DallaRex == null ? RoyalObject.GetDocument() : _DallaRex; }
            set { _DallaRex = value; }
        }

        /// <summary>
        /// Same fallback as the store, using RoyalObject.GetParent().
        /// </summary>
        private RoyalFolder _RoyalFolder = null;
        public RoyalFolder RoyalFolder
        {
            get { return _RoyalFolder == null ? RoyalObject.GetParent() : _RoyalFolder; }
            set { _RoyalFolder = value; }
        }

        public RoyalBase RoyalObject { get; set; }
        public bool Cancel { get; set; }
        public string Command { get; set; }
        public bool AppCloseReason { get; set; }

        public int ObjectCount { get; set; }
        public ProgressStates ProgressState { get; set; }
        public ProgressTypes ProgressType { get; set; }
        public int Progress { get; set; }

        public string DecryptedValue { get; set; }
        public string EncryptedValue { get; set; }

        public System.Collections.Generic.List<System.Guid> CredentialIDs { get; set; }
        public PromptReasons PromptReason { get; set; }
        public System.Guid SelectedCredential { get; set; }
        public string SelectedUsername { get; set; }
        public string SelectedPassword { get; set; }

        public RoyalEventArgs(RoyalBase royalObject)
        {
            RoyalObject = royalObject;
            Cancel = false;
            Command = string.Empty;
            AppCloseReason = false;
        }

        public RoyalEventArgs(RoyalBase royalObject, string command)
        {
            RoyalObject = royalObject;
            Cancel = false;
            Command = command;
            AppCloseReason = false;
        }

        /// <summary>
        /// Leaves Command null instead of the empty string that the other constructors set.
        /// AppCloseReason keeps its default of false.
        /// </summary>
        public RoyalEventArgs(RoyalBase royalObject, int objectCount, int progress)
        {
            RoyalObject = royalObject;
            ObjectCount = objectCount;
            Progress = progress;
            Cancel = false;
        }
    }
}
