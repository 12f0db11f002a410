/*
 * Connects to SQL Server and runs stored procedures over one cached connection.
 * RoyalDatabaseConnectionInfo holds the server, database and login settings, all fixed when it is
 * constructed. DataAccessLayer reads those settings to build and open a connection whenever
 * Connection is read while its cache is empty, and a StateChange to Closed or Broken empties the
 * cache again. ExecuteSP and ExecuteSPInto both take Connection for each command, so
 * ConnectionInfo must be set before either is called.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

namespace TaltaBex
{
    /// <summary>
    /// Values can only be set through the constructor; the defaults give integrated security on the
    /// default database with empty user name and password.
    /// </summary>
    public class RoyalDatabaseConnectionInfo
    {
        public string Server
        {
            get;
            private set;
        }

        public string Database
        {
            get;
            private set;
        }

        public bool IntegratedSecurity
        {
            get;
            private set;
        }

        public string UserName
        {
            get;
            private set;
        }

        public string Password
        {
            get;
            private set;
        }

        public string AdditionalConnectionInfo
        {
            get;
            private set;
        }

        public RoyalDatabaseConnectionInfo(string server, string database = RoyalStore.DEFAULT_ROYAL_DATABASE_NAME, bool integratedSecurity = true, string userName = "", string password = "", string additionalConnectionInfo = "")
        {
            Server = server;
            Database = database;
            IntegratedSecurity = integratedSecurity;
            UserName = userName;
            Password = password;
            AdditionalConnectionInfo = additionalConnectionInfo;
        }
    }

    class DataAccessLayer
    {
        /// <summary>
        /// The cached open connection; null means the next Connection read builds and opens a new
        /// one.
        /// </summary>
        private SqlConnection _Connection;

        public const int MaxLOBLength = 1073741823;

        public RoyalDatabaseConnectionInfo ConnectionInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Clearing the cache on Closed or Broken makes the next Connection read reconnect instead
        /// of returning a dead connection. All other states leave the cache as it is.
        /// </summary>
        private void StateChangeHandler(object mySender, System.Data.StateChangeEventArgs myEvent)
        {
            switch (myEvent.CurrentState)
            {
                case ConnectionState.Broken:
                case ConnectionState.Closed:
                    _Connection = null;
                    break;
            }
        }

        public SqlConnection Connection
        {
            get
            {
                if (_Connection == null)
                {
                    // AdditionalConnectionInfo is parsed as the starting connection string. The
                    // lines after this override any security, login, database or server keys it
                    // already contains.
                    SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder(ConnectionInfo.AdditionalConnectionInfo);
                    // Comparing with a fresh builder's value shows whether the extra info named an
                    // application; the fixed name is applied only when it did not, so an explicit
                    // Application Name is kept.
                    if (connectionStringBuilder.ApplicationName == new SqlConnectionStringBuilder().ApplicationName)
                        connectionStringBuilder.ApplicationName = "DradaVik Data Access Layer";

                    connectionStringBuilder.IntegratedSecurity = ConnectionInfo.IntegratedSecurity;
                    // With integrated security the user ID and password are not touched here, so
                    // any given in AdditionalConnectionInfo stay in the string.
                    if (!ConnectionInfo.IntegratedSecurity)
                    {
                        connectionStringBuilder.UserID = ConnectionInfo.UserName;
                        connectionStringBuilder.Password = ConnectionInfo.Password;
                    }

                    connectionStringBuilder.InitialCatalog = ConnectionInfo.Database;
                    connectionStringBuilder.DataSource = ConnectionInfo.Server;

                    _Connection = new SqlConnection(connectionStringBuilder.ConnectionString);
                    // The handler is attached before Open so that a failure or close is seen from
                    // the start. Open failures propagate to the caller and leave no connection
                    // behind, so the next read tries again.
                    _Connection.StateChange += StateChangeHandler;
                    try
                    {
                        _Connection.Open();
                    }
                    catch
                    {
                        _Connection = null;
                        throw;
                    }
                }
                return _Connection;
            }

            set
            {
                // Setting null closes the current connection and ignores any error from Close.
                // Close also raises StateChange, whose handler clears the cache before the
                // assignment below.
                if ((value == null) && (_Connection != null))
                {
                    try
                    {
                        _Connection.Close();
                    }
                    catch
                    {
                    }
                }

                _Connection = value;
            }
        }

        /// <summary>
        /// Leaves ConnectionInfo null, so it must be assigned before Connection is read or building
        /// the connection string throws NullReferenceException.
        /// </summary>
        public DataAccessLayer()
        {
        }

        public DataAccessLayer(RoyalDatabaseConnectionInfo connectionInfo)
        {
            ConnectionInfo = connectionInfo;
        }


        /// <summary>
        /// Runs a stored procedure for its effects and discards any result rows. A null parameters
        /// array, which happens when a caller passes null explicitly, adds no parameters.
        /// </summary>
        public void ExecuteSP(string storedProcName, params SqlParameter[] parameters)
        {
            SqlCommand cmd = new SqlCommand(storedProcName, Connection);
            if (parameters != null)
            {
                cmd.Parameters.AddRange(parameters);
            }

            cmd.CommandType = CommandType.StoredProcedure;

            cmd.ExecuteNonQuery();
        }

        public void ExecuteSPInto<T>(string storedProcName, ref T returnedData, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            SqlCommand cmd = new SqlCommand(storedProcName, Connection);
            if (parameters != null)
            {
                cmd.Parameters.AddRange(parameters);
            }

            cmd.CommandType = CommandType.StoredProcedure;

            // A DataSet or DataTable is filled in place. returnedData must already refer to an
            // instance, because the cast hands it to Fill unchanged and the ref argument is never
            // reassigned.
            if (typeof(T) == typeof(System.Data.DataSet))
            {
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                System.Data.DataSet tempDataSet = returnedData as System.Data.DataSet;
                adapter.Fill(tempDataSet);
            }
            else if (typeof(T) == typeof(System.Data.DataTable))
            {
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                System.Data.DataTable tempDataTable = returnedData as System.Data.DataTable;
                adapter.Fill(tempDataTable);
            }
            else
            {
                // When no row comes back, returnedData keeps the value it had on entry. A DBNull
                // column makes the cast throw; the reader is closed either way.
                SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleRow);
                try
                {
                    if (reader.Read())
                    {
                        // The cast unboxes, so T must match the column's exact type: an int column
                        // holding 5 gives 5 when T is int, but throws InvalidCastException when T
                        // is long.
                        returnedData = (T)reader[0];
                    }
                    while (reader.Read()) ;
                }
                finally
                {
                    reader.Close();
                }
            }

        }
    }


}
