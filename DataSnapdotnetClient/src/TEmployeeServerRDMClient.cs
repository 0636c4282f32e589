/*
 * Calls seven remote server methods over a DBX connection by treating each one as a
 * stored-procedure command. Each public method creates and prepares its command on the first call,
 * caches it in a field, and reuses it after that. On every call it fills the input parameters by
 * position, runs ExecuteNonQuery, then reads output values and the return value back by position.
 * Ref stream arguments are sent as DBNull.Value when null, and DBNull.Value is turned back into
 * null when the server replies. Dispose releases only the commands that have been created; the
 * connection is not closed or disposed here.
 */
using System;
using System.Data;
using System.Data.Common;
using Borland.Data;

namespace DataSnapdotnetClient
{
  internal class TEmployeeServerRDMClient
  {
    public TEmployeeServerRDMClient(TAdoDbxConnection ADBXConnection)
    {
      // Only a null connection is rejected; whether it is open is not checked here.
      if (ADBXConnection == null)
        throw new System.ArgumentException("Connection cannot be nil.  Make sure the connection has been opened.");
      FDBXConnection = ADBXConnection;
      // This overload sets the ownership flag to true; the two-argument overload lets the caller
      // choose the value.
      FInstanceOwner = true;
    }

    public TEmployeeServerRDMClient(TAdoDbxConnection ADBXConnection, bool AInstanceOwner)
    {
      if (ADBXConnection == null)
        throw new System.ArgumentException("Connection cannot be nil.  Make sure the connection has been opened.");
      FDBXConnection = ADBXConnection;
      FInstanceOwner = AInstanceOwner;
    }

    public virtual void Dispose() { Dispose(true); }
    /// <summary>
    /// ADisposing is not read. Each command that was created gets disposed. Methods that were never
    /// called left their fields null, so those are skipped.
    /// </summary>
    protected virtual void Dispose(bool ADisposing)
    {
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
    }  // Dispose

    /// <summary>
    /// Parameter slots follow the remote signature: 0–2 are inputs, 3 returns ErrorCount, 4 carries
    /// OwnerDataStream both ways, and 5 holds the return value. If the server signature changes,
    /// these indices shift.
    /// </summary>
    public object AS_ApplyUpdates(string ProviderName, object DeltaStream, int MaxErrors, out int ErrorCount, ref System.IO.Stream OwnerDataStream)
    {
      // Preparation happens once per instance. This code never adds parameters, so the indexed
      // slots used below depend on what creating and preparing the procedure provides.
      if (FAS_ApplyUpdatesCommand == null)
      {
        FAS_ApplyUpdatesCommand = FDBXConnection.CreateCommand();
        FAS_ApplyUpdatesCommand.CommandType = CommandType.StoredProcedure;
        FAS_ApplyUpdatesCommand.CommandText = "TEmployeeServerRDM.AS_ApplyUpdates";
        FAS_ApplyUpdatesCommand.Prepare();
      }
      FAS_ApplyUpdatesCommand.Parameters[0].Value = ProviderName;
      FAS_ApplyUpdatesCommand.Parameters[1].Value = DeltaStream;
      FAS_ApplyUpdatesCommand.Parameters[2].Value = MaxErrors;
      // A null stream goes out as DBNull.Value, which is how the parameter represents having no
      // value.
      if (OwnerDataStream == null)
        FAS_ApplyUpdatesCommand.Parameters[4].Value = System.DBNull.Value;
      else
        FAS_ApplyUpdatesCommand.Parameters[4].Value = OwnerDataStream;
      FAS_ApplyUpdatesCommand.ExecuteNonQuery();
      // The int cast throws if the server leaves this output as DBNull.
      ErrorCount = (int)FAS_ApplyUpdatesCommand.Parameters[3].Value;
      // The reverse mapping runs after execution, so the caller's ref variable can be replaced by
      // a stream the server returned, or set to null.
      if (FAS_ApplyUpdatesCommand.Parameters[4].Value == System.DBNull.Value)
        OwnerDataStream = null;
      else
        OwnerDataStream = (System.IO.Stream)FAS_ApplyUpdatesCommand.Parameters[4].Value;
      // The return value comes back untyped, and the caller has to cast it.
      return FAS_ApplyUpdatesCommand.Parameters[5].Value;
    }  // AS_ApplyUpdates

    /// <summary>
    /// Slots: 0 ProviderName, 1 Count, 2 RecsOut (output), 3 Options, 4 CommandText, 5 ParamReader
    /// (both ways), 6 OwnerDataStream (both ways), 7 the return value.
    /// </summary>
    public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref System.IO.Stream ParamReader, ref System.IO.Stream OwnerDataStream)
    {
      if (FAS_GetRecordsCommand == null)
      {
        FAS_GetRecordsCommand = FDBXConnection.CreateCommand();
        FAS_GetRecordsCommand.CommandType = CommandType.StoredProcedure;
        FAS_GetRecordsCommand.CommandText = "TEmployeeServerRDM.AS_GetRecords";
        FAS_GetRecordsCommand.Prepare();
      }
      FAS_GetRecordsCommand.Parameters[0].Value = ProviderName;
      FAS_GetRecordsCommand.Parameters[1].Value = Count;
      // Slot 2 is skipped on input because it only carries RecsOut back to the caller.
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
      RecsOut = (int)FAS_GetRecordsCommand.Parameters[2].Value;
      // Each ref stream is mapped on its own. For example, a null ParamReader can be sent and a
      // stream can come back while OwnerDataStream stays null.
      if (FAS_GetRecordsCommand.Parameters[5].Value == System.DBNull.Value)
        ParamReader = null;
      else
        ParamReader = (System.IO.Stream)FAS_GetRecordsCommand.Parameters[5].Value;
      if (FAS_GetRecordsCommand.Parameters[6].Value == System.DBNull.Value)
        OwnerDataStream = null;
      else
        OwnerDataStream = (System.IO.Stream)FAS_GetRecordsCommand.Parameters[6].Value;
      return FAS_GetRecordsCommand.Parameters[7].Value;
    }  // AS_GetRecords

    /// <summary>
    /// Slots 0 and 1 are inputs and 2 is the return value. DataStream is assigned exactly as given,
    /// with no null-to-DBNull mapping.
    /// </summary>
    public object AS_DataRequest(string ProviderName, object DataStream)
    {
      if (FAS_DataRequestCommand == null)
      {
        FAS_DataRequestCommand = FDBXConnection.CreateCommand();
        FAS_DataRequestCommand.CommandType = CommandType.StoredProcedure;
        FAS_DataRequestCommand.CommandText = "TEmployeeServerRDM.AS_DataRequest";
        FAS_DataRequestCommand.Prepare();
      }
      FAS_DataRequestCommand.Parameters[0].Value = ProviderName;
      FAS_DataRequestCommand.Parameters[1].Value = DataStream;
      FAS_DataRequestCommand.ExecuteNonQuery();
      return FAS_DataRequestCommand.Parameters[2].Value;
    }  // AS_DataRequest

    public string AS_GetProviderNames()
    {
      if (FAS_GetProviderNamesCommand == null)
      {
        FAS_GetProviderNamesCommand = FDBXConnection.CreateCommand();
        FAS_GetProviderNamesCommand.CommandType = CommandType.StoredProcedure;
        FAS_GetProviderNamesCommand.CommandText = "TEmployeeServerRDM.AS_GetProviderNames";
        FAS_GetProviderNamesCommand.Prepare();
      }
      // No inputs; index 0 holds the returned names, and the cast throws if it is DBNull.
      FAS_GetProviderNamesCommand.ExecuteNonQuery();
      return (string)FAS_GetProviderNamesCommand.Parameters[0].Value;
    }  // AS_GetProviderNames

    /// <summary>
    /// Slot 0 is ProviderName, slot 1 carries OwnerDataStream both ways, and slot 2 is the return
    /// value.
    /// </summary>
    public object AS_GetParams(string ProviderName, ref System.IO.Stream OwnerDataStream)
    {
      if (FAS_GetParamsCommand == null)
      {
        FAS_GetParamsCommand = FDBXConnection.CreateCommand();
        FAS_GetParamsCommand.CommandType = CommandType.StoredProcedure;
        FAS_GetParamsCommand.CommandText = "TEmployeeServerRDM.AS_GetParams";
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
        OwnerDataStream = (System.IO.Stream)FAS_GetParamsCommand.Parameters[1].Value;
      return FAS_GetParamsCommand.Parameters[2].Value;
    }  // AS_GetParams

    /// <summary>
    /// Slots 0–2 are inputs, slot 3 carries OwnerDataStream both ways, and slot 4 is the return
    /// value.
    /// </summary>
    public object AS_RowRequest(string ProviderName, object RowStream, int RequestType, ref System.IO.Stream OwnerDataStream)
    {
      if (FAS_RowRequestCommand == null)
      {
        FAS_RowRequestCommand = FDBXConnection.CreateCommand();
        FAS_RowRequestCommand.CommandType = CommandType.StoredProcedure;
        FAS_RowRequestCommand.CommandText = "TEmployeeServerRDM.AS_RowRequest";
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
        OwnerDataStream = (System.IO.Stream)FAS_RowRequestCommand.Parameters[3].Value;
      return FAS_RowRequestCommand.Parameters[4].Value;
    }  // AS_RowRequest

    /// <summary>
    /// There is no return value. The only way results reach the caller is through the two ref
    /// streams in slots 2 and 3, read after execution.
    /// </summary>
    public void AS_Execute(string ProviderName, string CommandText, ref System.IO.Stream ParamReader, ref System.IO.Stream OwnerDataStream)
    {
      if (FAS_ExecuteCommand == null)
      {
        FAS_ExecuteCommand = FDBXConnection.CreateCommand();
        FAS_ExecuteCommand.CommandType = CommandType.StoredProcedure;
        FAS_ExecuteCommand.CommandText = "TEmployeeServerRDM.AS_Execute";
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
      FAS_ExecuteCommand.ExecuteNonQuery();
      if (FAS_ExecuteCommand.Parameters[2].Value == System.DBNull.Value)
        ParamReader = null;
      else
        ParamReader = (System.IO.Stream)FAS_ExecuteCommand.Parameters[2].Value;
      if (FAS_ExecuteCommand.Parameters[3].Value == System.DBNull.Value)
        OwnerDataStream = null;
      else
        OwnerDataStream = (System.IO.Stream)FAS_ExecuteCommand.Parameters[3].Value;
    }  // AS_Execute

    /// <summary>
    /// All seven commands are created from this one connection.
    /// </summary>
    private TAdoDbxConnection FDBXConnection;

    /// <summary>
    /// Set by the constructors; it defaults to true in the single-argument overload.
    /// </summary>
    private bool FInstanceOwner;
    /// <summary>
    /// Each command field stays null until its method is called for the first time.
    /// </summary>
    private TAdoDbxCommand FAS_ApplyUpdatesCommand;
    private TAdoDbxCommand FAS_GetRecordsCommand;
    private TAdoDbxCommand FAS_DataRequestCommand;
    private TAdoDbxCommand FAS_GetProviderNamesCommand;
    private TAdoDbxCommand FAS_GetParamsCommand;
    private TAdoDbxCommand FAS_RowRequestCommand;
    private TAdoDbxCommand FAS_ExecuteCommand;
  }  // class TEmployeeServerRDMClient
}  // namespace DataSnapdotnetClient
