/*
 * Wraps remote server methods as typed C# calls, where each public method runs one
 * stored-procedure command whose text is "ClassName.MethodName" over a shared TAdoDbxConnection.
 * Both client classes follow one pattern: a method builds its command on first use from the
 * connection, prepares it, keeps it in a field and reuses it on later calls. Inputs are written
 * into the command's parameters by position, ExecuteNonQuery runs the call, and outputs and the
 * return value are then read back from other positions. Streams passed by ref travel both ways,
 * with null sent as DBNull and DBNull returned as null. Dispose releases whichever cached commands
 * were built.
 */
using System;
using System.Data;
using System.Data.Common;
using Borland.Data;

namespace DataSnapdotnetClient
{
    /// <summary>
    /// Client for the methods addressed as TDSServerMethods; every command text in this class
    /// starts with that prefix. An instance needs only a non-null connection to start, and each
    /// method works on its own cached command, so calling one method never disturbs the parameters
    /// of another.
    /// </summary>
    internal class TDSServerMethodsClient
    {
        /// <summary>
        /// Connection that every command of this instance is created from; a constructor sets it
        /// once and nothing here replaces it, so all cached commands share it.
        /// </summary>
        private TAdoDbxConnection FDBXConnection;
        /// <summary>
        /// True when built with the one-argument constructor, otherwise whatever the caller passed
        /// as AInstanceOwner.
        /// </summary>
        private Boolean FInstanceOwner;
        /// <summary>
        /// One cached command per server method; each stays null until its method is first called,
        /// then holds a prepared command that later calls reuse with fresh parameter values.
        /// </summary>
        private TAdoDbxCommand FGetServerDateTimeCommand;
        private TAdoDbxCommand FExecuteJobCommand;
        private TAdoDbxCommand FMVPCustomerCommand;
        private TAdoDbxCommand FListofCustomerCommand;
        private TAdoDbxCommand FListofDifferentTypesCommand;
        private TAdoDbxCommand FAS_ApplyUpdatesCommand;
        private TAdoDbxCommand FAS_GetRecordsCommand;
        private TAdoDbxCommand FAS_DataRequestCommand;
        private TAdoDbxCommand FAS_GetProviderNamesCommand;
        private TAdoDbxCommand FAS_GetParamsCommand;
        private TAdoDbxCommand FAS_RowRequestCommand;
        private TAdoDbxCommand FAS_ExecuteCommand;

        /// <summary>
        /// Disposes each cached command that was built; the null checks skip methods that were
        /// never called, so disposing a client that made no calls does nothing. FDBXConnection is
        /// not disposed here.
        /// </summary>
        protected virtual void Dispose(Boolean ADisposing)
        {
            if (FGetServerDateTimeCommand != null)
                FGetServerDateTimeCommand.Dispose();

            if (FExecuteJobCommand != null)
                FExecuteJobCommand.Dispose();

            if (FMVPCustomerCommand != null)
                FMVPCustomerCommand.Dispose();

            if (FListofCustomerCommand != null)
                FListofCustomerCommand.Dispose();

            if (FListofDifferentTypesCommand != null)
                FListofDifferentTypesCommand.Dispose();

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
        /// Rejects a null connection with ArgumentException before any field is set; only null is
        /// checked, the connection's state is not. This form sets FInstanceOwner to true.
        /// </summary>
        public TDSServerMethodsClient(TAdoDbxConnection ADBXConnection)
        {
            if (ADBXConnection == null) {
                throw new ArgumentException("Connection cannot be nil.  Make sure the connection has been opened.");
            }
            FDBXConnection = ADBXConnection;
            FInstanceOwner = true;
        }

        /// <summary>
        /// Same null check as the one-argument constructor, but the caller chooses the
        /// FInstanceOwner value.
        /// </summary>
        public TDSServerMethodsClient(TAdoDbxConnection ADBXConnection, Boolean AInstanceOwner)
        {
            if (ADBXConnection == null) {
                throw new ArgumentException("Connection cannot be nil.  Make sure the connection has been opened.");
            }
            FDBXConnection = ADBXConnection;
            FInstanceOwner = AInstanceOwner;
        }

        /// <summary>
        /// Public entry point that forwards to Dispose(Boolean) with true.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// On the first call the command is created, marked as a stored procedure so its text is
        /// taken as a method name, and prepared; the code adds no parameters itself and relies on
        /// the prepared command already holding them in the server method's order. Later calls skip
        /// straight to execution.
        /// </summary>
        public DateTime GetServerDateTime()
        {
            if (FGetServerDateTimeCommand == null) {
                FGetServerDateTimeCommand = FDBXConnection.CreateCommand();
                FGetServerDateTimeCommand.CommandType = CommandType.StoredProcedure;
                FGetServerDateTimeCommand.CommandText = "TDSServerMethods.GetServerDateTime";
                FGetServerDateTimeCommand.Prepare();
            }

            // ExecuteNonQuery is used although a value comes back, because the result arrives
            // through a parameter rather than a reader.
            FGetServerDateTimeCommand.ExecuteNonQuery();
            // The unboxing cast requires parameter 0 to hold a DateTime; DBNull or any other type
            // there throws InvalidCastException.
            return (DateTime) FGetServerDateTimeCommand.Parameters[0].Value;
        }

        /// <summary>
        /// Sends JobId as parameter 0 and reads nothing back; each call overwrites the value left
        /// on the reused command by the previous call.
        /// </summary>
        public void ExecuteJob(Int32 JobId)
        {
            if (FExecuteJobCommand == null) {
                FExecuteJobCommand = FDBXConnection.CreateCommand();
                FExecuteJobCommand.CommandType = CommandType.StoredProcedure;
                FExecuteJobCommand.CommandText = "TDSServerMethods.ExecuteJob";
                FExecuteJobCommand.Prepare();
            }

            FExecuteJobCommand.Parameters[0].Value = JobId;
            FExecuteJobCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Takes no inputs and returns parameter 0 untyped, so the caller must cast it; a database
        /// null comes back as DBNull.Value, not as null.
        /// </summary>
        public Object MVPCustomer()
        {
            if (FMVPCustomerCommand == null) {
                FMVPCustomerCommand = FDBXConnection.CreateCommand();
                FMVPCustomerCommand.CommandType = CommandType.StoredProcedure;
                FMVPCustomerCommand.CommandText = "TDSServerMethods.MVPCustomer";
                FMVPCustomerCommand.Prepare();
            }

            FMVPCustomerCommand.ExecuteNonQuery();
            return FMVPCustomerCommand.Parameters[0].Value;
        }

        /// <summary>
        /// Same shape as MVPCustomer with its own cached command: no inputs, raw parameter 0 value
        /// as the result.
        /// </summary>
        public Object ListofCustomer()
        {
            if (FListofCustomerCommand == null) {
                FListofCustomerCommand = FDBXConnection.CreateCommand();
                FListofCustomerCommand.CommandType = CommandType.StoredProcedure;
                FListofCustomerCommand.CommandText = "TDSServerMethods.ListofCustomer";
                FListofCustomerCommand.Prepare();
            }

            FListofCustomerCommand.ExecuteNonQuery();
            return FListofCustomerCommand.Parameters[0].Value;
        }

        /// <summary>
        /// Same shape again: no inputs, and the raw parameter 0 value is returned without
        /// conversion.
        /// </summary>
        public Object ListofDifferentTypes()
        {
            if (FListofDifferentTypesCommand == null) {
                FListofDifferentTypesCommand = FDBXConnection.CreateCommand();
                FListofDifferentTypesCommand.CommandType = CommandType.StoredProcedure;
                FListofDifferentTypesCommand.CommandText = "TDSServerMethods.ListofDifferentTypes";
                FListofDifferentTypesCommand.Prepare();
            }

            FListofDifferentTypesCommand.ExecuteNonQuery();
            return FListofDifferentTypesCommand.Parameters[0].Value;
        }

        /// <summary>
        /// Parameter layout by index: 0 ProviderName, 1 DeltaStream and 2 MaxErrors are inputs, 3
        /// carries ErrorCount back, 4 is OwnerDataStream in both directions, and 5 is the result.
        /// The indexes must match the server method's order; shifting one would hand a value to the
        /// wrong argument.
        /// </summary>
        public Object AS_ApplyUpdates(String ProviderName, Object DeltaStream, Int32 MaxErrors, out Int32 ErrorCount, ref System.IO.Stream OwnerDataStream)
        {
            if (FAS_ApplyUpdatesCommand == null) {
                FAS_ApplyUpdatesCommand = FDBXConnection.CreateCommand();
                FAS_ApplyUpdatesCommand.CommandType = CommandType.StoredProcedure;
                FAS_ApplyUpdatesCommand.CommandText = "TDSServerMethods.AS_ApplyUpdates";
                FAS_ApplyUpdatesCommand.Prepare();
            }

            // Parameter 3 is never assigned before the call because it only carries ErrorCount
            // back.
            FAS_ApplyUpdatesCommand.Parameters[0].Value = ProviderName;
            FAS_ApplyUpdatesCommand.Parameters[1].Value = DeltaStream;
            FAS_ApplyUpdatesCommand.Parameters[2].Value = MaxErrors;
            // A null stream is sent as DBNull.Value; the reverse mapping after the call turns
            // DBNull back into null for the caller.
            if (OwnerDataStream == null)
                FAS_ApplyUpdatesCommand.Parameters[4].Value = System.DBNull.Value;
            else
                FAS_ApplyUpdatesCommand.Parameters[4].Value = OwnerDataStream;

            FAS_ApplyUpdatesCommand.ExecuteNonQuery();
            // The out argument is assigned only from the executed command; the cast requires an
            // Int32 in parameter 3.
            ErrorCount = (Int32) FAS_ApplyUpdatesCommand.Parameters[3].Value;
            // Example: called with OwnerDataStream null, the call sends DBNull; if parameter 4
            // still holds DBNull afterwards the caller gets null back, otherwise the caller's
            // reference is replaced by the Stream the command now holds.
            if (FAS_ApplyUpdatesCommand.Parameters[4].Value == System.DBNull.Value)
                OwnerDataStream = null;
            else
                OwnerDataStream = (System.IO.Stream) FAS_ApplyUpdatesCommand.Parameters[4].Value;

            // Result of the server method, returned untyped and without DBNull conversion.
            return FAS_ApplyUpdatesCommand.Parameters[5].Value;
        }

        /// <summary>
        /// Layout: 0 ProviderName, 1 Count, 2 RecsOut, 3 Options, 4 CommandText, 5 ParamReader and
        /// 6 OwnerDataStream both ways, 7 result. Index 2 is skipped when filling inputs because it
        /// only brings RecsOut back.
        /// </summary>
        public Object AS_GetRecords(String ProviderName, Int32 Count, out Int32 RecsOut, Int32 Options, String CommandText, ref System.IO.Stream ParamReader, ref System.IO.Stream OwnerDataStream)
        {
            if (FAS_GetRecordsCommand == null) {
                FAS_GetRecordsCommand = FDBXConnection.CreateCommand();
                FAS_GetRecordsCommand.CommandType = CommandType.StoredProcedure;
                FAS_GetRecordsCommand.CommandText = "TDSServerMethods.AS_GetRecords";
                FAS_GetRecordsCommand.Prepare();
            }

            FAS_GetRecordsCommand.Parameters[0].Value = ProviderName;
            FAS_GetRecordsCommand.Parameters[1].Value = Count;
            FAS_GetRecordsCommand.Parameters[3].Value = Options;
            FAS_GetRecordsCommand.Parameters[4].Value = CommandText;
            // ParamReader and OwnerDataStream get the null-to-DBNull mapping independently, so
            // either or both may be null.
            if (ParamReader == null)
                FAS_GetRecordsCommand.Parameters[5].Value = System.DBNull.Value;
            else
                FAS_GetRecordsCommand.Parameters[5].Value = ParamReader;

            if (OwnerDataStream == null)
                FAS_GetRecordsCommand.Parameters[6].Value = System.DBNull.Value;
            else
                FAS_GetRecordsCommand.Parameters[6].Value = OwnerDataStream;

            // Outputs are read only after ExecuteNonQuery; read before it, they would show the
            // inputs set above or values left by the previous call.
            FAS_GetRecordsCommand.ExecuteNonQuery();
            RecsOut = (Int32) FAS_GetRecordsCommand.Parameters[2].Value;
            // Trace: ParamReader passed as a stream s and OwnerDataStream as null sends s and
            // DBNull; after the call each ref argument is set from its own parameter, so if
            // parameter 5 holds DBNull the caller's s becomes null.
            if (FAS_GetRecordsCommand.Parameters[5].Value == System.DBNull.Value)
                ParamReader = null;
            else
                ParamReader = (System.IO.Stream) FAS_GetRecordsCommand.Parameters[5].Value;

            if (FAS_GetRecordsCommand.Parameters[6].Value == System.DBNull.Value)
                OwnerDataStream = null;
            else
                OwnerDataStream = (System.IO.Stream) FAS_GetRecordsCommand.Parameters[6].Value;

            // Parameter 7 holds the server method's result and is returned untyped.
            return FAS_GetRecordsCommand.Parameters[7].Value;
        }

        /// <summary>
        /// Plain inputs only: ProviderName at 0 and DataStream at 1, the latter assigned as given
        /// with no DBNull mapping; the result is read from parameter 2.
        /// </summary>
        public Object AS_DataRequest(String ProviderName, Object DataStream)
        {
            if (FAS_DataRequestCommand == null) {
                FAS_DataRequestCommand = FDBXConnection.CreateCommand();
                FAS_DataRequestCommand.CommandType = CommandType.StoredProcedure;
                FAS_DataRequestCommand.CommandText = "TDSServerMethods.AS_DataRequest";
                FAS_DataRequestCommand.Prepare();
            }

            FAS_DataRequestCommand.Parameters[0].Value = ProviderName;
            FAS_DataRequestCommand.Parameters[1].Value = DataStream;
            FAS_DataRequestCommand.ExecuteNonQuery();
            return FAS_DataRequestCommand.Parameters[2].Value;
        }

        /// <summary>
        /// Returns parameter 0 cast to String; DBNull there makes the reference cast throw
        /// InvalidCastException, since DBNull is not a String.
        /// </summary>
        public String AS_GetProviderNames()
        {
            if (FAS_GetProviderNamesCommand == null) {
                FAS_GetProviderNamesCommand = FDBXConnection.CreateCommand();
                FAS_GetProviderNamesCommand.CommandType = CommandType.StoredProcedure;
                FAS_GetProviderNamesCommand.CommandText = "TDSServerMethods.AS_GetProviderNames";
                FAS_GetProviderNamesCommand.Prepare();
            }

            FAS_GetProviderNamesCommand.ExecuteNonQuery();
            return (String) FAS_GetProviderNamesCommand.Parameters[0].Value;
        }

        /// <summary>
        /// Layout: 0 ProviderName, 1 OwnerDataStream in and out, 2 result.
        /// </summary>
        public Object AS_GetParams(String ProviderName, ref System.IO.Stream OwnerDataStream)
        {
            if (FAS_GetParamsCommand == null) {
                FAS_GetParamsCommand = FDBXConnection.CreateCommand();
                FAS_GetParamsCommand.CommandType = CommandType.StoredProcedure;
                FAS_GetParamsCommand.CommandText = "TDSServerMethods.AS_GetParams";
                FAS_GetParamsCommand.Prepare();
            }

            FAS_GetParamsCommand.Parameters[0].Value = ProviderName;
            if (OwnerDataStream == null)
                FAS_GetParamsCommand.Parameters[1].Value = System.DBNull.Value;
            else
                FAS_GetParamsCommand.Parameters[1].Value = OwnerDataStream;

            FAS_GetParamsCommand.ExecuteNonQuery();
            // The ref stream is always overwritten after the call: null when parameter 1 holds
            // DBNull, otherwise the Stream now held by the command.
            if (FAS_GetParamsCommand.Parameters[1].Value == System.DBNull.Value)
                OwnerDataStream = null;
            else
                OwnerDataStream = (System.IO.Stream) FAS_GetParamsCommand.Parameters[1].Value;

            return FAS_GetParamsCommand.Parameters[2].Value;
        }

        /// <summary>
        /// Layout: 0 ProviderName, 1 RowStream, 2 RequestType, 3 OwnerDataStream in and out, 4
        /// result; only OwnerDataStream gets the null and DBNull mapping.
        /// </summary>
        public Object AS_RowRequest(String ProviderName, Object RowStream, Int32 RequestType, ref System.IO.Stream OwnerDataStream)
        {
            if (FAS_RowRequestCommand == null) {
                FAS_RowRequestCommand = FDBXConnection.CreateCommand();
                FAS_RowRequestCommand.CommandType = CommandType.StoredProcedure;
                FAS_RowRequestCommand.CommandText = "TDSServerMethods.AS_RowRequest";
                FAS_RowRequestCommand.Prepare();
            }

            FAS_RowRequestCommand.Parameters[0].Value = ProviderName;
            FAS_RowRequestCommand.Parameters[1].Value = RowStream;
            FAS_RowRequestCommand.Parameters[2].Value = RequestType;
            if (OwnerDataStream == null)
                FAS_RowRequestCommand.Parameters[3].Value = System.DBNull.Value;
            else
                FAS_RowRequestCommand.Parameters[3].Value = OwnerDataStream;

            FAS_RowRequestCommand.ExecuteNonQuery();
            if (FAS_RowRequestCommand.Parameters[3].Value == System.DBNull.Value)
                OwnerDataStream = null;
            else
                OwnerDataStream = (System.IO.Stream) FAS_RowRequestCommand.Parameters[3].Value;

            return FAS_RowRequestCommand.Parameters[4].Value;
        }

        /// <summary>
        /// No result parameter here: 0 ProviderName, 1 CommandText, 2 ParamReader and 3
        /// OwnerDataStream both ways, so the ref streams are the only outputs.
        /// </summary>
        public void AS_Execute(String ProviderName, String CommandText, ref System.IO.Stream ParamReader, ref System.IO.Stream OwnerDataStream)
        {
            if (FAS_ExecuteCommand == null) {
                FAS_ExecuteCommand = FDBXConnection.CreateCommand();
                FAS_ExecuteCommand.CommandType = CommandType.StoredProcedure;
                FAS_ExecuteCommand.CommandText = "TDSServerMethods.AS_Execute";
                FAS_ExecuteCommand.Prepare();
            }

            FAS_ExecuteCommand.Parameters[0].Value = ProviderName;
            FAS_ExecuteCommand.Parameters[1].Value = CommandText;
            if (ParamReader == null)
                FAS_ExecuteCommand.Parameters[2].Value = System.DBNull.Value;
            else
                FAS_ExecuteCommand.Parameters[2].Value = ParamReader;
            // OwnerDataStream is mapped separately from ParamReader, so passing one stream and
            // null for the other is accepted.
            if (OwnerDataStream == null)
                FAS_ExecuteCommand.Parameters[3].Value = System.DBNull.Value;
            else
                FAS_ExecuteCommand.Parameters[3].Value = OwnerDataStream;

            FAS_ExecuteCommand.ExecuteNonQuery();
            // Both ref streams are overwritten after every call, each with null whenever its
            // parameter holds DBNull.
            if (FAS_ExecuteCommand.Parameters[2].Value == System.DBNull.Value)
                ParamReader = null;
            else
                ParamReader = (System.IO.Stream) FAS_ExecuteCommand.Parameters[2].Value;

            if (FAS_ExecuteCommand.Parameters[3].Value == System.DBNull.Value)
                OwnerDataStream = null;
            else
                OwnerDataStream = (System.IO.Stream) FAS_ExecuteCommand.Parameters[3].Value;
        }
    }

    /// <summary>
    /// Client for the methods addressed as TDMMainServerModule, built on the same lazy,
    /// cached-command pattern as TDSServerMethodsClient. Its AS_ methods share names, signatures
    /// and parameter indexes with that class, but their command text targets this module instead.
    /// </summary>
    internal class TDMMainServerModuleClient
    {
        /// <summary>
        /// The same connection object may be given to both clients; each client still builds and
        /// caches its own commands from it.
        /// </summary>
        private TAdoDbxConnection FDBXConnection;
        /// <summary>
        /// True from the one-argument constructor, else the caller's AInstanceOwner value.
        /// </summary>
        private Boolean FInstanceOwner;
        /// <summary>
        /// Each command field is null until its method's first call, then reused on every later
        /// call.
        /// </summary>
        private TAdoDbxCommand FIpAddressCommand;
        private TAdoDbxCommand FServerComputerNameCommand;
        private TAdoDbxCommand FAS_ApplyUpdatesCommand;
        private TAdoDbxCommand FAS_GetRecordsCommand;
        private TAdoDbxCommand FAS_DataRequestCommand;
        private TAdoDbxCommand FAS_GetProviderNamesCommand;
        private TAdoDbxCommand FAS_GetParamsCommand;
        private TAdoDbxCommand FAS_RowRequestCommand;
        private TAdoDbxCommand FAS_ExecuteCommand;

        /// <summary>
        /// Releases only the commands that were built, skipping null fields; FDBXConnection is left
        /// untouched.
        /// </summary>
        protected virtual void Dispose(Boolean ADisposing)
        {
            if (FIpAddressCommand != null)
                FIpAddressCommand.Dispose();

            if (FServerComputerNameCommand != null)
                FServerComputerNameCommand.Dispose();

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
        /// Throws ArgumentException on a null connection; the owner flag defaults to true.
        /// </summary>
        public TDMMainServerModuleClient(TAdoDbxConnection ADBXConnection)
        {
            if (ADBXConnection == null) {
                throw new ArgumentException("Connection cannot be nil.  Make sure the connection has been opened.");
            }
            FDBXConnection = ADBXConnection;
            FInstanceOwner = true;
        }

        /// <summary>
        /// Lets the caller choose the owner flag; a null connection still throws.
        /// </summary>
        public TDMMainServerModuleClient(TAdoDbxConnection ADBXConnection, Boolean AInstanceOwner)
        {
            if (ADBXConnection == null) {
                throw new ArgumentException("Connection cannot be nil.  Make sure the connection has been opened.");
            }
            FDBXConnection = ADBXConnection;
            FInstanceOwner = AInstanceOwner;
        }

        /// <summary>
        /// Forwards to Dispose(Boolean) with true.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Built and prepared on first use; the address comes back in parameter 0 as a String, and
        /// a DBNull there makes the cast throw.
        /// </summary>
        public String IpAddress()
        {
            if (FIpAddressCommand == null) {
                FIpAddressCommand = FDBXConnection.CreateCommand();
                FIpAddressCommand.CommandType = CommandType.StoredProcedure;
                FIpAddressCommand.CommandText = "TDMMainServerModule.IpAddress";
                FIpAddressCommand.Prepare();
            }

            FIpAddressCommand.ExecuteNonQuery();
            return (String) FIpAddressCommand.Parameters[0].Value;
        }

        /// <summary>
        /// Same shape as IpAddress with its own cached command: no inputs, String result at
        /// parameter 0.
        /// </summary>
        public String ServerComputerName()
        {
            if (FServerComputerNameCommand == null) {
                FServerComputerNameCommand = FDBXConnection.CreateCommand();
                FServerComputerNameCommand.CommandType = CommandType.StoredProcedure;
                FServerComputerNameCommand.CommandText = "TDMMainServerModule.ServerComputerName";
                FServerComputerNameCommand.Prepare();
            }

            FServerComputerNameCommand.ExecuteNonQuery();
            return (String) FServerComputerNameCommand.Parameters[0].Value;
        }

        /// <summary>
        /// Indexes as in the other client: inputs at 0 to 2, ErrorCount read from 3 after the call,
        /// OwnerDataStream at 4 both ways, result at 5.
        /// </summary>
        public Object AS_ApplyUpdates(String ProviderName, Object DeltaStream, Int32 MaxErrors, out Int32 ErrorCount, ref System.IO.Stream OwnerDataStream)
        {
            if (FAS_ApplyUpdatesCommand == null) {
                FAS_ApplyUpdatesCommand = FDBXConnection.CreateCommand();
                FAS_ApplyUpdatesCommand.CommandType = CommandType.StoredProcedure;
                FAS_ApplyUpdatesCommand.CommandText = "TDMMainServerModule.AS_ApplyUpdates";
                FAS_ApplyUpdatesCommand.Prepare();
            }

            FAS_ApplyUpdatesCommand.Parameters[0].Value = ProviderName;
            FAS_ApplyUpdatesCommand.Parameters[1].Value = DeltaStream;
            FAS_ApplyUpdatesCommand.Parameters[2].Value = MaxErrors;
            if (OwnerDataStream == null)
                FAS_ApplyUpdatesCommand.Parameters[4].Value = System.DBNull.Value;
            else
                FAS_ApplyUpdatesCommand.Parameters[4].Value = OwnerDataStream;

            FAS_ApplyUpdatesCommand.ExecuteNonQuery();
            // ErrorCount is never sent; parameter 3 is only read, and the unboxing cast needs an
            // Int32 there.
            ErrorCount = (Int32) FAS_ApplyUpdatesCommand.Parameters[3].Value;
            if (FAS_ApplyUpdatesCommand.Parameters[4].Value == System.DBNull.Value)
                OwnerDataStream = null;
            else
                OwnerDataStream = (System.IO.Stream) FAS_ApplyUpdatesCommand.Parameters[4].Value;

            return FAS_ApplyUpdatesCommand.Parameters[5].Value;
        }

        /// <summary>
        /// Inputs go to 0, 1, 3, 4, 5 and 6; index 2 holds RecsOut and is read back after the call,
        /// and 7 holds the result.
        /// </summary>
        public Object AS_GetRecords(String ProviderName, Int32 Count, out Int32 RecsOut, Int32 Options, String CommandText, ref System.IO.Stream ParamReader, ref System.IO.Stream OwnerDataStream)
        {
            if (FAS_GetRecordsCommand == null) {
                FAS_GetRecordsCommand = FDBXConnection.CreateCommand();
                FAS_GetRecordsCommand.CommandType = CommandType.StoredProcedure;
                FAS_GetRecordsCommand.CommandText = "TDMMainServerModule.AS_GetRecords";
                FAS_GetRecordsCommand.Prepare();
            }

            FAS_GetRecordsCommand.Parameters[0].Value = ProviderName;
            FAS_GetRecordsCommand.Parameters[1].Value = Count;
            FAS_GetRecordsCommand.Parameters[3].Value = Options;
            FAS_GetRecordsCommand.Parameters[4].Value = CommandText;
            if (ParamReader == null)
                FAS_GetRecordsCommand.Parameters[5].Value = System.DBNull.Value;
            else
                FAS_GetRecordsCommand.Parameters[5].Value = ParamReader;

            if (OwnerDataStream == null)
                FAS_GetRecordsCommand.Parameters[6].Value = System.DBNull.Value;
            else
                FAS_GetRecordsCommand.Parameters[6].Value = OwnerDataStream;

            FAS_GetRecordsCommand.ExecuteNonQuery();
            // RecsOut is taken from parameter 2 once the call has run; the cast requires an Int32
            // value.
            RecsOut = (Int32) FAS_GetRecordsCommand.Parameters[2].Value;
            if (FAS_GetRecordsCommand.Parameters[5].Value == System.DBNull.Value)
                ParamReader = null;
            else
                ParamReader = (System.IO.Stream) FAS_GetRecordsCommand.Parameters[5].Value;

            if (FAS_GetRecordsCommand.Parameters[6].Value == System.DBNull.Value)
                OwnerDataStream = null;
            else
                OwnerDataStream = (System.IO.Stream) FAS_GetRecordsCommand.Parameters[6].Value;

            return FAS_GetRecordsCommand.Parameters[7].Value;
        }

        /// <summary>
        /// DataStream is assigned as given with no DBNull mapping; the result comes from parameter
        /// 2.
        /// </summary>
        public Object AS_DataRequest(String ProviderName, Object DataStream)
        {
            if (FAS_DataRequestCommand == null) {
                FAS_DataRequestCommand = FDBXConnection.CreateCommand();
                FAS_DataRequestCommand.CommandType = CommandType.StoredProcedure;
                FAS_DataRequestCommand.CommandText = "TDMMainServerModule.AS_DataRequest";
                FAS_DataRequestCommand.Prepare();
            }

            FAS_DataRequestCommand.Parameters[0].Value = ProviderName;
            FAS_DataRequestCommand.Parameters[1].Value = DataStream;
            FAS_DataRequestCommand.ExecuteNonQuery();
            return FAS_DataRequestCommand.Parameters[2].Value;
        }

        /// <summary>
        /// String result at parameter 0; the reference cast throws if it holds DBNull.
        /// </summary>
        public String AS_GetProviderNames()
        {
            if (FAS_GetProviderNamesCommand == null) {
                FAS_GetProviderNamesCommand = FDBXConnection.CreateCommand();
                FAS_GetProviderNamesCommand.CommandType = CommandType.StoredProcedure;
                FAS_GetProviderNamesCommand.CommandText = "TDMMainServerModule.AS_GetProviderNames";
                FAS_GetProviderNamesCommand.Prepare();
            }

            FAS_GetProviderNamesCommand.ExecuteNonQuery();
            return (String) FAS_GetProviderNamesCommand.Parameters[0].Value;
        }

        /// <summary>
        /// OwnerDataStream at 1 is mapped null to DBNull before the call and DBNull to null after
        /// it; the result is at 2.
        /// </summary>
        public Object AS_GetParams(String ProviderName, ref System.IO.Stream OwnerDataStream)
        {
            if (FAS_GetParamsCommand == null) {
                FAS_GetParamsCommand = FDBXConnection.CreateCommand();
                FAS_GetParamsCommand.CommandType = CommandType.StoredProcedure;
                FAS_GetParamsCommand.CommandText = "TDMMainServerModule.AS_GetParams";
                FAS_GetParamsCommand.Prepare();
            }

            FAS_GetParamsCommand.Parameters[0].Value = ProviderName;
            if (OwnerDataStream == null)
                FAS_GetParamsCommand.Parameters[1].Value = System.DBNull.Value;
            else
                FAS_GetParamsCommand.Parameters[1].Value = OwnerDataStream;

            FAS_GetParamsCommand.ExecuteNonQuery();
            if (FAS_GetParamsCommand.Parameters[1].Value == System.DBNull.Value)
                OwnerDataStream = null;
            else
                OwnerDataStream = (System.IO.Stream) FAS_GetParamsCommand.Parameters[1].Value;

            return FAS_GetParamsCommand.Parameters[2].Value;
        }

        /// <summary>
        /// RowStream and RequestType are plain inputs at 1 and 2; OwnerDataStream at 3 makes the
        /// round trip; the result is at 4.
        /// </summary>
        public Object AS_RowRequest(String ProviderName, Object RowStream, Int32 RequestType, ref System.IO.Stream OwnerDataStream)
        {
            if (FAS_RowRequestCommand == null) {
                FAS_RowRequestCommand = FDBXConnection.CreateCommand();
                FAS_RowRequestCommand.CommandType = CommandType.StoredProcedure;
                FAS_RowRequestCommand.CommandText = "TDMMainServerModule.AS_RowRequest";
                FAS_RowRequestCommand.Prepare();
            }

            FAS_RowRequestCommand.Parameters[0].Value = ProviderName;
            FAS_RowRequestCommand.Parameters[1].Value = RowStream;
            FAS_RowRequestCommand.Parameters[2].Value = RequestType;
            if (OwnerDataStream == null)
                FAS_RowRequestCommand.Parameters[3].Value = System.DBNull.Value;
            else
                FAS_RowRequestCommand.Parameters[3].Value = OwnerDataStream;

            FAS_RowRequestCommand.ExecuteNonQuery();
            if (FAS_RowRequestCommand.Parameters[3].Value == System.DBNull.Value)
                OwnerDataStream = null;
            else
                OwnerDataStream = (System.IO.Stream) FAS_RowRequestCommand.Parameters[3].Value;

            return FAS_RowRequestCommand.Parameters[4].Value;
        }

        /// <summary>
        /// Returns nothing; the only values that come back are the two ref streams at parameters 2
        /// and 3.
        /// </summary>
        public void AS_Execute(String ProviderName, String CommandText, ref System.IO.Stream ParamReader, ref System.IO.Stream OwnerDataStream)
        {
            if (FAS_ExecuteCommand == null) {
                FAS_ExecuteCommand = FDBXConnection.CreateCommand();
                FAS_ExecuteCommand.CommandType = CommandType.StoredProcedure;
                FAS_ExecuteCommand.CommandText = "TDMMainServerModule.AS_Execute";
                FAS_ExecuteCommand.Prepare();
            }

            FAS_ExecuteCommand.Parameters[0].Value = ProviderName;
            FAS_ExecuteCommand.Parameters[1].Value = CommandText;
            if (ParamReader == null)
                FAS_ExecuteCommand.Parameters[2].Value = System.DBNull.Value;
            else
                FAS_ExecuteCommand.Parameters[2].Value = ParamReader;

            if (OwnerDataStream == null)
                FAS_ExecuteCommand.Parameters[3].Value = System.DBNull.Value;
            else
                FAS_ExecuteCommand.Parameters[3].Value = OwnerDataStream;

            // Both streams are reassigned after execution, each on its own, so one may come back
            // null while the other holds a Stream.
            FAS_ExecuteCommand.ExecuteNonQuery();
            if (FAS_ExecuteCommand.Parameters[2].Value == System.DBNull.Value)
                ParamReader = null;
            else
                ParamReader = (System.IO.Stream) FAS_ExecuteCommand.Parameters[2].Value;

            if (FAS_ExecuteCommand.Parameters[3].Value == System.DBNull.Value)
                OwnerDataStream = null;
            else
                OwnerDataStream = (System.IO.Stream) FAS_ExecuteCommand.Parameters[3].Value;
        }
    }
}
