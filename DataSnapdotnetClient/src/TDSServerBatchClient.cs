/*
 * Wraps the TDSServerBatch server methods as .NET calls over a connection that the caller
 * supplies. Each public method creates its own stored-procedure command named
 * "TDSServerBatch.<method>" on first use, prepares it once, and keeps it in a field for later
 * calls. Arguments are written into the command's parameters by position, and the command is
 * executed. Out values, ref values and the return value are then read back from positions after
 * the inputs, with null streams mapped to DBNull and back. Dispose releases whichever cached
 * commands were created.
 */
using System;
using Borland.Data;
using System.Data;
using System.IO;

namespace DataSnapdotnetClient
{
    /// <summary>
    /// TDSServerBatchClient class.  
    /// This class is a dotnet proxy for TDSServerBatch RPC.
    /// You provide the constructor your own connection.
    /// </summary>
    internal class TDSServerBatchClient
    {
        /// <summary>
        /// Every cached command is created from this connection; a constructor sets it once, and it
        /// is never null.
        /// </summary>
        private TAdoDbxConnection FDBXConnection;
        /// <summary>
        /// Ownership flag set by the constructors; the one-argument constructor always sets it to
        /// true.
        /// </summary>
        private bool FInstanceOwner;

		/// <summary>
		/// Throws ArgumentException on a null connection; nothing is opened here, so the connection
		/// must be usable when a method first creates and prepares its command.
		/// </summary>
		public TDSServerBatchClient(TAdoDbxConnection ADBXConnection) 
		{
            if (ADBXConnection == null)
                throw new System.ArgumentException("Connection cannot be nil.  Make sure the connection has been opened.");
            FDBXConnection = ADBXConnection;
            FInstanceOwner = true;
        }

		/// <summary>
		/// Has the same null check as the other constructor, but lets the caller choose the
		/// ownership flag.
		/// </summary>
		public TDSServerBatchClient(TAdoDbxConnection ADBXConnection, Boolean AInstanceOwner) 
		{
            if (ADBXConnection == null)
                throw new System.ArgumentException("Connection cannot be nil.  Make sure the connection has been opened.");
            FDBXConnection = ADBXConnection;
            FInstanceOwner = AInstanceOwner;
        }


#region Cleanup

        /// <summary>
        /// Disposes each command field that is non-null, so commands for methods never called are
        /// skipped.
        /// </summary>
        protected virtual void Dispose(Boolean ADisposing)
        {
            if (FStartBackupCommand != null)
                FStartBackupCommand.Dispose();
            if (FAS_ApplyUpdatesCommand != null)
                FAS_ApplyUpdatesCommand.Dispose();
            if (FAS_GetRecordsCommand != null)
                FAS_GetRecordsCommand.Dispose();
            if (FAS_DataRequestCommand != null)
                FAS_DataRequestCommand.Dispose();
            if (FAS_GetProviderNamesCommand != null)
                FAS_GetProviderNamesCommand.Dispose();
            if (FAS_GetParamsCommand != null)
                FAS_GetParamsCommand.Dispose();
            if (FAS_RowRequestCommand != null)
                FAS_RowRequestCommand.Dispose();
            if (FAS_ExecuteCommand != null)
                FAS_ExecuteCommand.Dispose();
        }

        /// <summary>
        /// Forwards to Dispose(true); this class's code here does not close the connection itself.
        /// </summary>
        public virtual void  Dispose()
        {
			Dispose(true);
        }
#endregion 

#region Methods

        /// <summary>
        /// This command is created on the first StartBackup call and reused on every later call.
        /// </summary>
        private TAdoDbxCommand FStartBackupCommand;

        public void StartBackup(Object sMessage, String sBackupFileName)
        {
            // The command is created and prepared only on first use; the code below indexes
            // Parameters without adding any, relying on the prepared command to expose them.
            if (this.FStartBackupCommand == null)
            {
                this.FStartBackupCommand = FDBXConnection.CreateCommand();
                this.FStartBackupCommand.CommandType = CommandType.StoredProcedure;
                this.FStartBackupCommand.CommandText = "TDSServerBatch.StartBackup";
                this.FStartBackupCommand.Prepare();
            }
            // The parameter positions follow the server method's argument order: the message
            // first, then the file name.
            this.FStartBackupCommand.Parameters[0].Value = sMessage;
            this.FStartBackupCommand.Parameters[1].Value = sBackupFileName;
            this.FStartBackupCommand.ExecuteNonQuery();
		}

        /// <summary>
        /// Cached command for AS_ApplyUpdates, built on its first call.
        /// </summary>
        private TAdoDbxCommand FAS_ApplyUpdatesCommand;

        public Object AS_ApplyUpdates(String ProviderName, Object DeltaStream, int MaxErrors, out int ErrorCount, ref Stream OwnerDataStream)
        {
            if (this.FAS_ApplyUpdatesCommand == null)
            {
                this.FAS_ApplyUpdatesCommand = FDBXConnection.CreateCommand();
                this.FAS_ApplyUpdatesCommand.CommandType = CommandType.StoredProcedure;
                this.FAS_ApplyUpdatesCommand.CommandText = "TDSServerBatch.AS_ApplyUpdates";
                this.FAS_ApplyUpdatesCommand.Prepare();
            }
            this.FAS_ApplyUpdatesCommand.Parameters[0].Value = ProviderName;
            this.FAS_ApplyUpdatesCommand.Parameters[1].Value = DeltaStream;
            this.FAS_ApplyUpdatesCommand.Parameters[2].Value = MaxErrors;
            // A null ref stream is sent as DBNull.Value, and after execution DBNull maps back to
            // null, so the caller sees null both ways.
            if (OwnerDataStream == null)
                this.FAS_ApplyUpdatesCommand.Parameters[4].Value = DBNull.Value;
            else
                this.FAS_ApplyUpdatesCommand.Parameters[4].Value = OwnerDataStream;

            this.FAS_ApplyUpdatesCommand.ExecuteNonQuery();
            // Index 3 holds the out ErrorCount, which has a value only after execution; the
            // unboxing cast throws if it comes back as DBNull or as anything but a boxed int.
            ErrorCount = (int) this.FAS_ApplyUpdatesCommand.Parameters[3].Value;
            if (this.FAS_ApplyUpdatesCommand.Parameters[4].Value == DBNull.Value)
                OwnerDataStream = null;
            else
                OwnerDataStream = (Stream) this.FAS_ApplyUpdatesCommand.Parameters[4].Value;
            // The five arguments use indexes 0 to 4, so the method's return value sits at index 5.
            return this.FAS_ApplyUpdatesCommand.Parameters[5].Value;
        }

        private TAdoDbxCommand FAS_GetRecordsCommand;

        public Object AS_GetRecords(String ProviderName, int Count, out int RecsOut, int Options, String CommandText, ref Stream ParamReader, ref Stream OwnerDataStream)
        {
            if (this.FAS_GetRecordsCommand == null)
            {
                // Lazy creation works as in StartBackup, and one prepared command serves every
                // later call.
                this.FAS_GetRecordsCommand = FDBXConnection.CreateCommand();
                this.FAS_GetRecordsCommand.CommandType = CommandType.StoredProcedure;
                this.FAS_GetRecordsCommand.CommandText = "TDSServerBatch.AS_GetRecords";
                this.FAS_GetRecordsCommand.Prepare();
            }
            this.FAS_GetRecordsCommand.Parameters[0].Value = ProviderName;
            this.FAS_GetRecordsCommand.Parameters[1].Value = Count;
            // Index 2 gets no input because it is the out RecsOut, so Options moves to index 3.
            this.FAS_GetRecordsCommand.Parameters[3].Value = Options;
            this.FAS_GetRecordsCommand.Parameters[4].Value = CommandText;
            if (ParamReader == null)
                this.FAS_GetRecordsCommand.Parameters[5].Value = DBNull.Value;
            else
                this.FAS_GetRecordsCommand.Parameters[5].Value = ParamReader;
            if (OwnerDataStream == null)
                this.FAS_GetRecordsCommand.Parameters[6].Value = DBNull.Value;
            else
                this.FAS_GetRecordsCommand.Parameters[6].Value = OwnerDataStream;

            this.FAS_GetRecordsCommand.ExecuteNonQuery();
            // RecsOut is read from index 2 only after execution, with the same unboxing-cast rule
            // as ErrorCount.
            RecsOut = (int) this.FAS_GetRecordsCommand.Parameters[2].Value;
            // Both ref streams are mapped back independently, so either one can return as null
            // while the other carries data.
            if (this.FAS_GetRecordsCommand.Parameters[5].Value == DBNull.Value)
                ParamReader = null;
            else
                ParamReader = (Stream) this.FAS_GetRecordsCommand.Parameters[5].Value;
            if (this.FAS_GetRecordsCommand.Parameters[6].Value == DBNull.Value)
                OwnerDataStream = null;
            else
                OwnerDataStream = (Stream) this.FAS_GetRecordsCommand.Parameters[6].Value;
            // The seven arguments use indexes 0 to 6, so the result is at index 7.
            return this.FAS_GetRecordsCommand.Parameters[7].Value;
        }

        private TAdoDbxCommand FAS_DataRequestCommand;

        public Object AS_DataRequest(String ProviderName, Object DataStream)
        {
            if (this.FAS_DataRequestCommand == null)
            {
                this.FAS_DataRequestCommand = FDBXConnection.CreateCommand();
                this.FAS_DataRequestCommand.CommandType = CommandType.StoredProcedure;
                this.FAS_DataRequestCommand.CommandText = "TDSServerBatch.AS_DataRequest";
                this.FAS_DataRequestCommand.Prepare();
            }
            // DataStream is sent exactly as given; unlike the ref streams, a null here gets no
            // mapping to DBNull.
            this.FAS_DataRequestCommand.Parameters[0].Value = ProviderName;
            this.FAS_DataRequestCommand.Parameters[1].Value = DataStream;
            this.FAS_DataRequestCommand.ExecuteNonQuery();
            // The two arguments use indexes 0 and 1, so the result is at index 2.
            return this.FAS_DataRequestCommand.Parameters[2].Value;
        }

        private TAdoDbxCommand FAS_GetProviderNamesCommand;

        public String AS_GetProviderNames()
        {
            if (this.FAS_GetProviderNamesCommand == null)
            {
                this.FAS_GetProviderNamesCommand = FDBXConnection.CreateCommand();
                this.FAS_GetProviderNamesCommand.CommandType = CommandType.StoredProcedure;
                this.FAS_GetProviderNamesCommand.CommandText = "TDSServerBatch.AS_GetProviderNames";
                this.FAS_GetProviderNamesCommand.Prepare();
            }

            // With no arguments, the return value is the only parameter, at index 0; the cast to
            // String throws if it comes back as DBNull.
            this.FAS_GetProviderNamesCommand.ExecuteNonQuery();
            return (String) this.FAS_GetProviderNamesCommand.Parameters[0].Value;
        }

        private TAdoDbxCommand FAS_GetParamsCommand;

        public Object AS_GetParams(String ProviderName, ref Stream OwnerDataStream)
        {
            if (this.FAS_GetParamsCommand == null)
            {
                this.FAS_GetParamsCommand = FDBXConnection.CreateCommand();
                this.FAS_GetParamsCommand.CommandType = CommandType.StoredProcedure;
                this.FAS_GetParamsCommand.CommandText = "TDSServerBatch.AS_GetParams";
                this.FAS_GetParamsCommand.Prepare();
            }
            this.FAS_GetParamsCommand.Parameters[0].Value = ProviderName;
            // OwnerDataStream is an in/out value at index 1, so the result follows at index 2.
            if (OwnerDataStream == null)
                this.FAS_GetParamsCommand.Parameters[1].Value = DBNull.Value;
            else
                this.FAS_GetParamsCommand.Parameters[1].Value = OwnerDataStream;

            this.FAS_GetParamsCommand.ExecuteNonQuery();
            if (this.FAS_GetParamsCommand.Parameters[1].Value == DBNull.Value)
                OwnerDataStream = null;
            else
                OwnerDataStream = (Stream) this.FAS_GetParamsCommand.Parameters[1].Value;
            return this.FAS_GetParamsCommand.Parameters[2].Value;
        }

        private TAdoDbxCommand FAS_RowRequestCommand;

        public Object AS_RowRequest(String ProviderName, Object RowStream, int RequestType, ref Stream OwnerDataStream)
        {
            if (this.FAS_RowRequestCommand == null)
            {
                this.FAS_RowRequestCommand = FDBXConnection.CreateCommand();
                this.FAS_RowRequestCommand.CommandType = CommandType.StoredProcedure;
                this.FAS_RowRequestCommand.CommandText = "TDSServerBatch.AS_RowRequest";
                this.FAS_RowRequestCommand.Prepare();
            }
            this.FAS_RowRequestCommand.Parameters[0].Value = ProviderName;
            this.FAS_RowRequestCommand.Parameters[1].Value = RowStream;
            // RequestType is passed through unchanged as an int at index 2.
            this.FAS_RowRequestCommand.Parameters[2].Value = RequestType;
            if (OwnerDataStream == null)
                this.FAS_RowRequestCommand.Parameters[3].Value = DBNull.Value;
            else
                this.FAS_RowRequestCommand.Parameters[3].Value = OwnerDataStream;

            this.FAS_RowRequestCommand.ExecuteNonQuery();
            if (this.FAS_RowRequestCommand.Parameters[3].Value == DBNull.Value)
                OwnerDataStream = null;
            else
                OwnerDataStream = (Stream) this.FAS_RowRequestCommand.Parameters[3].Value;
            // The four arguments use indexes 0 to 3, so the result is at index 4.
            return this.FAS_RowRequestCommand.Parameters[4].Value;
        }

        private TAdoDbxCommand FAS_ExecuteCommand;

        public void AS_Execute(String ProviderName, String CommandText, ref Stream ParamReader, ref Stream OwnerDataStream)
        {
            if (this.FAS_ExecuteCommand == null)
            {
                this.FAS_ExecuteCommand = FDBXConnection.CreateCommand();
                this.FAS_ExecuteCommand.CommandType = CommandType.StoredProcedure;
                this.FAS_ExecuteCommand.CommandText = "TDSServerBatch.AS_Execute";
                this.FAS_ExecuteCommand.Prepare();
            }
            this.FAS_ExecuteCommand.Parameters[0].Value = ProviderName;
            this.FAS_ExecuteCommand.Parameters[1].Value = CommandText;
            // The ParamReader at index 2 and the OwnerDataStream at index 3 are both in/out
            // values, each with its own null-to-DBNull mapping.
            if (ParamReader == null)
                this.FAS_ExecuteCommand.Parameters[2].Value = DBNull.Value;
            else
                this.FAS_ExecuteCommand.Parameters[2].Value = ParamReader;
            if (OwnerDataStream == null)
                this.FAS_ExecuteCommand.Parameters[3].Value = DBNull.Value;
            else
                this.FAS_ExecuteCommand.Parameters[3].Value = OwnerDataStream;

            this.FAS_ExecuteCommand.ExecuteNonQuery();
            // This method has no return value, so after execution only the two ref streams are
            // read back.
            if (this.FAS_ExecuteCommand.Parameters[2].Value == DBNull.Value)
                ParamReader = null;
            else
                ParamReader = (Stream) this.FAS_ExecuteCommand.Parameters[2].Value;
            if (this.FAS_ExecuteCommand.Parameters[3].Value == DBNull.Value)
                OwnerDataStream = null;
            else
                OwnerDataStream = (Stream) this.FAS_ExecuteCommand.Parameters[3].Value;
        }
#endregion 
    }
}
