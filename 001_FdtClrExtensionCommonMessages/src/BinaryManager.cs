/*
 * Keeps an ordered list of byte arrays and packs it into one byte array or rebuilds it from one.
 * SaveBinary appends an array and returns its position as its index, and LoadBinary reads it back
 * by that index. CombineBinaryData writes a count followed by each item as a length prefix and its
 * bytes, with -1 marking a null item, and the byte[] constructor reads that same layout back.
 * Indexes stay valid across a round trip because the order is kept.
 */
namespace Fdt.ClrExtension.Common.Messages
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Provide features to support binary data saving and loading.
    /// </summary>
    [Serializable]
    public class BinaryManager : IBinaryManager
    {
        private List<byte[]> _binaryData;

        /// <summary>
        /// Create empty BinaryManager
        /// </summary>
        public BinaryManager()
        {
            _binaryData = new List<byte[]>();
        } 

        /// <summary>
        /// Restore BinaryManager from existed data.
        /// </summary>
        /// <param name="data">Output of BinaryManager.CombineBinaryData</param>
        /// <exception cref="ArgumentNullException">data is null</exception>
        /// <exception cref="ArgumentException">Invalid input data</exception>
        public BinaryManager(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            try
            {
                using (MemoryStream stream = new MemoryStream(data))
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    int count = reader.ReadInt32();
                    // A negative count leaves _binaryData null, so the check below rejects the
                    // input with ArgumentException.
                    if (count >= 0)
                    {
                        var items = new List<byte[]>();
                        for (int i = 0; i < count; i++)
                        {
                            int length = reader.ReadInt32();
                            if (length < 0)
                            {
                                items.Add(null);
                                continue;
                            }
                            byte[] item = reader.ReadBytes(length);
                            // ReadBytes returns fewer bytes at the end of the stream instead of
                            // throwing, so a short item is turned into the same end-of-stream
                            // failure that ReadInt32 raises.
                            if (item.Length != length)
                            {
                                throw new EndOfStreamException();
                            }
                            items.Add(item);
                        }
                        _binaryData = items;
                    }
                }
            }
            catch (EndOfStreamException)
            {
                // For example, a count of 2 followed by only one item ends here and is reported as
                // ArgumentException. Bytes left after the last item are not checked.
                _binaryData = null;
            }
            if (_binaryData == null)
            {
                throw new ArgumentException("Invalid input data, shoule be output of this class.", "data");
            }
        }

        /// <summary>
        /// Output as byte array.
        /// </summary>
        public byte[] CombineBinaryData()
        {
            List<byte[]> items = _binaryData ?? new List<byte[]>();
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // Example: items {[7,8], null} are written as count 2, length 2, bytes 7 and 8,
                // then -1. Each integer takes four bytes, so the output is 14 bytes long.
                writer.Write(items.Count);
                foreach (byte[] item in items)
                {
                    if (item == null)
                    {
                        writer.Write(-1);
                    }
                    else
                    {
                        writer.Write(item.Length);
                        writer.Write(item);
                    }
                }
                writer.Flush();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Save binary data
        /// </summary>
        /// <param name="data">binary data to save</param>
        /// <returns>index of binary data</returns>
        public int SaveBinary(byte[] data)
        {
            if (_binaryData == null)
            {
                _binaryData = new List<byte[]>();
            }
            _binaryData.Add(data);
            // The first save returns 0 and the second returns 1, which is the index that
            // LoadBinary expects.
            return _binaryData.Count - 1;
        }

        /// <summary>
        /// Load binary data
        /// </summary>
        /// <param name="index">index of binary data</param>
        /// <returns>binary data</returns>
        public byte[] LoadBinary(int index)
        {
            // An index outside the list throws ArgumentOutOfRangeException from List.
            return _binaryData[index];
        }
    }
}
