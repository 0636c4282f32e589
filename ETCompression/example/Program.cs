// Example that does the database server's part for the ETCompression CLR functions: it takes one
// row's column values from the command line, calls the four functions as the server would, and
// prints what each returns.
//
// Usage: ETCompressionExample.exe [-e] value...
//   -e      emptyStringsAreNull for ETCompress
//   NULL    stands for a SQL NULL; any other word is a value (its UTF-8 bytes for the binary types)
using System;
using System.Data.SqlTypes;
using System.Text;

class Program
{
    static void Main(string[] args)
    {
        bool emptyStringsAreNull = args.Length > 0 && args[0] == "-e";
        int first = emptyStringsAreNull ? 1 : 0;
        int columnCount = args.Length - first;
        if (columnCount > 50)
        {
            Console.Error.WriteLine("ETCompress takes at most 50 columns.");
            Environment.Exit(2);
        }

        Console.WriteLine("ETVersion() = " + ETCompression.ETVersion());

        // ETCompress's arguments: columnCount, emptyStringsAreNull, then myBinary1..50.
        object[] row = new object[52];
        row[0] = columnCount;
        row[1] = emptyStringsAreNull;
        for (int i = 0; i < 50; i++)
            row[2 + i] = SqlBinary.Null;

        for (int i = 0; i < columnCount; i++)
        {
            string value = args[first + i];
            bool isNull = value == "NULL";
            byte[] bytes = isNull ? null : Encoding.UTF8.GetBytes(value);
            SqlChars chars = isNull ? SqlChars.Null : new SqlChars(value);
            SqlBytes binary = isNull ? SqlBytes.Null : new SqlBytes(bytes);
            row[2 + i] = isNull ? SqlBinary.Null : new SqlBinary(bytes);

            Console.WriteLine("column " + (i + 1) + ": ETCompressLongText = " + ETCompression.ETCompressLongText(chars)
                + ", ETCompressLongBinary = " + ETCompression.ETCompressLongBinary(binary));
        }

        // The server calls a CLR function through reflection, with the row's values as arguments.
        object hash = typeof(ETCompression).GetMethod("ETCompress").Invoke(null, row);
        Console.WriteLine("ETCompress(" + columnCount + ", " + emptyStringsAreNull + ", ...) = " + hash);
    }
}
