namespace Fdt.ClrExtension.Common.Messages
{
    /// <summary>
    /// Identifies an object that contains binary data.
    /// </summary>
    public interface IBinaryProvider
    {
        /// <summary>
        /// Stores the binary data of this object.
        /// </summary>
        void SaveBinary(IBinaryManager manager);

        /// <summary>
        /// Loads the binary data of this object.
        /// </summary>
        void LoadBinary(IBinaryManager manager);
    }
}
