/*
 * Wraps the JSON of a value in a DataInfo envelope that holds the base64 content, the runtime type
 * name, the names of the known types and an optional hash. On reading, the envelope is parsed
 * first. Its hash is then checked, and T and every resolved known type must pass the
 * SafeKnownTypes list before the content is parsed as T. TryDeserialize turns every failure into
 * default(T).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.Runtime.Exceptions;
using OEMFDTContainer.Runtime.Utilities;

namespace OEMFDTContainer.Runtime.Persistence.Utilities;

public sealed class StandardSerializer
{
	/// <summary>
	/// Short member names ("k", "c", "h", "A") keep the envelope small. These names are part of the
	/// stored format.
	/// </summary>
	[DataContract]
	private class DataInfo
	{
		[DataMember(Name = "k")]
		private string[] _knownTypes;

		[DataMember(Name = "c")]
		private string _content;

		[DataMember(Name = "h")]
		private string _hash;

		[DataMember(Name = "A")]
		public string SourceType { get; private set; }

		public byte[] Content => Convert.FromBase64String(_content);

		public DataInfo(object value, Type type, IHashCalculator hashCalculator, IEnumerable<Type> knownTypes = null)
		{
			// The declared type drives serialization, but SourceType records the runtime type,
			// which may be a subclass.
			DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(type, knownTypes);
			using (MemoryStream memoryStream = new MemoryStream())
			{
				dataContractJsonSerializer.WriteObject(memoryStream, value);
				SourceType = value.GetType().AssemblyQualifiedName;
				_knownTypes = dataContractJsonSerializer.KnownTypes.Select((Type t) => t.AssemblyQualifiedName).ToArray();
				_content = Convert.ToBase64String(memoryStream.ToArray());
				// This must come last, because the hash covers SourceType, the content and the
				// known type names, which are set just above.
				_hash = CalcHash(hashCalculator);
			}
		}

		public IReadOnlyCollection<Type> GetKnownTypes(ITypeResolver typeResolver)
		{
			// An entry is null when the resolver cannot find a type name, and the list keeps that
			// null.
			return _knownTypes.Select((string typeName) => typeResolver.GetType(typeName)).ToList().AsReadOnly();
		}

		public void CheckKnowTypes(Type knowType)
		{
			if (!SafeKnownTypes.WhiteListEntries.Any((SafeKnownTypes.WhileListEntry e) => e.Compare(knowType.Assembly.FullName, knowType.FullName)))
			{
				throw new InvalidOperationException("Type is not in WhiteList");
			}
		}

		public void ValidateIntegrity(IHashCalculator hashCalculator)
		{
			// The check is skipped when no hash was stored, or when this serializer has no
			// calculator and so gets an empty string. Example: data written with a calculator and
			// read without one passes.
			if (!(_hash == string.Empty))
			{
				string text = CalcHash(hashCalculator);
				if (!(text == string.Empty) && !(text == _hash))
				{
					throw new DataCorruptionException(null, "Data integrity is lost for resource: " + SourceType);
				}
			}
		}

		private string CalcHash(IHashCalculator hashCalculator)
		{
			if (hashCalculator == null)
			{
				return string.Empty;
			}
			// The order is SourceType, then content, then each known type name. Writing and
			// checking must append in this same order.
			hashCalculator.AppendContent(Encoding.UTF8.GetBytes(SourceType));
			hashCalculator.AppendContent(Encoding.UTF8.GetBytes(_content));
			foreach (string text in _knownTypes)
			{
				hashCalculator.AppendContent(Encoding.UTF8.GetBytes(text));
			}
			return Convert.ToBase64String(hashCalculator.Hash);
		}
	}

	private readonly IHashCalculator _hashCalculator;

	public StandardSerializer(IHashCalculator hashCalculator = null)
	{
		_hashCalculator = hashCalculator;
	}

	public byte[] Serialize<T>(T value, IEnumerable<Type> knownTypes = null)
	{
		DataInfo dataInfo = new DataInfo(value, typeof(T), _hashCalculator, knownTypes);
		DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(DataInfo));
		using MemoryStream memoryStream = new MemoryStream();
		dataContractJsonSerializer.WriteObject(memoryStream, dataInfo);
		return memoryStream.ToArray();
	}

	public T Deserialize<T>(byte[] content, ITypeResolver typeResolver = null)
	{
		using MemoryStream stream = new MemoryStream(content);
		return Deserialize<T>((DataInfo)new DataContractJsonSerializer(typeof(DataInfo)).ReadObject(stream), typeResolver);
	}

	public T TryDeserialize<T>(byte[] content, ITypeResolver typeResolver = null)
	{
		try
		{
			using MemoryStream stream = new MemoryStream(content);
			DataInfo dataInfo = (DataInfo)new DataContractJsonSerializer(typeof(DataInfo)).ReadObject(stream);
			// Type.GetType must resolve to exactly T. A subtype or a name that cannot be resolved
			// gives default(T) and no exception.
			return IsGenricType(dataInfo.SourceType, typeof(T)) ? Deserialize<T>(dataInfo, typeResolver) : default(T);
		}
		catch (Exception)
		{
			return default(T);
		}
	}

	private T Deserialize<T>(DataInfo dataInfo, ITypeResolver typeResolver)
	{
		// Integrity is checked before the whitelist, so tampered data is reported as corruption
		// and not as a type error.
		dataInfo.ValidateIntegrity(_hashCalculator);
		dataInfo.CheckKnowTypes(typeof(T));
		IReadOnlyCollection<Type> knownTypes = dataInfo.GetKnownTypes(typeResolver ?? UtilitiesFactory.CreateTypeResolver());
		foreach (Type knownType in knownTypes)
		{
			// Unresolved known types skip the whitelist check but are still passed to the
			// serializer below.
			if (knownType != null)
			{
				dataInfo.CheckKnowTypes(knownType);
			}
		}
		using MemoryStream stream = new MemoryStream(dataInfo.Content);
		return (T)new DataContractJsonSerializer(typeof(T), knownTypes).ReadObject(stream);
	}

	private static bool IsGenricType(string typeQualifiedName, Type type)
	{
		return Type.GetType(typeQualifiedName) == type;
	}
}
