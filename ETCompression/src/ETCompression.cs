/*
 * Computes a 64-bit hash of SQL Server values for use as SQL CLR scalar functions. Each value is
 * folded in byte by byte: XOR the byte into the hash, then multiply by a fixed factor.
 * ETCompressLongText and ETCompressLongBinary hash one large text or binary value. ETCompress
 * hashes up to fifty binary column values by passing a running hash through the private append
 * helper. A marker byte goes in ahead of every value, so NULL and a non-NULL empty value give
 * different hashes.
 */
using System;

using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

public class ETCompression
{
    /// <summary>
    /// Starting value of the hash in every public function. If no bytes are folded in, as when
    /// ETCompress gets a column count outside 1..50, this is the result.
    /// </summary>
    private const ulong offset = 14695981039346656037L;
    /// <summary>
    /// XOR with 0x00 leaves the hash unchanged, so the NULL marker step is only a multiply. That
    /// still differs from the 0xFF non-NULL marker, so NULL and empty stay apart.
    /// </summary>
    private const byte nullIndicator = 0x00;
    private const byte nonNullIndicator = 0xFF;
    //Current version of ETCompression .NET
    private const int version = 37;
    
    /// <summary>
    /// Returns the version constant so a caller can check which hashing behaviour the deployed
    /// assembly has.
    /// </summary>
    [Microsoft.SqlServer.Server.SqlFunction]
    public static SqlInt16 ETVersion()
    {
        return new SqlInt16(version);
    }

    /// <summary>
    /// Hashes a text value as UTF-16 code units. NULL, a null reference and an empty value each get
    /// only their marker, so NULL and empty give different results.
    /// </summary>
    [Microsoft.SqlServer.Server.SqlFunction]
    public static SqlInt64 ETCompressLongText(SqlChars myChars)
    {
        ulong productHash = offset;

        //For SQL Server's LongText/LongBinary types we need to handle NULL and "" with an indicator as well
        if( (myChars == null) || myChars.IsNull)
        {
            productHash ^= nullIndicator;
            // The shift-and-add sum equals multiplying the hash by 2^40 + 435
            // (1+2+16+32+128+256+2^40), wrapping modulo 2^64. For example, a hash of 1 becomes
            // 1099511628211.
            productHash += (productHash << 1) +(productHash << 4) +(productHash << 5) + (productHash << 7) + (productHash << 8) + (productHash << 40);
        }
        else
        {
            productHash ^= nonNullIndicator;
            productHash += (productHash << 1) +(productHash << 4) +(productHash << 5) + (productHash << 7) + (productHash << 8) + (productHash << 40);
            // Each char is split into two bytes. ASCII text therefore does not hash the same as
            // the same bytes passed to ETCompressLongBinary: 'A' adds 0x00 and then 0x41.
            char[] dataValue = myChars.Value;
            foreach (char chr in dataValue)
            {
                // The high byte goes in before the low byte. Swapping them would change every hash
                // of non-empty text.
                productHash ^= (byte)(chr >> 8);
                productHash += (productHash << 1) + (productHash << 4) + (productHash << 5) + (productHash << 7) + (productHash << 8) + (productHash << 40);
                productHash ^= (byte)(chr);
                productHash += (productHash << 1) + (productHash << 4) + (productHash << 5) + (productHash << 7) + (productHash << 8) + (productHash << 40);
            }
        }
        
        // Reinterprets the unsigned 64 bits as a signed SqlInt64. Hashes above long.MaxValue come
        // out negative rather than failing.
        return new SqlInt64((long)productHash);
    }
    
    /// <summary>
    /// Same scheme as ETCompressLongText but one step per byte. There is no empty-as-NULL option
    /// here, so an empty binary always hashes differently from NULL.
    /// </summary>
    [Microsoft.SqlServer.Server.SqlFunction]
    public static SqlInt64 ETCompressLongBinary(SqlBytes myBytes)
    {
        ulong productHash = offset;
        
        //For SQL Server's LongText/LongBinary types we need to handle NULL and "" with an indicator as well
        if( (myBytes == null) || myBytes.IsNull)
        {
            productHash ^= nullIndicator;
            productHash += (productHash << 1) +(productHash << 4) +(productHash << 5) + (productHash << 7) + (productHash << 8) + (productHash << 40);
        }
        else
        {
            productHash ^= nonNullIndicator;
            productHash += (productHash << 1) +(productHash << 4) +(productHash << 5) + (productHash << 7) + (productHash << 8) + (productHash << 40);
            byte[] dataValue = myBytes.Value;
            foreach (byte b in dataValue)
            {
                productHash ^= b;
                productHash += (productHash << 1) + (productHash << 4) + (productHash << 5) + (productHash << 7) + (productHash << 8) + (productHash << 40);
            }
        }
 
        return new SqlInt64((long)productHash);
    }
    
    /// <summary>
    /// Folds one column into a running hash and returns the new hash. The caller must pass the
    /// result into the next call, since each value's contribution depends on everything hashed
    /// before it.
    /// </summary>
    private static ulong append(SqlBinary myBinary, ulong hash, Boolean emptyStringsAreNull)
    {
        //If the column value is empty and empty strings count as null then we treat this as a "null" value
        if(emptyStringsAreNull && !myBinary.IsNull && (myBinary.Length == 0))
        {
            //This formats as the same as a SQL Server NULL
            hash ^= nullIndicator;
            // This gives exactly the same state as the real-NULL branch below. With
            // emptyStringsAreNull set, an empty value and NULL in the same column cannot be told
            // apart.
            hash += (hash << 1) +(hash << 4) +(hash << 5) + (hash << 7) + (hash << 8) + (hash << 40);
        }
        else if (!myBinary.IsNull)
        {
            //Otherwise start off with the non-null indicator so that a NON-NULL value, even an empty one, is distinct from NULL values
            hash ^= nonNullIndicator;
            hash += (hash << 1) +(hash << 4) +(hash << 5) + (hash << 7) + (hash << 8) + (hash << 40);
            //Add values to hash
            byte[] dataValue = myBinary.Value;
            // Every byte, including zeros, adds a multiply step. A value of one 0x00 byte
            // therefore differs from an empty value.
            foreach (byte b in dataValue)
            {
                hash ^= b;
                hash += (hash << 1) + (hash << 4) + (hash << 5) + (hash << 7) + (hash << 8) + (hash << 40);
            }
        }
        else
        {
            //If it really is a NULL value in the database in question we use this "nullIndicator"
            hash ^= nullIndicator;
            hash += (hash << 1) +(hash << 4) +(hash << 5) + (hash << 7) + (hash << 8) + (hash << 40);
        }	
        return hash;
    }


    /// <summary>
    /// Hashes the first columnCount binary arguments into one value. The arguments past columnCount
    /// are ignored. The flag is passed to every append call unchanged.
    /// </summary>
    [Microsoft.SqlServer.Server.SqlFunction]
    public static SqlInt64 ETCompress(int columnCount, Boolean emptyStringsAreNull, SqlBinary myBinary1, SqlBinary myBinary2, SqlBinary myBinary3, SqlBinary myBinary4, SqlBinary myBinary5, SqlBinary myBinary6, SqlBinary myBinary7, SqlBinary myBinary8, SqlBinary myBinary9, SqlBinary myBinary10, SqlBinary myBinary11, SqlBinary myBinary12, SqlBinary myBinary13, SqlBinary myBinary14, SqlBinary myBinary15, SqlBinary myBinary16, SqlBinary myBinary17, SqlBinary myBinary18, SqlBinary myBinary19, SqlBinary myBinary20, SqlBinary myBinary21, SqlBinary myBinary22, SqlBinary myBinary23, SqlBinary myBinary24, SqlBinary myBinary25, SqlBinary myBinary26, SqlBinary myBinary27, SqlBinary myBinary28, SqlBinary myBinary29, SqlBinary myBinary30, SqlBinary myBinary31, SqlBinary myBinary32, SqlBinary myBinary33, SqlBinary myBinary34, SqlBinary myBinary35, SqlBinary myBinary36, SqlBinary myBinary37, SqlBinary myBinary38, SqlBinary myBinary39, SqlBinary myBinary40, SqlBinary myBinary41, SqlBinary myBinary42, SqlBinary myBinary43, SqlBinary myBinary44, SqlBinary myBinary45, SqlBinary myBinary46, SqlBinary myBinary47, SqlBinary myBinary48, SqlBinary myBinary49, SqlBinary myBinary50)
    {
        ulong productHash = offset;
        
        // Entry at case columnCount falls through by goto to case 1, so columns go in from the
        // highest index down to myBinary1. For columnCount 3 the order is 3, 2, 1. A count outside
        // 1..50 matches no case and returns the starting value.
        switch (columnCount)
        {
        case 50:
            productHash = append(myBinary50, productHash, emptyStringsAreNull);
        // Each case must chain to the next lower case. A break anywhere in the chain would
        // silently drop the lower-numbered columns from the hash.
        goto case 49;
        case 49:
            productHash = append(myBinary49, productHash, emptyStringsAreNull);
        goto case 48;
        case 48:
            productHash = append(myBinary48, productHash, emptyStringsAreNull);
        goto case 47;
        case 47:
            productHash = append(myBinary47, productHash, emptyStringsAreNull);
        goto case 46;
        case 46:
            productHash = append(myBinary46, productHash, emptyStringsAreNull);
        goto case 45;
        case 45:
            productHash = append(myBinary45, productHash, emptyStringsAreNull);
        goto case 44;
        case 44:
            productHash = append(myBinary44, productHash, emptyStringsAreNull);
        goto case 43;
        case 43:
            productHash = append(myBinary43, productHash, emptyStringsAreNull);
        goto case 42;
        case 42:
            productHash = append(myBinary42, productHash, emptyStringsAreNull);
        goto case 41;
        case 41:
            productHash = append(myBinary41, productHash, emptyStringsAreNull);
        goto case 40;
        case 40:
            productHash = append(myBinary40, productHash, emptyStringsAreNull);
        goto case 39;
        case 39:
            productHash = append(myBinary39, productHash, emptyStringsAreNull);
        goto case 38;
        case 38:
            productHash = append(myBinary38, productHash, emptyStringsAreNull);
        goto case 37;
        case 37:
            productHash = append(myBinary37, productHash, emptyStringsAreNull);
        goto case 36;
        case 36:
            productHash = append(myBinary36, productHash, emptyStringsAreNull);
        goto case 35;
        case 35:
            productHash = append(myBinary35, productHash, emptyStringsAreNull);
        goto case 34;
        case 34:
            productHash = append(myBinary34, productHash, emptyStringsAreNull);
        goto case 33;
        case 33:
            productHash = append(myBinary33, productHash, emptyStringsAreNull);
        goto case 32;
        case 32:
            productHash = append(myBinary32, productHash, emptyStringsAreNull);
        goto case 31;
        case 31:
            productHash = append(myBinary31, productHash, emptyStringsAreNull);
        goto case 30;
        case 30:
            productHash = append(myBinary30, productHash, emptyStringsAreNull);
        goto case 29;
        case 29:
            productHash = append(myBinary29, productHash, emptyStringsAreNull);
        goto case 28;
        case 28:
            productHash = append(myBinary28, productHash, emptyStringsAreNull);
        goto case 27;
        case 27:
            productHash = append(myBinary27, productHash, emptyStringsAreNull);
        goto case 26;
        case 26:
            productHash = append(myBinary26, productHash, emptyStringsAreNull);
        goto case 25;
        case 25:
            productHash = append(myBinary25, productHash, emptyStringsAreNull);
        goto case 24;
        case 24:
            productHash = append(myBinary24, productHash, emptyStringsAreNull);
        goto case 23;
        case 23:
            productHash = append(myBinary23, productHash, emptyStringsAreNull);
        goto case 22;
        case 22:
            productHash = append(myBinary22, productHash, emptyStringsAreNull);
        goto case 21;
        case 21:
            productHash = append(myBinary21, productHash, emptyStringsAreNull);
        goto case 20;
        case 20:
            productHash = append(myBinary20, productHash, emptyStringsAreNull);
        goto case 19;
        case 19:
            productHash = append(myBinary19, productHash, emptyStringsAreNull);
        goto case 18;
        case 18:
            productHash = append(myBinary18, productHash, emptyStringsAreNull);
        goto case 17;
        case 17:
            productHash = append(myBinary17, productHash, emptyStringsAreNull);
        goto case 16;
        case 16:
            productHash = append(myBinary16, productHash, emptyStringsAreNull);
        goto case 15;
        case 15:
            productHash = append(myBinary15, productHash, emptyStringsAreNull);
        goto case 14;
        case 14:
            productHash = append(myBinary14, productHash, emptyStringsAreNull);
        goto case 13;
        case 13:
            productHash = append(myBinary13, productHash, emptyStringsAreNull);
        goto case 12;
        case 12:
            productHash = append(myBinary12, productHash, emptyStringsAreNull);
        goto case 11;
        case 11:
            productHash = append(myBinary11, productHash, emptyStringsAreNull);
        goto case 10;
        case 10:
            productHash = append(myBinary10, productHash, emptyStringsAreNull);
        goto case 9;
        case 9:
            productHash = append(myBinary9, productHash, emptyStringsAreNull);
        goto case 8;
        case 8:
            productHash = append(myBinary8, productHash, emptyStringsAreNull);
        goto case 7;
        case 7:
            productHash = append(myBinary7, productHash, emptyStringsAreNull);
        goto case 6;
        case 6:
            productHash = append(myBinary6, productHash, emptyStringsAreNull);
        goto case 5;
        case 5:
            productHash = append(myBinary5, productHash, emptyStringsAreNull);
        goto case 4;
        case 4:
            productHash = append(myBinary4, productHash, emptyStringsAreNull);
        goto case 3;
        case 3:
            productHash = append(myBinary3, productHash, emptyStringsAreNull);
        goto case 2;
        case 2:
            productHash = append(myBinary2, productHash, emptyStringsAreNull);
        goto case 1;
        case 1:
            productHash = append(myBinary1, productHash, emptyStringsAreNull);
        // myBinary1 is always the last column folded in, whatever columnCount is.
        break;
        }

        // Same signed reinterpretation as the single-value functions. Callers comparing hashes
        // across these functions get consistent bit patterns.
        return new SqlInt64((long)productHash);
    }
}
