namespace Fdt.ClrExtension.Common.Messages
{
    /// <summary>
    /// Provide features to support binary data saving and loading.
    /// </summary>
    public interface IBinaryManager
    {
        /// <summary>
        /// Save binary data
        /// </summary>
        /// <param name="data">binary data to save</param>
        /// <returns>index of binary data</returns>
        int SaveBinary(byte[] data);

        /// <summary>
        /// Load binary data
        /// </summary>
        /// <param name="index">index of binary data</param>
        /// <returns>binary data</returns>
        byte[] LoadBinary(int index);
    }
}
