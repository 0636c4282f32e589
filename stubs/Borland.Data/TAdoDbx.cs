// Stand-in for the Borland.Data ADO.NET client of the remote application server, which no
// package registry serves. Written from the site's calls alone: a provider factory, a connection
// that really talks over TCP to the host and port of its connection string (the stand-in server
// in stubs/DataSnapServer), and commands that call the server's methods by "Class.Method".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Net.Sockets;

namespace Borland.Data
{
  /// <summary>
  /// Registered under the invariant name Borland.Data.DbxClientDriver; DbProviderFactories reads
  /// the public static field Instance.
  /// </summary>
  public sealed class TAdoDbxProviderFactory : DbProviderFactory
  {
    public static readonly TAdoDbxProviderFactory Instance = new TAdoDbxProviderFactory();

    public override DbConnection CreateConnection()
    {
      return new TAdoDbxConnection();
    }

    public override DbCommand CreateCommand()
    {
      return new TAdoDbxCommand();
    }

    public override DbDataAdapter CreateDataAdapter()
    {
      return new TAdoDbxDataAdapter();
    }
  }

  public class TAdoDbxDataAdapter : DbDataAdapter
  {
  }

  /// <summary>
  /// Open connects to hostname:port and logs in with DSAuthenticationUser and
  /// DSAuthenticationPassword; a refusal throws with the server's message.
  /// </summary>
  public class TAdoDbxConnection : DbConnection
  {
    private string FConnectionString = "";
    private TcpClient FClient;
    private BinaryReader FReader;
    private BinaryWriter FWriter;

    public override string ConnectionString
    {
      get { return FConnectionString; }
      set { FConnectionString = value ?? ""; }
    }

    public override string Database { get { return ""; } }

    public override string DataSource { get { return Setting("hostname") + ":" + Setting("port"); } }

    public override string ServerVersion { get { return ""; } }

    public override ConnectionState State
    {
      get { return FClient == null ? ConnectionState.Closed : ConnectionState.Open; }
    }

    public override void Open()
    {
      if (FClient != null)
        return;
      TcpClient client = new TcpClient();
      client.Connect(Setting("hostname"), int.Parse(Setting("port")));
      FClient = client;
      FReader = new BinaryReader(client.GetStream());
      FWriter = new BinaryWriter(client.GetStream());
      Call("login", Setting("DSAuthenticationUser"), Setting("DSAuthenticationPassword"));
    }

    public override void Close()
    {
      if (FClient != null)
        FClient.Close();
      FClient = null;
    }

    public new TAdoDbxCommand CreateCommand()
    {
      TAdoDbxCommand command = new TAdoDbxCommand();
      command.Connection = this;
      return command;
    }

    protected override DbCommand CreateDbCommand()
    {
      return CreateCommand();
    }

    protected override DbTransaction BeginDbTransaction(IsolationLevel AIsolationLevel)
    {
      throw new NotSupportedException();
    }

    public override void ChangeDatabase(string ADatabaseName)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Sends one request, opening the connection first when it is closed, and returns the reader
    /// positioned on the answer's fields. A refusal closes the connection and throws.
    /// </summary>
    internal BinaryReader Call(string AOperation, string AName, params object[] AValues)
    {
      Open();
      FWriter.Write(AOperation);
      FWriter.Write(AName);
      foreach (object value in AValues)
        TDBXWire.WriteValue(FWriter, value);
      FWriter.Flush();
      if (!FReader.ReadBoolean())
      {
        string message = FReader.ReadString();
        Close();
        throw new DataException(message);
      }
      return FReader;
    }

    private string Setting(string AKey)
    {
      DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
      builder.ConnectionString = FConnectionString;
      object value;
      return builder.TryGetValue(AKey, out value) ? (string)value : "";
    }
  }

  /// <summary>
  /// CommandText is "Class.Method". Prepare fills Parameters from the server method's slots, in
  /// order, result last; ExecuteNonQuery sends the input slots and writes the others back.
  /// </summary>
  public class TAdoDbxCommand : DbCommand
  {
    private TAdoDbxConnection FConnection;
    private readonly TAdoDbxParameterCollection FParameters = new TAdoDbxParameterCollection();
    private bool FPrepared;

    public override string CommandText { get; set; }

    public override int CommandTimeout { get; set; }

    public override CommandType CommandType { get; set; }

    public override bool DesignTimeVisible { get; set; }

    public override UpdateRowSource UpdatedRowSource { get; set; }

    protected override DbConnection DbConnection
    {
      get { return FConnection; }
      set { FConnection = (TAdoDbxConnection)value; }
    }

    protected override DbParameterCollection DbParameterCollection { get { return FParameters; } }

    protected override DbTransaction DbTransaction { get; set; }

    public override void Cancel()
    {
    }

    protected override DbParameter CreateDbParameter()
    {
      return new TAdoDbxParameter();
    }

    public override void Prepare()
    {
      BinaryReader answer = FConnection.Call("prepare", CommandText);
      FParameters.Clear();
      for (int count = answer.ReadInt32(); count > 0; count--)
      {
        TAdoDbxParameter parameter = new TAdoDbxParameter();
        parameter.ParameterName = answer.ReadString();
        parameter.Direction = (ParameterDirection)answer.ReadInt32();
        FParameters.Add(parameter);
      }
      FPrepared = true;
    }

    public override int ExecuteNonQuery()
    {
      if (!FPrepared)
        Prepare();
      List<object> inputs = new List<object>();
      foreach (TAdoDbxParameter parameter in FParameters)
        if (IsInput(parameter))
          inputs.Add(parameter.Value);
      BinaryReader answer = FConnection.Call("execute", CommandText, inputs.ToArray());
      foreach (TAdoDbxParameter parameter in FParameters)
        if (parameter.Direction != ParameterDirection.Input)
        {
          object value = TDBXWire.ReadValue(answer);
          parameter.Value = value is DataTable ? new DataTableReader((DataTable)value) : value;
        }
      return -1;
    }

    public override object ExecuteScalar()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// The result set is the first slot that comes back as a table.
    /// </summary>
    protected override DbDataReader ExecuteDbDataReader(CommandBehavior ABehavior)
    {
      ExecuteNonQuery();
      foreach (TAdoDbxParameter parameter in FParameters)
        if (!IsInput(parameter) && parameter.Value is DbDataReader)
          return (DbDataReader)parameter.Value;
      throw new DataException(CommandText + " returns no table.");
    }

    private static bool IsInput(TAdoDbxParameter AParameter)
    {
      return AParameter.Direction == ParameterDirection.Input || AParameter.Direction == ParameterDirection.InputOutput;
    }
  }

  public class TAdoDbxParameter : DbParameter
  {
    public override DbType DbType { get; set; }

    public override ParameterDirection Direction { get; set; }

    public override bool IsNullable { get; set; }

    public override string ParameterName { get; set; }

    public override int Size { get; set; }

    public override string SourceColumn { get; set; }

    public override bool SourceColumnNullMapping { get; set; }

    public override DataRowVersion SourceVersion { get; set; }

    public override object Value { get; set; }

    public override void ResetDbType()
    {
    }
  }

  public class TAdoDbxParameterCollection : DbParameterCollection
  {
    private readonly List<DbParameter> FItems = new List<DbParameter>();

    public override int Count { get { return FItems.Count; } }

    public override object SyncRoot { get { return FItems; } }

    public override int Add(object AValue)
    {
      FItems.Add((DbParameter)AValue);
      return FItems.Count - 1;
    }

    public override void AddRange(Array AValues)
    {
      foreach (object value in AValues)
        Add(value);
    }

    public override void Clear()
    {
      FItems.Clear();
    }

    public override bool Contains(object AValue)
    {
      return IndexOf(AValue) >= 0;
    }

    public override bool Contains(string AName)
    {
      return IndexOf(AName) >= 0;
    }

    public override void CopyTo(Array AArray, int AIndex)
    {
      ((ICollection)FItems).CopyTo(AArray, AIndex);
    }

    public override IEnumerator GetEnumerator()
    {
      return FItems.GetEnumerator();
    }

    public override int IndexOf(object AValue)
    {
      return FItems.IndexOf(AValue as DbParameter);
    }

    public override int IndexOf(string AName)
    {
      return FItems.FindIndex(p => p.ParameterName == AName);
    }

    public override void Insert(int AIndex, object AValue)
    {
      FItems.Insert(AIndex, (DbParameter)AValue);
    }

    public override void Remove(object AValue)
    {
      FItems.Remove((DbParameter)AValue);
    }

    public override void RemoveAt(int AIndex)
    {
      FItems.RemoveAt(AIndex);
    }

    public override void RemoveAt(string AName)
    {
      RemoveAt(IndexOf(AName));
    }

    protected override DbParameter GetParameter(int AIndex)
    {
      return FItems[AIndex];
    }

    protected override DbParameter GetParameter(string AName)
    {
      return FItems[IndexOf(AName)];
    }

    protected override void SetParameter(int AIndex, DbParameter AValue)
    {
      FItems[AIndex] = AValue;
    }

    protected override void SetParameter(string AName, DbParameter AValue)
    {
      FItems[IndexOf(AName)] = AValue;
    }
  }
}
