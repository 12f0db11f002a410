/*
 * Defines the base object class that adds three groups of settings to RoyalBase: a pre-connect
 * task, a post-disconnect task and a credential. Each setting lives in a RoyalProperty holder, or
 * in a RoyalPasswordProperty for the password and passphrase, and InitializeProperties creates all
 * of them from the constructor. The public properties only forward to each holder's Value. Each
 * group opens with a Boolean FromParent flag, and that flag's holder is handed to every other
 * property of the group when it is built. The ListInfo overrides show the flags as "Yes" or "No",
 * and PerformCommand passes a command string through the store's executing and executed events.
 */
using System;
using System.Linq;

namespace TaltaBex
{
    public class RoyalObject : RoyalBase
    {
        /// <summary>
        /// Returned as ObjectType and appended as the last segment of ObjectTypeHirachy, so
        /// changing it changes both values.
        /// </summary>
        public const string ObjectTypeName = "RoyalObject";

        /// <summary>
        /// The pre-connect group has six holders; _PreConnectTaskFromParent is passed to the other
        /// five when they are created.
        /// </summary>
        private RoyalProperty<bool> _PreConnectTaskFromParent;
        private RoyalProperty<Guid> _PreConnectTaskId;
        private RoyalProperty<string> _PreConnectTaskName;
        private RoyalProperty<bool> _PreConnectTaskConditionFirst;
        private RoyalProperty<bool> _PreConnectTaskWait;
        private RoyalProperty<bool> _PreConnectTaskConditionAbort;
        /// <summary>
        /// The post-disconnect group has five holders, four of them linked to
        /// _PostDisconnectTaskFromParent.
        /// </summary>
        private RoyalProperty<bool> _PostDisconnectTaskFromParent;
        private RoyalProperty<Guid> _PostDisconnectTaskId;
        private RoyalProperty<string> _PostDisconnectTaskName;
        private RoyalProperty<bool> _PostDisconnectTaskConditionLast;
        private RoyalProperty<bool> _PostDisconnectTaskWait;
        /// <summary>
        /// The credential group has nine holders. The member is spelled CredentialFormParent, but
        /// the name string given to its RoyalProperty is "CredentialFromParent", and the holder
        /// object receives only the string.
        /// </summary>
        private RoyalProperty<bool> _CredentialFormParent;
        private RoyalProperty<Guid> _CredentialId;
        private RoyalProperty<string> _CredentialName;
        private RoyalProperty<int> _CredentialMode;
        private RoyalProperty<string> _CredentialUsername;
        /// <summary>
        /// This holder is protected while every other holder is private, so derived classes can
        /// reach the password property object directly and not only through CredentialPassword.
        /// </summary>
        protected RoyalPasswordProperty _CredentialPassword;
        private RoyalProperty<bool> _CredentialAutologon;
        private RoyalProperty<string> _CredentialKeyFile;
        /// <summary>
        /// Both secret values use RoyalPasswordProperty instead of RoyalProperty&lt;string&gt;, and
        /// both are built without the trailing false argument the other holders receive.
        /// </summary>
        private RoyalPasswordProperty _CredentialPassphrase;

        #region RoyalObject methods

        /// <summary>
        /// The base constructor runs first with the store. Only after it returns does
        /// InitializeProperties create the holders, so until then every holder field is null and
        /// every public accessor would throw NullReferenceException.
        /// </summary>
        public RoyalObject(RoyalStore royalStore)
            : base(royalStore)
        {
            InitializeProperties();
        }

        #endregion RoyalObject methods

        #region RoyalBase methods

        public override string ObjectType
        {
            get
            {
                return ObjectTypeName;
            }
        }

        /// <summary>
        /// Adds one segment to whatever the base path is: a base result of "A/B" becomes
        /// "A/B/RoyalObject".
        /// </summary>
        public override string ObjectTypeHirachy
        {
            get
            {
                return base.ObjectTypeHirachy + "/" + ObjectTypeName;
            }
        }

        /// <summary>
        /// Raises CommandExecuting first. If a handler sets Cancel on the shared args, the method
        /// returns before CommandExecuted is raised. With no cancel, both events see the same args
        /// object.
        /// </summary>
        public void PerformCommand(string command)
        {
            // A single args object carries this object and the command string to both events, so
            // anything a handler sets during the first event is still there for the second.
            RoyalEventArgs args = new RoyalEventArgs(this, command);
            GetStore().RaiseCommandExecuting(args);
            if (args.Cancel)
                return;
            GetStore().RaiseCommandExecuted(args);
        }


        /// <summary>
        /// Turns the flag into the text "Yes" or "No" for the ListInfo value. The disconnect and
        /// credential variants below do the same with their own flags.
        /// </summary>
        protected override string ListInfoUseConnectTaskFromParent
        {
            get
            {
                if (!PreConnectTaskFromParent)
                    return "No";
                return "Yes";
            }
        }


        protected override string ListInfoUseDisconnectTaskFromParent
        {
            get
            {
                if (!PostDisconnectTaskFromParent)
                    return "No";
                return "Yes";
            }
        }

        protected override string ListInfoUseCredentialFromParent
        {
            get
            {
                if (!CredentialFormParent)
                    return "No";
                return "Yes";
            }
        }
        #endregion RoyalBase methods

        /// <summary>
        /// Forwards to the holder's Value with no logic of its own; every accessor below follows
        /// the same pattern.
        /// </summary>
        public bool PreConnectTaskFromParent
        {
            get
            {
                return _PreConnectTaskFromParent.Value;
            }
            set
            {
                _PreConnectTaskFromParent.Value = value;
            }
        }

        /// <summary>
        /// The holder for this value is created with DefaultValue Guid.Empty.
        /// </summary>
        public Guid PreConnectTaskId
        {
            get
            {
                return _PreConnectTaskId.Value;
            }
            set
            {
                _PreConnectTaskId.Value = value;
            }
        }

        public string PreConnectTaskName
        {
            get
            {
                return _PreConnectTaskName.Value;
            }
            set
            {
                _PreConnectTaskName.Value = value;
            }
        }

        public bool PreConnectTaskConditionFirst
        {
            get
            {
                return _PreConnectTaskConditionFirst.Value;
            }
            set
            {
                _PreConnectTaskConditionFirst.Value = value;
            }
        }

        public bool PreConnectTaskWait
        {
            get
            {
                return _PreConnectTaskWait.Value;
            }
            set
            {
                _PreConnectTaskWait.Value = value;
            }
        }

        /// <summary>
        /// Backed by the only abort setting; the post-disconnect group has no matching property.
        /// </summary>
        public bool PreConnectTaskConditionAbort
        {
            get
            {
                return _PreConnectTaskConditionAbort.Value;
            }
            set
            {
                _PreConnectTaskConditionAbort.Value = value;
            }
        }

        public bool PostDisconnectTaskFromParent
        {
            get
            {
                return _PostDisconnectTaskFromParent.Value;
            }
            set
            {
                _PostDisconnectTaskFromParent.Value = value;
            }
        }

        public Guid PostDisconnectTaskId
        {
            get
            {
                return _PostDisconnectTaskId.Value;
            }
            set
            {
                _PostDisconnectTaskId.Value = value;
            }
        }

        public string PostDisconnectTaskName
        {
            get
            {
                return _PostDisconnectTaskName.Value;
            }
            set
            {
                _PostDisconnectTaskName.Value = value;
            }
        }

        public bool PostDisconnectTaskConditionLast
        {
            get
            {
                return _PostDisconnectTaskConditionLast.Value;
            }
            set
            {
                _PostDisconnectTaskConditionLast.Value = value;
            }
        }

        public bool PostDisconnectTaskWait
        {
            get
            {
                return _PostDisconnectTaskWait.Value;
            }
            set
            {
                _PostDisconnectTaskWait.Value = value;
            }
        }

        /// <summary>
        /// Backed by the holder whose stored name is spelled "CredentialFromParent", not after this
        /// member.
        /// </summary>
        public bool CredentialFormParent
        {
            get
            {
                return _CredentialFormParent.Value;
            }
            set
            {
                _CredentialFormParent.Value = value;
            }
        }

        public Guid CredentialId
        {
            get
            {
                return _CredentialId.Value;
            }
            set
            {
                _CredentialId.Value = value;
            }
        }

        public string CredentialName
        {
            get
            {
                return _CredentialName.Value;
            }
            set
            {
                _CredentialName.Value = value;
            }
        }

        /// <summary>
        /// Kept as an int rather than an enum type; its holder's DefaultValue comes from
        /// CredentialModes.None.
        /// </summary>
        public int CredentialMode
        {
            get
            {
                return _CredentialMode.Value;
            }
            set
            {
                _CredentialMode.Value = value;
            }
        }

        public string CredentialUsername
        {
            get
            {
                return _CredentialUsername.Value;
            }
            set
            {
                _CredentialUsername.Value = value;
            }
        }

        // PASSWORD
        public string CredentialPassword
        {
            // This accessor only forwards to RoyalPasswordProperty.Value and does no handling of
            // the secret itself.
            get
            {
                return _CredentialPassword.Value;
            }
            set
            {
                _CredentialPassword.Value = value;
            }
        }

        public bool CredentialAutologon
        {
            get
            {
                return _CredentialAutologon.Value;
            }
            set
            {
                _CredentialAutologon.Value = value;
            }
        }

        public string CredentialKeyFile
        {
            get
            {
                return _CredentialKeyFile.Value;
            }
            set
            {
                _CredentialKeyFile.Value = value;
            }
        }

        // PASSWORD
        public string CredentialPassphrase
        {
            get
            {
                return _CredentialPassphrase.Value;
            }
            set
            {
                _CredentialPassphrase.Value = value;
            }
        }

        /// <summary>
        /// Creates all twenty holders group by group. Each FromParent flag must be built before the
        /// rest of its group, because the later constructors receive the flag object and would
        /// receive null if it did not exist yet. SortOrder, not creation order, ranks the members:
        /// Name (20) sorts before Id (30) even though Id is created first. Every holder is marked
        /// IsHiddenProperty.
        /// </summary>
        private void InitializeProperties()
        {
            // BOOL
            _PreConnectTaskFromParent = new RoyalProperty<bool>(this, "PreConnectTaskFromParent", false)
            {
                DefaultValue = false,
                Category = "Pre-Connect Task",
                FriendlyName = "Use Task from Parent",
                SortOrder = 10,
                IsHiddenProperty = true
            };
            // GUID
            _PreConnectTaskId = new RoyalProperty<Guid>(this, "PreConnectTaskId", _PreConnectTaskFromParent, false)
            {
                DefaultValue = Guid.Empty,
                Category = "Pre-Connect Task",
                FriendlyName = "Task ID",
                SortOrder = 30,
                IsHiddenProperty = true
            };
            // STRING
            _PreConnectTaskName = new RoyalProperty<string>(this, "PreConnectTaskName", _PreConnectTaskFromParent, false)
            {
                DefaultValue = string.Empty,
                Category = "Pre-Connect Task",
                FriendlyName = "Task Name",
                SortOrder = 20,
                IsHiddenProperty = true
            };
            // BOOL
            _PreConnectTaskConditionFirst = new RoyalProperty<bool>(this, "PreConnectTaskConditionFirst", _PreConnectTaskFromParent, false)
            {
                DefaultValue = false,
                Category = "Pre-Connect Task",
                FriendlyName = "Only execute for first connection",
                SortOrder = 40,
                IsHiddenProperty = true
            };
            // WAIT
            _PreConnectTaskWait = new RoyalProperty<bool>(this, "PreConnectTaskWait", _PreConnectTaskFromParent, false)
            {
                DefaultValue = false,
                Category = "Pre-Connect Task",
                FriendlyName = "Wait for the task to finish",
                SortOrder = 50,
                IsHiddenProperty = true
            };

            // Gets SortOrder 60, the highest in its group, so it sorts after Wait (50).
            _PreConnectTaskConditionAbort = new RoyalProperty<bool>(this, "PreConnectTaskConditionAbort", _PreConnectTaskFromParent, false)
            {
                DefaultValue = false,
                Category = "Pre-Connect Task",
                FriendlyName = "Abort connection when task fails",
                SortOrder = 60,
                IsHiddenProperty = true
            };

            // Begins the post-disconnect group; SortOrder starts again at 10 for each Category.
            _PostDisconnectTaskFromParent = new RoyalProperty<bool>(this, "PostDisconnectTaskFromParent", false)
            {
                DefaultValue = false,
                Category = "Post-Disconnect Task",
                FriendlyName = "Use Task from Parent",
                SortOrder = 10,
                IsHiddenProperty = true
            };
            // GUID
            _PostDisconnectTaskId = new RoyalProperty<Guid>(this, "PostDisconnectTaskId", _PostDisconnectTaskFromParent, false)
            {
                DefaultValue = Guid.Empty,
                Category = "Post-Disconnect Task",
                FriendlyName = "Task ID",
                SortOrder = 30,
                IsHiddenProperty = true
            };
            // STRING
            _PostDisconnectTaskName = new RoyalProperty<string>(this, "PostDisconnectTaskName", _PostDisconnectTaskFromParent, false)
            {
                DefaultValue = string.Empty,
                Category = "Post-Disconnect Task",
                FriendlyName = "Task Name",
                SortOrder = 20,
                IsHiddenProperty = true
            };
            // BOOL
            _PostDisconnectTaskConditionLast = new RoyalProperty<bool>(this, "PostDisconnectTaskConditionLast", _PostDisconnectTaskFromParent, false)
            {
                DefaultValue = false,
                Category = "Post-Disconnect Task",
                FriendlyName = "Only execute for last connection",
                SortOrder = 40,
                IsHiddenProperty = true
            };
            // WAIT
            _PostDisconnectTaskWait = new RoyalProperty<bool>(this, "PostDisconnectTaskWait", _PostDisconnectTaskFromParent, false)
            {
                DefaultValue = false,
                Category = "Post-Disconnect Task",
                FriendlyName = "Wait for the task to finish",
                SortOrder = 50,
                IsHiddenProperty = true
            };

            // Built before the eight credential holders that receive it as their constructor
            // argument.
            _CredentialFormParent = new RoyalProperty<bool>(this, "CredentialFromParent", false)
            {
                DefaultValue = false,
                Category = "Credential",
                FriendlyName = "Use Credential from Parent",
                SortOrder = 10,
                IsHiddenProperty = true
            };
            // GUID
            _CredentialId = new RoyalProperty<Guid>(this, "CredentialId", _CredentialFormParent, false)
            {
                DefaultValue = Guid.Empty,
                Category = "Credential",
                FriendlyName = "Credential ID",
                SortOrder = 30,
                IsHiddenProperty = true
            };

            // STRING
            _CredentialName = new RoyalProperty<string>(this, "CredentialName", _CredentialFormParent, false)
            {
                DefaultValue = string.Empty,
                Category = "Credential",
                FriendlyName = "Credential Name",
                SortOrder = 20,
                IsHiddenProperty = true
            };

            // The default comes from the CredentialModes.None constant rather than a literal, so
            // changing that constant changes this default.
            _CredentialMode = new RoyalProperty<int>(this, "CredentialMode", _CredentialFormParent, false)
            {
                DefaultValue = CredentialModes.None,
                Category = "Credential",
                FriendlyName = "Credential Mode",
                SortOrder = 40,
                IsHiddenProperty = true
            };

            // User name and password are the only two of the twenty properties marked
            // IsCommonField.
            _CredentialUsername = new RoyalProperty<string>(this, "CredentialUsername", _CredentialFormParent, false)
            {
                DefaultValue = string.Empty,
                Category = "Credential",
                FriendlyName = "User Name",
                SortOrder = 50,
                IsCommonField = true,
                IsHiddenProperty = true
            };
            // PASSWORD
            _CredentialPassword = new RoyalPasswordProperty(this, "CredentialPassword", _CredentialFormParent)
            {
                DefaultValue = string.Empty,
                Category = "Credential",
                FriendlyName = "Password",
                SortOrder = 60,
                IsCommonField = true,
                IsHiddenProperty = true
            };

            // Gets SortOrder 70, so with the values around it the credential group sorts as name,
            // ID, mode, user name, password, autologon, key file, passphrase.
            _CredentialAutologon = new RoyalProperty<bool>(this, "CredentialAutologon", _CredentialFormParent, false)
            {
                DefaultValue = false,
                Category = "Credential",
                FriendlyName = "Automatic Logon",
                SortOrder = 70,
                IsHiddenProperty = true
            };

            // The key file is kept as a plain string; the passphrase that goes with it uses a
            // password holder.
            _CredentialKeyFile = new RoyalProperty<string>(this, "CredentialKeyFile", _CredentialFormParent, false)
            {
                DefaultValue = string.Empty,
                Category = "Credential",
                FriendlyName = "Private Key File",
                SortOrder = 80,
                IsHiddenProperty = true
            };
            // PASSWORD
            _CredentialPassphrase = new RoyalPasswordProperty(this, "CredentialPassphrase", _CredentialFormParent)
            {
                DefaultValue = string.Empty,
                Category = "Credential",
                FriendlyName = "Passphrase",
                SortOrder = 90,
                IsHiddenProperty = true
            };
        }
    }
}
