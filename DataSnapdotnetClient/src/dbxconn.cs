using System;
using System.Configuration;
using System.Data.SqlClient;
using Borland.Data;

namespace DataSnapdotnetClient
{
  /// <summary>
  /// Builds a DataSnap connection for one user; callers open and dispose the returned connection.
  /// </summary>
  class DbxConn
  {
    public static TAdoDbxConnection Get(string user, string pass)
    {
      TAdoDbxConnection DBXConnection;

      // A missing setting comes back null and String.Format puts an empty value in that slot.
      string port = System.Configuration.ConfigurationSettings.AppSettings["DSPort"];
      string hostname = System.Configuration.ConfigurationSettings.AppSettings["DSHostname"];
      string protocol = System.Configuration.ConfigurationSettings.AppSettings["DSProtocol"];
      string connectionformat = "hostname={0};port={1};DSAuthenticationUser=\"{2}\";DSAuthenticationPassword=\"{3}\";communicationprotocol={4}";

      DBXConnection = (TAdoDbxConnection)TAdoDbxProviderFactory.Instance.CreateConnection();
      // User and password go into the string quoted, with each '"' doubled, so a ';' or '=' in them
      // stays part of the value.
      DBXConnection.ConnectionString = "DriverName=DataSnap;" + String.Format(connectionformat, hostname, port, user.Replace("\"", "\"\""), pass.Replace("\"", "\"\""), protocol);

      return DBXConnection; 
    }
  }  // class DbxConn
}    // namespace DataSnapdotnetClient
