/*
 * Gives typed client calls for the server methods of TDepartment over a TAdoDbxConnection. Each
 * public method creates its own stored-procedure command on first use, named "TDepartment." plus
 * the method name. It prepares that command once and keeps it in a field, so later calls only set
 * inputs, execute and read outputs. Values move by position in the command's Parameters
 * collection: inputs come first and the result follows them. Dispose releases whichever commands
 * exist and leaves the connection as it is.
 */
using System;
using System.Data;
using Borland.Data;

namespace DataSnapdotnetClient {
  internal class TDepartmentClient {
    /// <summary>
    /// Disposes only the commands that were actually created; each field stays null until its
    /// method is first called, so the null checks skip methods never used. ADisposing is not
    /// consulted, and FDBXConnection is not disposed here.
    /// </summary>
    protected virtual void Dispose(bool ADisposing) {
      if (this.FDepartmentDefaultCommand != null) this.FDepartmentDefaultCommand.Dispose();
      if (this.FDepartmentOrderByIDCommand != null) this.FDepartmentOrderByIDCommand.Dispose();
      if (this.FDepartmentOrderByNameCommand != null) this.FDepartmentOrderByNameCommand.Dispose();
      if (this.FOrderByFieldCommand != null) this.FOrderByFieldCommand.Dispose();
      if (this.FGetDepartmentsOrderByCommand != null) this.FGetDepartmentsOrderByCommand.Dispose();
      if (this.FGetDepartmentsCommand != null) this.FGetDepartmentsCommand.Dispose();
      if (this.FInsertCommand != null) this.FInsertCommand.Dispose();
      if (this.FInsertAsDBXReaderCommand != null) this.FInsertAsDBXReaderCommand.Dispose();
    }

    /// <summary>
    /// Rejects a null connection up front, so every later CreateCommand call has a connection to
    /// work with. This overload stores true in FInstanceOwner.
    /// </summary>
    public TDepartmentClient(TAdoDbxConnection ADBXConnection) {
      if (ADBXConnection == null) throw new System.ArgumentException("Connection cannot be nil.  Make sure the connection has been opened.");
      FDBXConnection = ADBXConnection;
      this.FInstanceOwner = true;
    }

    /// <summary>
    /// Same null check as the single-argument constructor, but the caller chooses the value kept in
    /// FInstanceOwner.
    /// </summary>
    public TDepartmentClient(TAdoDbxConnection ADBXConnection, bool AInstanceOwner) {
      if (ADBXConnection == null) throw new System.ArgumentException("Connection cannot be nil.  Make sure the connection has been opened.");
      FDBXConnection = ADBXConnection;
      this.FInstanceOwner = AInstanceOwner;
    }

    /// <summary>
    /// Public entry point that forwards to the virtual overload, where a subclass can add its own
    /// cleanup.
    /// </summary>
    public virtual void  Dispose() {
      Dispose(true);
    }

    public void DepartmentDefault() {
      // Lazy creation: the command is built and prepared on the first call, and every later call
      // reuses the prepared command held in the field.
      if (this.FDepartmentDefaultCommand == null) {
        this.FDepartmentDefaultCommand = this.FDBXConnection.CreateCommand();
        this.FDepartmentDefaultCommand.CommandType = System.Data.CommandType.StoredProcedure;
        this.FDepartmentDefaultCommand.CommandText = "TDepartment.DepartmentDefault";
        this.FDepartmentDefaultCommand.Prepare();
      }
      // No parameters are set or read, so the call has no client-side result beyond any exception
      // from the server.
      this.FDepartmentDefaultCommand.ExecuteNonQuery();
    }

    public void DepartmentOrderByID() {
      if (this.FDepartmentOrderByIDCommand == null) {
        this.FDepartmentOrderByIDCommand = this.FDBXConnection.CreateCommand();
        this.FDepartmentOrderByIDCommand.CommandType = System.Data.CommandType.StoredProcedure;
        this.FDepartmentOrderByIDCommand.CommandText = "TDepartment.DepartmentOrderByID";
        this.FDepartmentOrderByIDCommand.Prepare();
      }
      this.FDepartmentOrderByIDCommand.ExecuteNonQuery();
    }

    public void DepartmentOrderByName() {
      if (this.FDepartmentOrderByNameCommand == null) {
        this.FDepartmentOrderByNameCommand = this.FDBXConnection.CreateCommand();
        this.FDepartmentOrderByNameCommand.CommandType = System.Data.CommandType.StoredProcedure;
        this.FDepartmentOrderByNameCommand.CommandText = "TDepartment.DepartmentOrderByName";
        this.FDepartmentOrderByNameCommand.Prepare();
      }
      this.FDepartmentOrderByNameCommand.ExecuteNonQuery();
    }

    public string OrderByField() {
      if (this.FOrderByFieldCommand == null) {
        this.FOrderByFieldCommand = this.FDBXConnection.CreateCommand();
        this.FOrderByFieldCommand.CommandType = System.Data.CommandType.StoredProcedure;
        this.FOrderByFieldCommand.CommandText = "TDepartment.OrderByField";
        this.FOrderByFieldCommand.Prepare();
      }
      this.FOrderByFieldCommand.ExecuteNonQuery();
      // With no inputs, the only value is the result in parameter 0. The cast throws
      // InvalidCastException if that value is not a string, DBNull included.
      return (string)this.FOrderByFieldCommand.Parameters[0].Value;
    }

    public IDataReader GetDepartmentsOrderBy() {
      if (this.FGetDepartmentsOrderByCommand == null) {
        this.FGetDepartmentsOrderByCommand = this.FDBXConnection.CreateCommand();
        this.FGetDepartmentsOrderByCommand.CommandType = System.Data.CommandType.StoredProcedure;
        this.FGetDepartmentsOrderByCommand.CommandText = "TDepartment.GetDepartmentsOrderBy";
        this.FGetDepartmentsOrderByCommand.Prepare();
      }
      this.FGetDepartmentsOrderByCommand.ExecuteNonQuery();
      // The reader is taken from parameter 0 after ExecuteNonQuery rather than returned by
      // ExecuteReader.
      return (IDataReader)this.FGetDepartmentsOrderByCommand.Parameters[0].Value;
    }

    public IDataReader GetDepartments() {
      if (this.FGetDepartmentsCommand == null) {
        this.FGetDepartmentsCommand = this.FDBXConnection.CreateCommand();
        this.FGetDepartmentsCommand.CommandType = System.Data.CommandType.StoredProcedure;
        this.FGetDepartmentsCommand.CommandText = "TDepartment.GetDepartments";
        this.FGetDepartmentsCommand.Prepare();
      }
      this.FGetDepartmentsCommand.ExecuteNonQuery();
      return (IDataReader)this.FGetDepartmentsCommand.Parameters[0].Value;
    }

    public bool Insert(IDataReader sParams) {
      if (this.FInsertCommand == null) {
        this.FInsertCommand = this.FDBXConnection.CreateCommand();
        this.FInsertCommand.CommandType = System.Data.CommandType.StoredProcedure;
        this.FInsertCommand.CommandText = "TDepartment.Insert";
        this.FInsertCommand.Prepare();
      }
      // Parameter 0 is assigned on every call because the reused command would otherwise still
      // hold the previous call's input. The boolean result comes back in parameter 1.
      this.FInsertCommand.Parameters[0].Value = sParams;
      this.FInsertCommand.ExecuteNonQuery();
      return (bool) this.FInsertCommand.Parameters[1].Value;
    }

    public bool InsertAsDBXReader(IDataReader sDbxParams) {
      if (this.FInsertAsDBXReaderCommand == null) {
        this.FInsertAsDBXReaderCommand = this.FDBXConnection.CreateCommand();
        this.FInsertAsDBXReaderCommand.CommandType = System.Data.CommandType.StoredProcedure;
        this.FInsertAsDBXReaderCommand.CommandText = "TDepartment.InsertAsDBXReader";
        this.FInsertAsDBXReaderCommand.Prepare();
      }
      // Same layout as Insert: the reader goes in at position 0 and the boolean result is read
      // from position 1.
      this.FInsertAsDBXReaderCommand.Parameters[0].Value = sDbxParams;
      this.FInsertAsDBXReaderCommand.ExecuteNonQuery();
      return (bool) this.FInsertAsDBXReaderCommand.Parameters[1].Value;
    }
    /// <summary>
    /// The connection every command is created from; a constructor sets it and never sets it to
    /// null.
    /// </summary>
    private TAdoDbxConnection FDBXConnection;
    /// <summary>
    /// Holds the ownership flag set by the constructors: true by default, or the caller's value.
    /// </summary>
    private bool FInstanceOwner;
    /// <summary>
    /// One command per server method. Each field is null until that method's first call and is
    /// disposed by Dispose(bool) once set.
    /// </summary>
    private TAdoDbxCommand FDepartmentDefaultCommand;
    private TAdoDbxCommand FDepartmentOrderByIDCommand;
    private TAdoDbxCommand FDepartmentOrderByNameCommand;
    private TAdoDbxCommand FOrderByFieldCommand;
    private TAdoDbxCommand FGetDepartmentsOrderByCommand;
    private TAdoDbxCommand FGetDepartmentsCommand;
    private TAdoDbxCommand FInsertCommand;
    private TAdoDbxCommand FInsertAsDBXReaderCommand;
  }
}
