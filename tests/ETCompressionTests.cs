/*
 * Checks the ETCompression CLR functions against an FNV-1a 64 hash that Fnv computes on its own.
 * Each expected value is Fnv over one marker byte per value, 0x00 for a null and 0xFF before
 * present data, followed by that data. Row imitates the server's reflective call to ETCompress
 * with all 52 arguments, so a test can state a whole row as a few SqlBinary columns.
 */
using System.Data.SqlTypes;
using System.Text;
using Xunit;

public class ETCompressionTests
{
    // FNV-1a 64, worked out here apart from the code under test.
    private static long Fnv(params byte[] bytes)
    {
        // 14695981039346656037 is the FNV-1a 64 offset basis and 1099511628211 its prime.
        // Unchecked keeps the multiply wrapping modulo 2^64 even in a checked build. The cast to
        // long keeps the bits, so a hash above long.MaxValue comes out negative.
        ulong hash = 14695981039346656037;
        foreach (byte b in bytes)
            hash = unchecked((hash ^ b) * 1099511628211);
        return (long)hash;
    }

    // The database server calls ETCompress through reflection with all 52 arguments.
    private static long Row(int columnCount, bool emptyStringsAreNull, params SqlBinary[] columns)
    {
        object[] args = new object[52];
        args[0] = columnCount;
        args[1] = emptyStringsAreNull;
        // Columns not given become SqlBinary.Null, so ETCompress always receives all 50 column
        // slots, however few the test names.
        for (int i = 0; i < 50; i++)
            args[2 + i] = i < columns.Length ? columns[i] : SqlBinary.Null;
        // Invoke returns a boxed SqlInt64; reading Value on a null SqlInt64 would throw
        // SqlNullValueException.
        return ((SqlInt64)typeof(ETCompression).GetMethod("ETCompress").Invoke(null, args)).Value;
    }

    private static SqlBinary Bin(string text)
    {
        // ASCII keeps the expected byte lists simple, since each test character is one byte equal
        // to its code.
        return new SqlBinary(Encoding.ASCII.GetBytes(text));
    }

    [Fact]
    public void ETVersion_IsTheSchemeVersion()
    {
        Assert.Equal(37, ETCompression.ETVersion().Value);
    }

    [Fact]
    public void ETCompressLongText_HashesMarkerThenEachCharHighByteFirst()
    {
        // 'A' is U+0041 and the euro sign is U+20AC, so after the 0xFF marker each char
        // contributes its high byte, then its low byte.
        Assert.Equal(Fnv(0xFF, 0x00, 0x41, 0x20, 0xAC), ETCompression.ETCompressLongText(new SqlChars("A\u20AC")).Value);
    }

    [Fact]
    public void ETCompressLongBinary_HashesMarkerThenEachByte()
    {
        Assert.Equal(Fnv(0xFF, 0x01, 0x00, 0xFF), ETCompression.ETCompressLongBinary(new SqlBytes(new byte[] { 0x01, 0x00, 0xFF })).Value);
    }

    [Fact]
    public void ETCompress_HashesColumnsFromColumnCountDownToOne()
    {
        // With columnCount 2, column 2 ('b') is hashed before column 1 ('a'), each after its own
        // 0xFF marker, so swapping the two columns changes the result.
        Assert.Equal(Fnv(0xFF, (byte)'b', 0xFF, (byte)'a'), Row(2, false, Bin("a"), Bin("b")));
        Assert.NotEqual(Row(2, false, Bin("a"), Bin("b")), Row(2, false, Bin("b"), Bin("a")));
    }

    [Fact]
    public void NullAndEmpty_DifferInEveryFunction()
    {
        // SqlChars.Null and a plain null reference both give only the 0x00 marker, while an empty
        // but present value gives only 0xFF.
        Assert.Equal(Fnv(0x00), ETCompression.ETCompressLongText(SqlChars.Null).Value);
        Assert.Equal(Fnv(0x00), ETCompression.ETCompressLongText(null).Value);
        Assert.Equal(Fnv(0xFF), ETCompression.ETCompressLongText(new SqlChars("")).Value);
        Assert.Equal(Fnv(0x00), ETCompression.ETCompressLongBinary(SqlBytes.Null).Value);
        Assert.Equal(Fnv(0xFF), ETCompression.ETCompressLongBinary(new SqlBytes(new byte[0])).Value);
        Assert.Equal(Fnv(0x00), Row(1, false, SqlBinary.Null));
        Assert.Equal(Fnv(0xFF), Row(1, false, Bin("")));
    }

    [Fact]
    public void EmptyStringsAreNull_MakesAnEmptyColumnHashAsNull()
    {
        // With emptyStringsAreNull set, the empty column 1 hashes as 0x00, just like the null
        // column 2, while a non-empty column keeps its 0xFF marker and bytes.
        Assert.Equal(Fnv(0x00, 0x00), Row(2, true, Bin(""), SqlBinary.Null));
        Assert.Equal(Fnv(0xFF, (byte)'a'), Row(1, true, Bin("a")));
    }

    [Fact]
    public void ColumnsPastColumnCount_ChangeNothing()
    {
        Assert.Equal(Row(1, false, Bin("a")), Row(1, false, Bin("a"), Bin("b")));
    }

    [Fact]
    public void ColumnCountOutside1To50_GivesTheBareOffsetBasis()
    {
        // Fnv() with no bytes is the bare offset basis, so a count of 0 or 51 hashes no column at
        // all.
        Assert.Equal(Fnv(), Row(0, false, Bin("a")));
        Assert.Equal(Fnv(), Row(51, false, Bin("a")));
    }
}
