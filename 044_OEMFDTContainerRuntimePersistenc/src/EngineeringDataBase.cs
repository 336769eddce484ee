using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using OEMFDTContainer.Runtime.Persistence.Version300.TypeBinders;

namespace OEMFDTContainer.Runtime.Persistence.Version300
{
    /// <summary>
    ///   Base class for engineering data.
    /// </summary>
    public abstract class EngineeringDataBase
    {
        #region Serialization and Deserialization

        /// <summary>
        ///   Serializes this object.
        /// </summary>
        /// <param name="formatter">The <see cref="IFormatter"/>.</param>
        /// <param name="stream">The <see cref="Stream"/>.</param>
        protected abstract void Serialize(IFormatter formatter, Stream stream);

        /// <summary>
        ///   Deserializes this object.
        /// </summary>
        /// <param name="formatter">The <see cref="IFormatter"/>.</param>
        /// <param name="stream">The <see cref="Stream"/>.</param>
        protected abstract void Deserialize(IFormatter formatter, Stream stream);

        /// <summary>
        ///   Serializes the complete object to an array of bytes.
        /// </summary>
        /// <returns>The serialized object.</returns>
        public byte[] Serialize()
        {
            BinaryFormatter formatter = new BinaryFormatter()
            {
                AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple
            };

            using (var ms = new MemoryStream())
            {
                this.Serialize(formatter, ms);
                ms.Flush();
                return ms.ToArray();
            }
        }

        /// <summary>
        ///   Deserializes complete object from the passed array.
        /// </summary>
        /// <param name="data">The serialized object.</param>
        public void Deserialize(byte[] data)
        {
            BinaryFormatter formatter = new BinaryFormatter()
            {
                AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple,
                Binder = new PersistenceBinder()
            };
            using (var ms = new MemoryStream(data))
            {
                this.Deserialize(formatter, ms);
            }
        }

        #endregion

        #region Protected / Internal Methods

        /// <summary>
        /// This method is called if a relevant data change has happened.
        /// </summary>
        /// <param name="parameter">The name of the property that has changed.</param>
        protected void OnDataChanged( string parameter )
        {
        }

        #endregion
    }
}
