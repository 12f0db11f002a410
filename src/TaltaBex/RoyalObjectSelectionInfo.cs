/*
 * Summarizes a list of selected objects as boolean flags, such as whether all items share one type
 * or whether at least one is a connected connection. Assigning Selection, through the constructor
 * or the setter, is the only step that computes the flags: it resets them to their defaults and
 * then makes one pass over the list. Changing the list afterwards, for example by adding items to
 * it, leaves the flags stale until Selection is assigned again. FirstObject and IsSingleObject, by
 * contrast, read the list live.
 */
using System.Collections.Generic;

namespace TaltaBex
{
    public class RoyalObjectSelectionInfo
    {
        /// <summary>
        /// Backing list; the Selection getter replaces null with a new empty list, so readers never
        /// see null.
        /// </summary>
        private List<RoyalBase> m_selection;

        public RoyalObjectSelectionInfo(List<RoyalBase> selection)
        {
            this.Selection = selection;
        }

        /// <summary>
        /// Returns the first entry, which may itself be null, or null when the list is empty.
        /// </summary>
        public RoyalBase FirstObject
        {
            get
            {
                if (this.Selection.Count > 0)
                {
                    return this.Selection[0];
                }

                return null;
            }
        }
        /// <summary>
        /// Null entries are counted too, so a list holding a single null still counts as a single
        /// object.
        /// </summary>
        public bool IsSingleObject
        {
            get
            {
                return this.Selection.Count == 1;
            }
        }
        /// <summary>
        /// With an empty selection the All flags stay true, because the loop never runs to clear
        /// them.
        /// </summary>
        public bool AllSameType { get; private set; }
        public bool AllConnections { get; private set; }
        public bool AllFolders { get; private set; }

        public bool AtLeastOneConnection { get; private set; }
        public bool AtLeastOneConnectedConnection { get; private set; }
        public bool AtLeastOneDisconnectedConnection { get; private set; }
        public bool AtLeastOneCredential { get; private set; }
        public bool AtLeastOneImmutableFolder { get; private set; }
        public bool AtLeastOneDefaultSetting { get; private set; }
        public bool AtLeastOneAdHoc { get; private set; }
        public bool AtLeastOneDocument { get; private set; }
        public bool AtLeastOneDynamicObject { get; private set; }
        public bool AtLeastOneTemplateConnection { get; private set; }
        public bool AtLeastOnePluginOverride { get; private set; }
        public bool AtLeastOneObjectInTemporaryMode { get; private set; }

        public List<RoyalBase> Selection
        {
            get
            {
                if (this.m_selection == null)
                {
                    m_selection = new List<RoyalBase>();
                }

                return this.m_selection;
            }
            set
            {
                // The value must be stored first, since the loop below reads Selection and
                // FirstObject, which both go through this field; a null value becomes an empty
                // list through the getter.
                this.m_selection = value;

                // initialize defaults
                this.AllSameType = true;
                this.AllConnections = true;
                this.AllFolders = true;
                this.AtLeastOneConnection = false;
                this.AtLeastOneConnectedConnection = false;
                this.AtLeastOneDisconnectedConnection = false;
                this.AtLeastOneCredential = false;
                this.AtLeastOneImmutableFolder = false;
                this.AtLeastOneDefaultSetting = false;
                this.AtLeastOneAdHoc = false;
                this.AtLeastOneDocument = false;
                this.AtLeastOneDynamicObject = false;
                this.AtLeastOneTemplateConnection = false;
                this.AtLeastOnePluginOverride = false;
                this.AtLeastOneObjectInTemporaryMode = false;



                // cache type of first object
                var t = (FirstObject != null ? FirstObject.GetType() : null);

                // t is the first entry's type, or null if that entry is null; in that case every
                // non-null entry differs from t, so AllSameType turns false at the first one seen.
                // Null entries are skipped and change no flag.
                foreach (RoyalBase obj in Selection)
                {
                    // Type detection
                    if (obj != null)
                    {
                        if (obj is RoyalConnection)
                        {
                            this.AtLeastOneConnection = true;
                            // Each connection sets exactly one of the connected and disconnected
                            // flags, so a mixed selection can have both true.
                            if ((obj as RoyalConnection).IsConnected)
                            {
                                this.AtLeastOneConnectedConnection = true;
                            }
                            else
                            {
                                this.AtLeastOneDisconnectedConnection = true;
                            }

                            if (!this.AtLeastOneTemplateConnection && (obj as RoyalConnection).IsConnectionTemplate)
                            {
                                this.AtLeastOneTemplateConnection = true;
                            }
                        }

                        if (this.AllSameType && t != obj.GetType())
                        {
                            this.AllSameType = false;
                        }

                        if (this.AllConnections && !(obj is RoyalConnection))
                        {
                            this.AllConnections = false;
                        }

                        if (this.AllFolders && !(obj is RoyalFolder))
                        {
                            this.AllFolders = false;
                        }

                        // Folders are checked only while every non-null entry so far is a folder:
                        // for [editable folder, connection, dynamic folder] the connection clears
                        // AllFolders first, so AtLeastOneImmutableFolder stays false.
                        if (this.AllFolders && obj is RoyalFolder)
                        {
                            // decide whether the currently selected folder can be edited:
                            // - dynamic folder cannot be edited
                            // - default settings folder cannot be edited
                            if (!(obj as RoyalFolder).CanEdit || (obj as RoyalFolder).IsDynamic || (obj as RoyalFolder).IsDefaultSetting || (obj as RoyalFolder).IsAdHoc)
                            {
                                // Besides the dynamic and default settings cases, a folder whose
                                // CanEdit is false, or which is ad hoc, also counts as immutable.
                                this.AtLeastOneImmutableFolder = true;
                            }
                        }

                        // The remaining checks apply to every non-null entry of any type; within
                        // one pass each flag only moves from false to true.
                        if (!this.AtLeastOneAdHoc && obj.IsAdHoc)
                        {
                            this.AtLeastOneAdHoc = true;
                        }

                        if (!this.AtLeastOneCredential && obj is RoyalCredential)
                        {
                            this.AtLeastOneCredential = true;
                        }

                        if (!this.AtLeastOneDefaultSetting && obj.IsDefaultSetting)
                        {
                            this.AtLeastOneDefaultSetting = true;
                        }

                        if (!this.AtLeastOnePluginOverride && obj.IsPluginOverride)
                        {
                            this.AtLeastOnePluginOverride = true;
                        }

                        if (!this.AtLeastOneObjectInTemporaryMode && obj.TemporaryMode)
                        {
                            this.AtLeastOneObjectInTemporaryMode = true;
                        }

                        if (!this.AtLeastOneDocument && obj is DallaRex)
                        {
                            this.AtLeastOneDocument = true;
                        }

                        if (!this.AtLeastOneDynamicObject && obj.IsDynamicObject)
                        {
                            this.AtLeastOneDynamicObject = true;
                        }
                    }
                }
            }
        }
    }
}
