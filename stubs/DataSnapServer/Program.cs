// Stand-in for the remote application server that the site reaches through Borland.Data; the
// real one can't be had here. It serves only what the site's pages call: the login check, and
// TDepartment.GetDepartmentsOrderBy and TDepartment.Insert over the departments it loads from
// departments.txt at start and then keeps in memory. Users come from users.txt.
//
// Usage: DataSnapServer.exe <port>   (listens on loopback)
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Borland.Data;

namespace DataSnapServer
{
  class Program
  {
    private static readonly Dictionary<string, string> FUsers = new Dictionary<string, string>();
    private static readonly DataTable FDepartments = new DataTable("Department");

    // The slots of each served method, in order, result last.
    private static readonly Dictionary<string, ParameterDirection[]> FMethods = new Dictionary<string, ParameterDirection[]>
    {
      { "TDepartment.GetDepartmentsOrderBy", new[] { ParameterDirection.ReturnValue } },
      { "TDepartment.Insert", new[] { ParameterDirection.Input, ParameterDirection.ReturnValue } },
    };

    static void Main(string[] args)
    {
      string folder = AppDomain.CurrentDomain.BaseDirectory;
      foreach (string[] fields in Lines(Path.Combine(folder, "users.txt"), ' '))
        FUsers[fields[0]] = fields[1];

      FDepartments.Columns.Add("DEPT_NO", typeof(int));
      FDepartments.Columns.Add("DEPARTMENT", typeof(string));
      FDepartments.Columns.Add("HEAD_DEPT", typeof(string));
      FDepartments.Columns.Add("MNGR_NO", typeof(string));
      FDepartments.Columns.Add("BUDGET", typeof(int));
      FDepartments.Columns.Add("LOCATION", typeof(string));
      FDepartments.Columns.Add("PHONE_NO", typeof(string));
      foreach (string[] fields in Lines(Path.Combine(folder, "departments.txt"), '|'))
      {
        DataRow row = FDepartments.NewRow();
        for (int i = 0; i < fields.Length; i++)
          row[i] = fields[i] == "" ? (object)DBNull.Value : fields[i];
        FDepartments.Rows.Add(row);
      }

      TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
      listener.Start();
      Console.WriteLine("DataSnap stand-in server listening on " + listener.LocalEndpoint);
      while (true)
      {
        TcpClient client = listener.AcceptTcpClient();
        new Thread(() => Serve(client)) { IsBackground = true }.Start();
      }
    }

    private static IEnumerable<string[]> Lines(string APath, char ASeparator)
    {
      foreach (string line in File.ReadAllLines(APath))
        if (line.Trim() != "" && !line.StartsWith("#"))
          yield return line.Split(ASeparator);
    }

    /// <summary>
    /// One client connection: a login first, then prepare and execute requests until the client
    /// closes. A refused login closes the connection.
    /// </summary>
    private static void Serve(TcpClient AClient)
    {
      using (AClient)
      {
        BinaryReader reader = new BinaryReader(AClient.GetStream());
        BinaryWriter writer = new BinaryWriter(AClient.GetStream());
        bool authorized = false;
        try
        {
          while (true)
          {
            string operation = reader.ReadString();
            string name = reader.ReadString();
            string error = null;
            MemoryStream answer = new MemoryStream();
            BinaryWriter fields = new BinaryWriter(answer);
            ParameterDirection[] slots;
            if (operation == "login")
            {
              object password = TDBXWire.ReadValue(reader);
              string known;
              authorized = FUsers.TryGetValue(name, out known) && known.Equals(password);
              if (!authorized)
                error = "Authentication failed: wrong user name or password for user '" + name + "'.";
            }
            else if (!authorized)
              error = "Not logged in.";
            else if (!FMethods.TryGetValue(name, out slots))
              error = "Server method " + name + " not found.";
            else if (operation == "prepare")
            {
              fields.Write(slots.Length);
              for (int i = 0; i < slots.Length; i++)
              {
                fields.Write(i == slots.Length - 1 ? "ReturnValue" : "Param" + i);
                fields.Write((int)slots[i]);
              }
            }
            else
              error = Execute(name, reader, fields);

            writer.Write(error == null);
            if (error == null)
              writer.Write(answer.ToArray());
            else
              writer.Write(error);
            writer.Flush();
            if (error != null)
              return;
          }
        }
        catch (EndOfStreamException)
        {
        }
        catch (IOException)
        {
        }
      }
    }

    private static string Execute(string AName, BinaryReader AInputs, BinaryWriter AOutputs)
    {
      lock (FDepartments)
      {
        if (AName == "TDepartment.GetDepartmentsOrderBy")
        {
          DataView ordered = new DataView(FDepartments, "", "DEPT_NO", DataViewRowState.CurrentRows);
          TDBXWire.WriteValue(AOutputs, ordered.ToTable(FDepartments.TableName));
          return null;
        }

        // TDepartment.Insert: each row of the table gets the next department number.
        DataTable rows = TDBXWire.ReadValue(AInputs) as DataTable;
        if (rows == null)
          return "TDepartment.Insert takes a table.";
        foreach (DataRow source in rows.Rows)
        {
          DataRow row = FDepartments.NewRow();
          foreach (DataColumn column in rows.Columns)
            if (FDepartments.Columns.Contains(column.ColumnName))
              row[column.ColumnName] = source[column];
          object last = FDepartments.Compute("MAX(DEPT_NO)", "");
          row["DEPT_NO"] = last == DBNull.Value ? 1 : (int)last + 1;
          FDepartments.Rows.Add(row);
        }
        TDBXWire.WriteValue(AOutputs, true);
        return null;
      }
    }
  }
}
