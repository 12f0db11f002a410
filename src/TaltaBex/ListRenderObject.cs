/*
 * Wraps one stored object as a read-only row for list display. Each property forwards to the
 * wrapped object at read time, so the row shows current values rather than a snapshot. Dates are
 * turned into text with the reading thread's culture. Server is filled only for RoyalConnection
 * types and Port only for RDS connections, with empty strings otherwise.
 */
using System;
using System.Threading;

namespace TaltaBex
{
    public class ListRenderObject
    {
        private RoyalBase _royalObject;

        /// <summary>
        /// Stores the object without a null check; the passthrough properties dereference it, so
        /// callers must pass a non-null object.
        /// </summary>
        public ListRenderObject(RoyalBase royalObject)
        {
            _royalObject = royalObject;
        }

        public RoyalBase GetRoyalObject()
        {
            return _royalObject;
        }
        public Guid GetRoyalObjectID()
        {
            return _royalObject.ID;
        }
        public string Name
        {
            get { return _royalObject.Name; }
        }

        public string CustomField1
        {
            get { return _royalObject.CustomField1; }
        }

        public string CustomField2
        {
            get { return _royalObject.CustomField2; }
        }

        public string CustomField3
        {
            get { return _royalObject.CustomField3; }
        }

        public string CustomField4
        {
            get { return _royalObject.CustomField4; }
        }

        public string CustomField5
        {
            get { return _royalObject.CustomField5; }
        }

        public string CustomField6
        {
            get { return _royalObject.CustomField6; }
        }

        public string CustomField7
        {
            get { return _royalObject.CustomField7; }
        }

        public string CustomField8
        {
            get { return _royalObject.CustomField8; }
        }

        public string CustomField9
        {
            get { return _royalObject.CustomField9; }
        }

        public string CustomField10
        {
            get { return _royalObject.CustomField10; }
        }

        public string Description
        {
            get { return _royalObject.Description; }
        }

        public string CreatedBy
        {
            get { return _royalObject.CreatedBy; }
        }

        public string Created
        {
            // Formatted on every read with the current thread's culture, so the same value can
            // read differently on threads with different cultures.
            get { return _royalObject.Created.ToString(Thread.CurrentThread.CurrentCulture); }
        }

        public string ModifiedBy
        {
            get { return _royalObject.ModifiedBy; }
        }

        public string Modified
        {
            get { return _royalObject.Modified.ToString(Thread.CurrentThread.CurrentCulture); }
        }

        public bool IsConnected
        {
            get { return _royalObject.IsConnected; }
        }

        public int ObjectTypeSortOrder
        {
            // Forwards RoyalObjectTypeSortOrder, which RoyalTrash, for example, overrides with a
            // fixed 301.
            get { return _royalObject.RoyalObjectTypeSortOrder; }
        }

        public string Server
        {
            get 
            {
                // Any RoyalConnection subtype, including SSH, VNC, SQL and dynamic connections,
                // yields its URI; any other type gives an empty string.
                RoyalConnection connection = _royalObject as RoyalConnection;
                if (connection == null) return string.Empty;
                return connection.URI;
            }
        }
        public string Port
        {
            get
            {
                // Only RoyalRDSConnection supplies RDPPort. Every other type, including SSH and
                // VNC connections, shows an empty port rather than a number.
                RoyalRDSConnection rdsConnection = _royalObject as RoyalRDSConnection;
                if (rdsConnection == null)
                    return string.Empty;
                return rdsConnection.RDPPort.ToString();
            }
        }
    }
}
