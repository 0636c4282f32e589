/*
 * Wraps the provider methods of TLookupServerRDM as typed calls over a TAdoDbxConnection. Each
 * method gets one stored-procedure command, created and prepared on its first call and then
 * reused. A call writes its inputs into the command's Parameters by fixed position, executes, and
 * reads outputs and the result back from later positions. Streams passed by ref make a round trip:
 * a null reference is sent as DBNull.Value, and a DBNull coming back becomes null, so on return
 * the caller's variable holds null or a Stream. Most methods return the last parameter's raw
 * object without casting it.
 */
using System;
using System.Data;
using System.IO;
using Borland.Data;

namespace DataSnapdotnetClient {
  internal class TLookupServerRDMClient {
    /// <summary>
    /// Frees each command created so far; fields for methods never called are still null and are
    /// skipped. The connection itself is not disposed.
    /// </summary>
    protected virtual void Dispose(bool ADisposing) {
      if (this.FAS_ApplyUpdatesCommand != null) this.FAS_ApplyUpdatesCommand.Dispose();
      if (this.FAS_GetRecordsCommand != null) this.FAS_GetRecordsCommand.Dispose();
      if (this.FAS_DataRequestCommand != null) this.FAS_DataRequestCommand.Dispose();
      if (this.FAS_GetProviderNamesCommand != null) this.FAS_GetProviderNamesCommand.Dispose();
      if (this.FAS_GetParamsCommand != null) this.FAS_GetParamsCommand.Dispose();
      if (this.FAS_RowRequestCommand != null) this.FAS_RowRequestCommand.Dispose();
      if (this.FAS_ExecuteCommand != null) this.FAS_ExecuteCommand.Dispose();
    }

    /// <summary>
    /// Throws ArgumentException for a null connection; this overload stores true in FInstanceOwner.
    /// </summary>
    public TLookupServerRDMClient(TAdoDbxConnection ADBXConnection) {
      if (ADBXConnection == null) throw new System.ArgumentException("Connection cannot be nil.  Make sure the connection has been opened.");
      FDBXConnection = ADBXConnection;
      this.FInstanceOwner = true;
    }

    /// <summary>
    /// Same null check, with FInstanceOwner taken from the caller.
    /// </summary>
    public TLookupServerRDMClient(TAdoDbxConnection ADBXConnection, bool AInstanceOwner) {
      if (ADBXConnection == null) throw new System.ArgumentException("Connection cannot be nil.  Make sure the connection has been opened.");
      FDBXConnection = ADBXConnection;
      this.FInstanceOwner = AInstanceOwner;
    }

    /// <summary>
    /// Forwards to the virtual overload so subclasses can extend cleanup.
    /// </summary>
    public virtual void  Dispose() {
      Dispose(true);
    }

    /// <summary>
    /// Positions: 0 ProviderName, 1 DeltaStream, 2 MaxErrors, 3 ErrorCount out, 4 OwnerDataStream
    /// both ways, 5 the result. Position 3 is never written because it only carries ErrorCount
    /// back.
    /// </summary>
    public object AS_ApplyUpdates(string ProviderName, object DeltaStream, int MaxErrors, out int ErrorCount, ref Stream OwnerDataStream) {
      if (this.FAS_ApplyUpdatesCommand == null) {
        this.FAS_ApplyUpdatesCommand = this.FDBXConnection.CreateCommand();
        this.FAS_ApplyUpdatesCommand.CommandType = System.Data.CommandType.StoredProcedure;
        this.FAS_ApplyUpdatesCommand.CommandText = "TLookupServerRDM.AS_ApplyUpdates";
        this.FAS_ApplyUpdatesCommand.Prepare();
      }
      this.FAS_ApplyUpdatesCommand.Parameters[0].Value = ProviderName;
      this.FAS_ApplyUpdatesCommand.Parameters[1].Value = DeltaStream;
      this.FAS_ApplyUpdatesCommand.Parameters[2].Value = MaxErrors;
      // A null stream is mapped to DBNull.Value, the ADO.NET marker for a database null, before
      // the parameter is sent.
      if (OwnerDataStream == null)
        this.FAS_ApplyUpdatesCommand.Parameters[4].Value = System.DBNull.Value;
      else
        this.FAS_ApplyUpdatesCommand.Parameters[4].Value = OwnerDataStream;
      this.FAS_ApplyUpdatesCommand.ExecuteNonQuery();
      // ErrorCount is read only after execution. The int cast throws if parameter 3 holds DBNull
      // or a non-int.
      ErrorCount = (int)this.FAS_ApplyUpdatesCommand.Parameters[3].Value;
      // Reverse mapping: DBNull becomes null, and any other value must be a Stream or the cast
      // throws InvalidCastException.
      if (this.FAS_ApplyUpdatesCommand.Parameters[4].Value == System.DBNull.Value)
        OwnerDataStream = null;
      else
        OwnerDataStream = (Stream)this.FAS_ApplyUpdatesCommand.Parameters[4].Value;
      // Returned as an uncast object, so the caller decides how to interpret it.
      return this.FAS_ApplyUpdatesCommand.Parameters[5].Value;
    }

    /// <summary>
    /// Positions: 0 ProviderName, 1 Count, 2 RecsOut out, 3 Options, 4 CommandText, 5 ParamReader,
    /// 6 OwnerDataStream, 7 the result.
    /// </summary>
    public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref Stream ParamReader, ref Stream OwnerDataStream) {
      if (this.FAS_GetRecordsCommand == null) {
        this.FAS_GetRecordsCommand = this.FDBXConnection.CreateCommand();
        this.FAS_GetRecordsCommand.CommandType = System.Data.CommandType.StoredProcedure;
        this.FAS_GetRecordsCommand.CommandText = "TLookupServerRDM.AS_GetRecords";
        this.FAS_GetRecordsCommand.Prepare();
      }
      this.FAS_GetRecordsCommand.Parameters[0].Value = ProviderName;
      this.FAS_GetRecordsCommand.Parameters[1].Value = Count;
      // Position 2 is skipped on input because it only carries RecsOut back after execution.
      this.FAS_GetRecordsCommand.Parameters[3].Value = Options;
      this.FAS_GetRecordsCommand.Parameters[4].Value = CommandText;
      // Example: a caller passing ParamReader = null sends DBNull at position 5. If the server
      // leaves DBNull there, ParamReader stays null; otherwise it receives the returned Stream.
      if (ParamReader == null)
        this.FAS_GetRecordsCommand.Parameters[5].Value = System.DBNull.Value;
      else
        this.FAS_GetRecordsCommand.Parameters[5].Value = ParamReader;
      if (OwnerDataStream == null)
        this.FAS_GetRecordsCommand.Parameters[6].Value = System.DBNull.Value;
      else
        this.FAS_GetRecordsCommand.Parameters[6].Value = OwnerDataStream;
      // All outputs are read only after this call, because the server fills positions 2, 5, 6 and
      // 7 during execution.
      this.FAS_GetRecordsCommand.ExecuteNonQuery();
      // The int cast throws if position 2 comes back as DBNull.
      RecsOut = (int)this.FAS_GetRecordsCommand.Parameters[2].Value;
      if (this.FAS_GetRecordsCommand.Parameters[5].Value == System.DBNull.Value)
        ParamReader = null;
      else
        ParamReader = (Stream)this.FAS_GetRecordsCommand.Parameters[5].Value;
      if (this.FAS_GetRecordsCommand.Parameters[6].Value == System.DBNull.Value)
        OwnerDataStream = null;
      else
        OwnerDataStream = (Stream)this.FAS_GetRecordsCommand.Parameters[6].Value;
      return this.FAS_GetRecordsCommand.Parameters[7].Value;
    }

    /// <summary>
    /// Position 0 is ProviderName, 1 DataStream, 2 the result. DataStream is assigned as given,
    /// without the DBNull mapping used for ref streams.
    /// </summary>
    public object AS_DataRequest(string ProviderName, object DataStream) {
      if (this.FAS_DataRequestCommand == null) {
        this.FAS_DataRequestCommand = this.FDBXConnection.CreateCommand();
        this.FAS_DataRequestCommand.CommandType = System.Data.CommandType.StoredProcedure;
        this.FAS_DataRequestCommand.CommandText = "TLookupServerRDM.AS_DataRequest";
        this.FAS_DataRequestCommand.Prepare();
      }
      this.FAS_DataRequestCommand.Parameters[0].Value = ProviderName;
      this.FAS_DataRequestCommand.Parameters[1].Value = DataStream;
      this.FAS_DataRequestCommand.ExecuteNonQuery();
      return this.FAS_DataRequestCommand.Parameters[2].Value;
    }

    /// <summary>
    /// Takes no inputs; the provider names come back as a single string in parameter 0, and the
    /// cast throws on DBNull.
    /// </summary>
    public string AS_GetProviderNames() {
      if (this.FAS_GetProviderNamesCommand == null) {
        this.FAS_GetProviderNamesCommand = this.FDBXConnection.CreateCommand();
        this.FAS_GetProviderNamesCommand.CommandType = System.Data.CommandType.StoredProcedure;
        this.FAS_GetProviderNamesCommand.CommandText = "TLookupServerRDM.AS_GetProviderNames";
        this.FAS_GetProviderNamesCommand.Prepare();
      }
      this.FAS_GetProviderNamesCommand.ExecuteNonQuery();
      return (string)this.FAS_GetProviderNamesCommand.Parameters[0].Value;
    }

    /// <summary>
    /// Positions: 0 ProviderName, 1 OwnerDataStream both ways, 2 the result.
    /// </summary>
    public object AS_GetParams(string ProviderName, ref Stream OwnerDataStream) {
      if (this.FAS_GetParamsCommand == null) {
        this.FAS_GetParamsCommand = this.FDBXConnection.CreateCommand();
        this.FAS_GetParamsCommand.CommandType = System.Data.CommandType.StoredProcedure;
        this.FAS_GetParamsCommand.CommandText = "TLookupServerRDM.AS_GetParams";
        this.FAS_GetParamsCommand.Prepare();
      }
      this.FAS_GetParamsCommand.Parameters[0].Value = ProviderName;
      if (OwnerDataStream == null)
        this.FAS_GetParamsCommand.Parameters[1].Value = System.DBNull.Value;
      else
        this.FAS_GetParamsCommand.Parameters[1].Value = OwnerDataStream;
      this.FAS_GetParamsCommand.ExecuteNonQuery();
      // OwnerDataStream is replaced by whatever the server left in position 1, so the caller may
      // get back a different Stream from the one it passed.
      if (this.FAS_GetParamsCommand.Parameters[1].Value == System.DBNull.Value)
        OwnerDataStream = null;
      else
        OwnerDataStream = (Stream)this.FAS_GetParamsCommand.Parameters[1].Value;
      return this.FAS_GetParamsCommand.Parameters[2].Value;
    }

    /// <summary>
    /// Positions: 0 ProviderName, 1 RowStream, 2 RequestType, 3 OwnerDataStream both ways, 4 the
    /// result.
    /// </summary>
    public object AS_RowRequest(string ProviderName, object RowStream, int RequestType, ref Stream OwnerDataStream) {
      if (this.FAS_RowRequestCommand == null) {
        this.FAS_RowRequestCommand = this.FDBXConnection.CreateCommand();
        this.FAS_RowRequestCommand.CommandType = System.Data.CommandType.StoredProcedure;
        this.FAS_RowRequestCommand.CommandText = "TLookupServerRDM.AS_RowRequest";
        this.FAS_RowRequestCommand.Prepare();
      }
      this.FAS_RowRequestCommand.Parameters[0].Value = ProviderName;
      this.FAS_RowRequestCommand.Parameters[1].Value = RowStream;
      this.FAS_RowRequestCommand.Parameters[2].Value = RequestType;
      if (OwnerDataStream == null)
        this.FAS_RowRequestCommand.Parameters[3].Value = System.DBNull.Value;
      else
        this.FAS_RowRequestCommand.Parameters[3].Value = OwnerDataStream;
      this.FAS_RowRequestCommand.ExecuteNonQuery();
      // Same DBNull-to-null mapping as the other methods, applied to position 3.
      if (this.FAS_RowRequestCommand.Parameters[3].Value == System.DBNull.Value)
        OwnerDataStream = null;
      else
        OwnerDataStream = (Stream)this.FAS_RowRequestCommand.Parameters[3].Value;
      return this.FAS_RowRequestCommand.Parameters[4].Value;
    }

    /// <summary>
    /// Returns nothing. Its only outputs are the two ref streams at positions 2 and 3, each mapped
    /// through DBNull in both directions.
    /// </summary>
    public void AS_Execute(string ProviderName, string CommandText, ref Stream ParamReader, ref Stream OwnerDataStream) {
      if (this.FAS_ExecuteCommand == null) {
        this.FAS_ExecuteCommand = this.FDBXConnection.CreateCommand();
        this.FAS_ExecuteCommand.CommandType = System.Data.CommandType.StoredProcedure;
        this.FAS_ExecuteCommand.CommandText = "TLookupServerRDM.AS_Execute";
        this.FAS_ExecuteCommand.Prepare();
      }
      this.FAS_ExecuteCommand.Parameters[0].Value = ProviderName;
      this.FAS_ExecuteCommand.Parameters[1].Value = CommandText;
      if (ParamReader == null)
        this.FAS_ExecuteCommand.Parameters[2].Value = System.DBNull.Value;
      else
        this.FAS_ExecuteCommand.Parameters[2].Value = ParamReader;
      if (OwnerDataStream == null)
        this.FAS_ExecuteCommand.Parameters[3].Value = System.DBNull.Value;
      else
        this.FAS_ExecuteCommand.Parameters[3].Value = OwnerDataStream;
      this.FAS_ExecuteCommand.ExecuteNonQuery();
      // Positions 2 and 3 are read back after execution, so a stream the server replaces or clears
      // reaches the caller through ParamReader and OwnerDataStream.
      if (this.FAS_ExecuteCommand.Parameters[2].Value == System.DBNull.Value)
        ParamReader = null;
      else
        ParamReader = (Stream)this.FAS_ExecuteCommand.Parameters[2].Value;
      if (this.FAS_ExecuteCommand.Parameters[3].Value == System.DBNull.Value)
        OwnerDataStream = null;
      else
        OwnerDataStream = (Stream)this.FAS_ExecuteCommand.Parameters[3].Value;
    }
    /// <summary>
    /// The connection all commands are created from; it is non-null after either constructor.
    /// </summary>
    private TAdoDbxConnection FDBXConnection;
    /// <summary>
    /// Holds the ownership flag from the constructors: true by default, or the caller's value.
    /// </summary>
    private bool FInstanceOwner;
    /// <summary>
    /// One lazily created command per provider method. Each stays null until its method's first
    /// call and is disposed by Dispose(bool) once set.
    /// </summary>
    private TAdoDbxCommand FAS_ApplyUpdatesCommand;
    private TAdoDbxCommand FAS_GetRecordsCommand;
    private TAdoDbxCommand FAS_DataRequestCommand;
    private TAdoDbxCommand FAS_GetProviderNamesCommand;
    private TAdoDbxCommand FAS_GetParamsCommand;
    private TAdoDbxCommand FAS_RowRequestCommand;
    private TAdoDbxCommand FAS_ExecuteCommand;
  }
}
