/*
 * Turns a value of type T into JSON bytes with DataContractJsonSerializer and back. It adds no
 * envelope, hash or type checks, so the reader must use the same T as the writer.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace OEMFDTContainer.Runtime.Persistence.Utilities;

public static class SimpleSerializer
{
	public static byte[] Serialize<T>(T value)
	{
		DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(T));
		using (MemoryStream memoryStream = new MemoryStream())
		{
			dataContractJsonSerializer.WriteObject(memoryStream, value);
			return memoryStream.ToArray();
		}
	}

	public static T Deserialize<T>(byte[] content)
	{
		using MemoryStream stream = new MemoryStream(content);
		return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
	}

	/// <summary>
	/// The text is encoded as UTF-8 before it is parsed, the same as the byte overload expects.
	/// </summary>
	public static T Deserialize<T>(string content)
	{
		return Deserialize<T>(Encoding.UTF8.GetBytes(content));
	}
}
