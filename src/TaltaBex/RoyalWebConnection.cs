/*
 * Web page connection whose settings are each a RoyalProperty registered on this object and
 * created, with names, defaults and display metadata, in InitializeProperties, which the
 * constructor calls. Each public setting forwards to its property's Value, so reads and writes go
 * through the key-value store, the cached value and temporary mode handled there. Auto-fill
 * mappings and the retry flag come from this connection's AutoFillMappingX when it has non-blank
 * entries. Otherwise they come from the credential found through GetEffectiveCredential, looked up
 * in the store outside the trashcan. The Temp properties are plain values kept outside the store.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using TaltaBex.Utils;


namespace TaltaBex
{
	/// <summary>
	/// Saved Connection for a Web Page
	/// </summary>
	public partial class RoyalWebConnection : RoyalConnection
	{
		/// <summary>
		/// Type names returned by the ObjectType, ObjectTypeFull and ObjectTypeShort overrides
		/// below.
		/// </summary>
		public const string ObjectTypeName = "RoyalWebConnection";
		public const string ObjectTypeFullName = "Web Page Connection";
		public const string ObjectTypeShortName = "Web Page";

		/// <summary>
		/// Backing property objects, one per stored setting, all created in InitializeProperties;
		/// each public setting below dereferences one of them.
		/// </summary>
		private RoyalProperty<string[]> _AutoFillMapping;
		/// <summary>
		/// The methods here read AutoFillMappingX on this connection and AutoFillMapping on the
		/// credential object.
		/// </summary>
		private RoyalProperty<string[]> _AutoFillMappingX;
		private RoyalProperty<bool> _RetryAutoFillUntilSuccess;
		private RoyalProperty<bool> _UseBasicAuth;
		private RoyalProperty<bool> _OpenLinksInBrowser;
		private RoyalProperty<bool> _OpenPopupsInBrowser;
		private RoyalProperty<bool> _ScriptErrorsSuppressed;
		private RoyalProperty<bool> _ShowToolbar;
		private RoyalProperty<bool> _AutoRefresh;
		private RoyalProperty<int> _AutoRefreshIntervalInSeconds;
		private RoyalProperty<int> _BrowserWidth;
		private RoyalProperty<int> _BrowserHeight;
		private RoyalProperty<string> _CustomUserAgentString;
		private RoyalProperty<string> _Content;
		private RoyalProperty<bool> _UseCustomContent;
		private RoyalProperty<bool> _DashboardShowPage;

		#region Construction and Destruction

		/// <summary>
		/// Creation of a new Web Connection with standard values
		/// </summary>
		/// <param name="royalStore"></param>
		public RoyalWebConnection(RoyalStore royalStore) : base(royalStore)
		{
			// Every public setting dereferences a field this call creates. Each property registers
			// itself with this object as it is built.
			this.InitializeProperties();
		}

		#endregion

		#region Properties

		public override string ObjectType
		{
			get
			{
				return ObjectTypeName;
			}
		}

		public override string ObjectTypeFull
		{
			get
			{
				return ObjectTypeFullName;
			}
		}

		public override string ObjectTypeShort
		{
			get
			{
				return ObjectTypeShortName;
			}
		}

		/// <summary>
		/// Appends this type's segment to the base chain; a base value "X" becomes
		/// "X/RoyalWebConnection".
		/// </summary>
		public override string ObjectTypeHirachy
		{
			get
			{
				return base.ObjectTypeHirachy + "/RoyalWebConnection";
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Returns this connection's non-blank AutoFillMappingX entries, or, when there are none,
		/// the non-blank AutoFillMapping entries of the effective credential. Both out values stay
		/// null when the local list is used. credentialInfo is set but credential stays null if the
		/// ID is empty or no RoyalCredential is found. Example: AutoFillMappingX {"", "  "} filters
		/// to an empty array, so the credential's list is used.
		/// </summary>
		public string[] GetAutoFillMappings(out CredentialInfo credentialInfo, out RoyalCredential credential)
		{
			credentialInfo = null;
			credential = null;
			string[] res = GetAutoFillMappingsWithoutEmptyMappings(this.AutoFillMappingX);
			if ((res == null) || (res.Length <= 0))
			{
				credentialInfo = this.GetEffectiveCredential(false, "");
				if ((credentialInfo != null) && (credentialInfo.CredentialID != Guid.Empty))
				{
					// The lookup skips the trashcan, and the "as" cast gives null for an object
					// that is not a RoyalCredential.
					credential = this.GetStore().GetObjectByID(credentialInfo.CredentialID, ObjectScopes.ExcludeTrashcan) as RoyalCredential;
					if (credential != null)
					{
						res = GetAutoFillMappingsWithoutEmptyMappings(credential.AutoFillMapping);
					}
				}
			}
			// The filter always returns an array, so the result is an empty array rather than null
			// when neither source has non-blank entries.
			return res;
		}

		/// <summary>
		/// Makes the same choice as GetAutoFillMappings. With no non-blank local mappings and a
		/// credential found, the credential's flag decides, even if that credential's own mappings
		/// are blank too.
		/// </summary>
		public bool GetRetryAutoFillUntilSuccess()
		{
			string[] res = GetAutoFillMappingsWithoutEmptyMappings(this.AutoFillMappingX);
			if ((res == null) || (res.Length <= 0))
			{
				CredentialInfo credentialInfo = null;
				RoyalCredential credential = null;

				credentialInfo = this.GetEffectiveCredential(false, "");
				if ((credentialInfo != null) && (credentialInfo.CredentialID != Guid.Empty))
				{
					credential = this.GetStore().GetObjectByID(credentialInfo.CredentialID, ObjectScopes.ExcludeTrashcan) as RoyalCredential;
					if (credential != null)
					{
						return credential.RetryAutoFillUntilSuccess;
					}
				}
			}
			// Reached when local mappings exist or no credential resolves.
			return this.RetryAutoFillUntilSuccess;
		}

		/// <summary>
		/// Keeps entries that are not null, empty or whitespace, in their original order; a null
		/// input gives an empty array. Example: {"a", " ", null, "b"} gives {"a", "b"}.
		/// </summary>
		static private string[] GetAutoFillMappingsWithoutEmptyMappings(string[] mappings)
		{
			List<string> resList = new List<string>();

			if (mappings != null)
			{
				foreach (string mapping in mappings)
				{
					if (!string.IsNullOrWhiteSpace(mapping))
					{
						resList.Add(mapping);
					}
				}
			}

			return resList.ToArray();
		}
		#endregion

		#region Properties for Saving/Loading

		/// <summary>
		/// Returns or sets the AutoFillMapping
		/// </summary>
		public string[] AutoFillMapping
		{
			get
			{
				// Decoded from the stored text on the first read; with no stored key the empty
				// default array is returned.
				return _AutoFillMapping.Value;
			}
			set
			{
				// A null array is written as an empty string, which decodes back to null because
				// the text is shorter than two characters.
				_AutoFillMapping.Value = value;
			}
		}

		/// <summary>
		/// Returns or sets the AutoFillMappingX
		/// </summary>
		public string[] AutoFillMappingX
		{
			get
			{
				// Stored as braced entries joined by "};{", with "\" and "{" escaped. Example:
				// {"a{b", ""} is written "{a\{b};{}" and splits back into the same two entries.
				return _AutoFillMappingX.Value;
			}
			set
			{
				// Array values are compared by reference before writing, so assigning a new array
				// with equal entries still rewrites the key and updates the host's Modified time.
				_AutoFillMappingX.Value = value;
			}
		}

		/// <summary>
		/// True, if the auto fill should be retried until it succeeds
		/// </summary>
		public bool RetryAutoFillUntilSuccess
		{
			get
			{
				// Only this connection's own flag; GetRetryAutoFillUntilSuccess may use the
				// credential's flag instead.
				return _RetryAutoFillUntilSuccess.Value;
			}
			set
			{
				_RetryAutoFillUntilSuccess.Value = value;
			}
		}

		/// <summary>
		/// True, if basic Authentication should be done
		/// </summary>
		public bool UseBasicAuth
		{
			get
			{
				return _UseBasicAuth.Value;
			}
			set
			{
				// Booleans are stored as "True" or "False"; a read compares the lower-cased text
				// with "true", so any other text reads false. In temporary mode the write goes to
				// the temporary store only.
				_UseBasicAuth.Value = value;
			}
		}

		/// <summary>
		/// True, if Links clicked on in the browser should be opened by the default browser
		/// </summary>
		public bool OpenLinksInBrowser
		{
			get
			{
				return _OpenLinksInBrowser.Value;
			}
			set
			{
				_OpenLinksInBrowser.Value = value;
			}
		}

		/// <summary>
		/// True, if Popups should be opened by the default browser
		/// </summary>
		public bool OpenPopupsInBrowser
		{
			get
			{
				return _OpenPopupsInBrowser.Value;
			}
			set
			{
				_OpenPopupsInBrowser.Value = value;
			}
		}

		/// <summary>
		/// True, if script errors shouldn't occur
		/// </summary>
		public bool ScriptErrorsSuppressed
		{
			get
			{
				return _ScriptErrorsSuppressed.Value;
			}
			set
			{
				_ScriptErrorsSuppressed.Value = value;
			}
		}

		/// <summary>
		/// True, if the toolbar of the browser should be shown
		/// </summary>
		public bool ShowToolbar
		{
			get
			{
				return _ShowToolbar.Value;
			}
			set
			{
				_ShowToolbar.Value = value;
			}
		}

		/// <summary>
		/// True, if the web page should be refreshed periodically
		/// </summary>
		public bool AutoRefresh
		{
			get
			{
				return _AutoRefresh.Value;
			}
			set
			{
				_AutoRefresh.Value = value;
			}
		}

		/// <summary>
		/// The interval for the auto refresh of the web page
		/// </summary>
		public int AutoRefreshIntervalInSeconds
		{
			get
			{
				// Read as long and converted to int, so stored text outside the int range throws
				// on read, and an empty stored string reads 0.
				return _AutoRefreshIntervalInSeconds.Value;
			}
			set
			{
				// A value equal to the cached one skips the store write and the Modified update.
				_AutoRefreshIntervalInSeconds.Value = value;
			}
		}

		/// <summary>
		/// Forced Width of the Browser Window
		/// </summary>
		public int BrowserWidth
		{
			get
			{
				return _BrowserWidth.Value;
			}
			set
			{
				_BrowserWidth.Value = value;
			}
		}

		/// <summary>
		/// Forced Height of the Browser Window
		/// </summary>
		public int BrowserHeight
		{
			get
			{
				return _BrowserHeight.Value;
			}
			set
			{
				_BrowserHeight.Value = value;
			}
		}

		/// <summary>
		/// Returns or sets the string to be used as CustomUserAgent
		/// </summary>
		public string CustomUserAgentString
		{
			get
			{
				// Outside temporary mode, text containing "$" has each host variable replaced, in
				// list order, on every read; the stored text keeps the placeholders.
				return _CustomUserAgentString.Value;
			}
			set
			{
				_CustomUserAgentString.Value = value;
			}
		}

		/// <summary>
		/// Custom Content of the Web Page
		/// </summary>
		public string Content
		{
			get
			{
				// Gets the same "$" variable replacement on read as the user agent string.
				return _Content.Value;
			}
			set
			{
				_Content.Value = value;
			}
		}

		/// <summary>
		/// True, if the Web Page content should be taken from the Content field
		/// </summary>
		public bool UseCustomContent
		{
			get
			{
				return _UseCustomContent.Value;
			}
			set
			{
				_UseCustomContent.Value = value;
			}
		}

		/// <summary>
		/// True, if the Web Page should be shown on the Dashboard
		/// </summary>
		public bool DashboardShowPage
		{
			get
			{
				// Unlike the other flags here, this one defaults to true when no value is stored.
				return _DashboardShowPage.Value;
			}
			set
			{
				_DashboardShowPage.Value = value;
			}
		}
		#endregion

		#region Properties for TemporaryMode (not saved)

		/// <summary>
		/// Plain auto-properties that are not registered with the host, so they are never written
		/// to the key-value store and never mark the object modified.
		/// </summary>
		public bool TempAutoRefresh { get; set; }

		public int TempAutoRefreshInterval { get; set; }

		public int TempBrowserWidth { get; set; }

		public int TempBrowserHeight { get; set; }

		#endregion


		#region Private Helper Functions

		/// <summary>
		/// initializes the RoyalProperty<>
		/// </summary>
		private void InitializeProperties()
		{
			// The third argument binds to isPassword of the simplest constructor, because that
			// overload needs no default argument. So none of these is a credential, none has an
			// inherit switch, and InheritFromParent stays false.
			this._AutoFillMapping = new RoyalProperty<string[]>(this, "AutoFillMapping", false) { DefaultValue = new String[] { }, Category = "Advanced", FriendlyName = "AutoFillMapping", SortOrder = 0, IsCommonField = false, IsHiddenProperty = true, SkipIsModifiedCheck = false };
			// Under PropertyInfo.CompareFunction, this entry and the one above share category,
			// sort order and common flag, so friendly name decides and "AutoFillMapping" sorts
			// first.
			this._AutoFillMappingX = new RoyalProperty<string[]>(this, "AutoFillMappingX", false) { DefaultValue = new String[] { }, Category = "Advanced", FriendlyName = "AutoFillMappingX", SortOrder = 0, IsCommonField = false, IsHiddenProperty = true, SkipIsModifiedCheck = false };
			this._RetryAutoFillUntilSuccess = new RoyalProperty<bool>(this, "RetryAutoFillUntilSuccess", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Retry Auto Fill until success", SortOrder = 5, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };
			this._UseBasicAuth = new RoyalProperty<bool>(this, "UseBasicAuth", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Use Basic Authentication", SortOrder = 10, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };
			this._OpenLinksInBrowser = new RoyalProperty<bool>(this, "OpenLinksInBrowser", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Open Links in Default Browser", SortOrder = 20, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };
			this._OpenPopupsInBrowser = new RoyalProperty<bool>(this, "OpenPopupsInBrowser", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Open Popups in Default Browser", SortOrder = 25, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };
			this._ScriptErrorsSuppressed = new RoyalProperty<bool>(this, "ScriptErrorsSuppressed", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Suppress Web Browser Dialogs", SortOrder = 30, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };
			this._ShowToolbar = new RoyalProperty<bool>(this, "ShowToolbar", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Show Browser Toolbar", SortOrder = 40, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };
			this._AutoRefresh = new RoyalProperty<bool>(this, "AutoRefresh", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Auto Refresh", SortOrder = 50, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };
			// Setting DefaultValue also sets the cached value; a stored key, when present,
			// replaces it on the first read.
			this._AutoRefreshIntervalInSeconds = new RoyalProperty<int>(this, "AutoRefreshIntervalInSeconds", false) { DefaultValue = 60, Category = "Advanced", FriendlyName = "Refresh Interval", SortOrder = 60, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };
			this._BrowserWidth = new RoyalProperty<int>(this, "BrowserWidth", false) { DefaultValue = 0, Category = "Advanced", FriendlyName = "Browser Width", SortOrder = 70, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };
			this._BrowserHeight = new RoyalProperty<int>(this, "BrowserHeight", false) { DefaultValue = 0, Category = "Advanced", FriendlyName = "Browser Height", SortOrder = 80, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };
			this._CustomUserAgentString = new RoyalProperty<string>(this, "CustomUserAgentString", false) { DefaultValue = String.Empty, Category = "Advanced", FriendlyName = "Custom User Agent String", SortOrder = 90, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };
			// Category "Content" sorts between "Advanced" and "Dashboard" when ordered by
			// CompareFunction.
			this._Content = new RoyalProperty<string>(this, "Content", false) { DefaultValue = String.Empty, Category = "Content", FriendlyName = "Content", SortOrder = 0, IsCommonField = false, IsHiddenProperty = true, SkipIsModifiedCheck = false };
			this._UseCustomContent = new RoyalProperty<bool>(this, "UseCustomContent", false) { DefaultValue = false, Category = "Content", FriendlyName = "Custom Content", SortOrder = 10, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };
			this._DashboardShowPage = new RoyalProperty<bool>(this, "DashboardShowPage", false) { DefaultValue = true, Category = "Dashboard", FriendlyName = "Show Web Page in Dashboard", SortOrder = 10, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };

			// Temp values start at zero or false on every new connection.
			this.TempAutoRefresh = false;
			this.TempAutoRefreshInterval = 0;
			this.TempBrowserWidth = 0;
			this.TempBrowserHeight = 0;
		}
		#endregion
	}
}
