using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Checks the stamp of a device description: the crc attribute of its Stamp element must be the
/// CRC-32 (IEEE 802.3) of the file's bytes with the digits of that attribute removed (crc="").
/// </summary>
public class CRCChecker
{
    public enum ResultCode
    {
        ok,
        noStamp,
        crcError,
        fileNotFound,
        accessDenied,
        pathNotFound,
        langExist,
        emptyfile,
        noLanguage,
        fileTypeError
    }

    private static readonly Regex StampCrc = new Regex("<(?:\\w+:)?Stamp\\b[^>]*?\\scrc\\s*=\\s*\"(\\d*)\"", RegexOptions.Compiled);

    private static readonly uint[] Table = CreateTable();

    public ResultCode CheckCRC(string filePath)
    {
        byte[] content;
        try
        {
            if (!File.Exists(filePath))
            {
                string directory = Path.GetDirectoryName(Path.GetFullPath(filePath));
                return Directory.Exists(directory) ? ResultCode.fileNotFound : ResultCode.pathNotFound;
            }

            content = File.ReadAllBytes(filePath);
        }
        catch (UnauthorizedAccessException)
        {
            return ResultCode.accessDenied;
        }
        catch (DirectoryNotFoundException)
        {
            return ResultCode.pathNotFound;
        }
        catch (ArgumentException)
        {
            return ResultCode.pathNotFound;
        }

        if (content.Length == 0)
        {
            return ResultCode.emptyfile;
        }

        // Latin-1 maps each byte to one character, so positions in the text are positions in the
        // file.
        string text = Encoding.GetEncoding("ISO-8859-1").GetString(content);
        if (text.IndexOf('<') < 0)
        {
            return ResultCode.fileTypeError;
        }

        Match match = StampCrc.Match(text);
        uint expected;
        if (!match.Success || !uint.TryParse(match.Groups[1].Value, out expected))
        {
            return ResultCode.noStamp;
        }

        Group digits = match.Groups[1];
        byte[] stamped = new byte[content.Length - digits.Length];
        Array.Copy(content, 0, stamped, 0, digits.Index);
        Array.Copy(content, digits.Index + digits.Length, stamped, digits.Index, content.Length - digits.Index - digits.Length);

        return ComputeCrc(stamped) == expected ? ResultCode.ok : ResultCode.crcError;
    }

    /// <summary>
    /// The CRC-32 of the given bytes.
    /// </summary>
    public static uint ComputeCrc(byte[] data)
    {
        uint crc = 0xFFFFFFFF;
        foreach (byte b in data)
        {
            crc = Table[(crc ^ b) & 0xFF] ^ (crc >> 8);
        }
        return crc ^ 0xFFFFFFFF;
    }

    private static uint[] CreateTable()
    {
        var table = new uint[256];
        for (uint i = 0; i < 256; i++)
        {
            uint c = i;
            for (int k = 0; k < 8; k++)
            {
                c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            table[i] = c;
        }
        return table;
    }
}
