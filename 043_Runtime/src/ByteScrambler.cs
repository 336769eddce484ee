/*
 * Transforms nTable in place and returns that same array, seeding a pseudo-random sequence from
 * source bytes 0 to 2 and XORing each table byte with it and with the previous original byte.
 */
using System;
using System.Security.Cryptography;

internal static class ByteScrambler
{
    public static byte[] ScrambleBytes(byte[] source, byte[] nTable)
    {
        byte nStart = source[1];
        int length = nTable.Length;

        // Addition binds tighter than XOR here: with length 4 and nStart 1 this gives 15 ^ 8 = 7.
        byte code = (byte)(length + 11 ^ nStart + 7);

        UInt32 board = (UInt32)(source[0] + (source[2] << 8))+(UInt32)(code<<3);
        UInt16 mask = 0;

        for (int i = 0; i < length; i++)
        {
            if ((i & 1) == 0)
            {
                board = board * 214013 + 2531011;
                mask = (UInt16)(board >> 16);
            }
            
            byte buffer = (byte)mask;
            mask >>= 8;
            byte data = nTable[i];
            nTable[i] = (byte)(data ^ nStart ^ ((code + 3) ^ buffer));
            code = data;
        }

        return nTable;
    }
}
