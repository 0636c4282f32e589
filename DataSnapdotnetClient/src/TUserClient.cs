/*
 * Calls four user-management server methods over a DBX connection as stored-procedure commands.
 * Each method creates and prepares its command on first use, caches it, and on every call assigns
 * positional parameters before ExecuteNonQuery. Dispose frees only the commands that were created.
 */
using System;
using System.Data;
using System.Data.Common;
using Borland.Data;

namespace DataSnapdotnetClient
{
  internal class TUserClient
  {
    public TUserClient(TAdoDbxConnection ADBXConnection)
    {
      // Only a null connection is rejected; whether it is open is not checked.
      if (ADBXConnection == null)
        throw new System.ArgumentException("Connection cannot be nil.  Make sure the connection has been opened.");
      FDBXConnection = ADBXConnection;
      FInstanceOwner = true;
    }


    public TUserClient(TAdoDbxConnection ADBXConnection, bool AInstanceOwner)
    {
      if (ADBXConnection == null)
        throw new System.ArgumentException("Connection cannot be nil.  Make sure the connection has been opened.");
      FDBXConnection = ADBXConnection;
      FInstanceOwner = AInstanceOwner;
    }


    public virtual void Dispose() { Dispose(true); }
    /// <summary>
    /// ADisposing is not read. Command fields still null because their method was never called are
    /// skipped.
    /// </summary>
    protected virtual void Dispose(bool ADisposing)
    {
      if (FAddUserCommand != null)
        FAddUserCommand.Dispose();
      if (FIsValidUserCommand != null)
        FIsValidUserCommand.Dispose();
      if (FDisableUserCommand != null)
        FDisableUserCommand.Dispose();
      if (FEnableUserCommand != null)
        FEnableUserCommand.Dispose();
    }  // Dispose

    /// <summary>
    /// Inputs go into slots 0, 1 and 2 in the order name, login, password. Swapping two of them
    /// would send each value under the wrong parameter. Nothing is read back.
    /// </summary>
    public void AddUser(string FirstLastName, string Login, string Password)
    {
      if (FAddUserCommand == null)
      {
        FAddUserCommand = FDBXConnection.CreateCommand();
        FAddUserCommand.CommandType = CommandType.StoredProcedure;
        FAddUserCommand.CommandText = "TUser.AddUser";
        FAddUserCommand.Prepare();
      }
      FAddUserCommand.Parameters[0].Value = FirstLastName;
      FAddUserCommand.Parameters[1].Value = Login;
      FAddUserCommand.Parameters[2].Value = Password;
      FAddUserCommand.ExecuteNonQuery();
    }  // AddUser

    public bool IsValidUser(string Login, string Password)
    {
      if (FIsValidUserCommand == null)
      {
        FIsValidUserCommand = FDBXConnection.CreateCommand();
        FIsValidUserCommand.CommandType = CommandType.StoredProcedure;
        FIsValidUserCommand.CommandText = "TUser.IsValidUser";
        FIsValidUserCommand.Prepare();
      }
      FIsValidUserCommand.Parameters[0].Value = Login;
      FIsValidUserCommand.Parameters[1].Value = Password;
      FIsValidUserCommand.ExecuteNonQuery();
      // Slot 2 holds the answer, and the bool cast throws if it comes back as DBNull.
      return (bool)FIsValidUserCommand.Parameters[2].Value;
    }  // IsValidUser

    /// <summary>
    /// Takes a single login in slot 0 and reads nothing back; EnableUser has the same shape.
    /// </summary>
    public void DisableUser(string Login)
    {
      if (FDisableUserCommand == null)
      {
        FDisableUserCommand = FDBXConnection.CreateCommand();
        FDisableUserCommand.CommandType = CommandType.StoredProcedure;
        FDisableUserCommand.CommandText = "TUser.DisableUser";
        FDisableUserCommand.Prepare();
      }
      FDisableUserCommand.Parameters[0].Value = Login;
      FDisableUserCommand.ExecuteNonQuery();
    }  // DisableUser

    public void EnableUser(string Login)
    {
      if (FEnableUserCommand == null)
      {
        FEnableUserCommand = FDBXConnection.CreateCommand();
        FEnableUserCommand.CommandType = CommandType.StoredProcedure;
        FEnableUserCommand.CommandText = "TUser.EnableUser";
        FEnableUserCommand.Prepare();
      }
      FEnableUserCommand.Parameters[0].Value = Login;
      FEnableUserCommand.ExecuteNonQuery();
    }  // EnableUser

    /// <summary>
    /// The connection shared by all four commands.
    /// </summary>
    private TAdoDbxConnection FDBXConnection;

    private bool FInstanceOwner;
    /// <summary>
    /// Each command stays null until the first call of its method.
    /// </summary>
    private TAdoDbxCommand FAddUserCommand;
    private TAdoDbxCommand FIsValidUserCommand;
    private TAdoDbxCommand FDisableUserCommand;
    private TAdoDbxCommand FEnableUserCommand;
  } // class TUserClient
} // namespace DataSnapdotnetClient
