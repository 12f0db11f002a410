using System;

namespace TaltaBex
{
    public enum ObjectScopes
    {
        IncludeTrashcan,
        ExcludeTrashcan
    }

    /// <summary>
    /// Any is -1, which has all bits set, so a HasFlag test against Any succeeds for every value,
    /// including ones not defined here.
    /// </summary>
    [Flags]
    public enum ObjectSpecialUsages
    {
        Any = -1,
        None = 0x0,
        DefaultSetting = 0x1,
        PluginOverride = 0x2
    }

    /// <summary>
    /// Progress states for show progress
    /// </summary>
    public enum ProgressStates
    {
        Show,
        Marquee,
        Progress,
        Hide
    }

    /// <summary>
    /// Progress types for show progress
    /// </summary>
    public enum ProgressTypes
    {
        Load,
        Save,
        SaveBackup,
        Merge,
    }

    public enum AutoMergeOptions
    {
        AlwaysAskToMergeFileAsSoonAsItHasChangedOutsideRoyalTS,
        AutomaticallyMergeFileAsSoonAsItHasChangedOutsideOfRoyalTS,
        AlwaysIgnoreChangesOutsideOfRoyalTS
    }

    public enum PromptReasons
    {
        /// <summary>
        /// Starts at 1, so default(PromptReasons) is 0 and matches no named member.
        /// </summary>
        Forced = 1,
        NoCredFound,
        MultipleCredsFound
    }

    /// <summary>
    /// Options on how to do save.
    /// -1 is default, means that user cannot change the option on the document (but the
    /// AlwaysOverwriteFileOnSave is used for compatibility with Legacy versions.
    /// </summary>
    public enum RoyalSaveOption
    {
        /// <summary>
        /// Explicit values may be stored in documents. Changing them would remap saved settings.
        /// </summary>
        AlwaysThrowAwayMyChangesAndDoNotLetTheUserChangeThatSettingOnThisDocument = -1,
        AskMeBeforeSave = 0,
        AlwaysOverwriteFileOnSave = 1,
        AlwaysMergeFileOnSave = 2
    }

    /// <summary>
    /// The named values of the int CredentialMode of a connection (see GetEffectiveCredential).
    /// </summary>
    public static class CredentialModes
    {
        public const int None = 0;
        public const int UseCredentialOfContextConnection = 1;
        public const int DirectCredential = 2;
        public const int PredefinedCredential = 3;
        public const int UseWindowsCredential = 4;
    }

    public enum Platforms
    {
        Windows,
        OSX,
        iOS,
        Android,
        Linux
    }
}
