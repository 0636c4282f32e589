// Stand-in: the wire format between the stand-in Borland.Data client (this folder) and the
// stand-in application server (stubs/DataSnapServer, which compiles this same file). It is this
// project's own small format, not the real product's protocol.
//
// A request is the operation's name and its fields; the answer is true and its fields, or false
// and the server's message. A value is a tag byte and its data; a table travels as its XML with
// the schema.
using System;
using System.Data;
using System.IO;

namespace Borland.Data
{
  internal static class TDBXWire
  {
    private const byte TagNull = 0;
    private const byte TagString = 1;
    private const byte TagInt = 2;
    private const byte TagBool = 3;
    private const byte TagTable = 4;

    public static void WriteValue(BinaryWriter AWriter, object AValue)
    {
      if (AValue is IDataReader)
      {
        DataTable table = new DataTable("Table");
        table.Load((IDataReader)AValue);
        AValue = table;
      }

      if (AValue == null || AValue == DBNull.Value)
        AWriter.Write(TagNull);
      else if (AValue is string)
      {
        AWriter.Write(TagString);
        AWriter.Write((string)AValue);
      }
      else if (AValue is int)
      {
        AWriter.Write(TagInt);
        AWriter.Write((int)AValue);
      }
      else if (AValue is bool)
      {
        AWriter.Write(TagBool);
        AWriter.Write((bool)AValue);
      }
      else if (AValue is DataTable)
      {
        StringWriter xml = new StringWriter();
        ((DataTable)AValue).WriteXml(xml, XmlWriteMode.WriteSchema);
        AWriter.Write(TagTable);
        AWriter.Write(xml.ToString());
      }
      else
        throw new NotSupportedException("A value of type " + AValue.GetType() + " can't be sent.");
    }

    public static object ReadValue(BinaryReader AReader)
    {
      switch (AReader.ReadByte())
      {
        case TagString:
          return AReader.ReadString();
        case TagInt:
          return AReader.ReadInt32();
        case TagBool:
          return AReader.ReadBoolean();
        case TagTable:
          DataTable table = new DataTable();
          table.ReadXml(new StringReader(AReader.ReadString()));
          return table;
        default:
          return DBNull.Value;
      }
    }
  }
}
