using System.IO;
using ProtoBuf;

/// <summary>
/// Protocol buffers (protobuf-net) for the protocol types: the same bytes for the save file and
/// the server messages.
/// </summary>
public static class SerializerUtils
{
	public static byte[] Serialize<T>(T value)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			Serializer.Serialize(stream, value);
			return stream.ToArray();
		}
	}

	public static T Deserialize<T>(byte[] data)
	{
		using (MemoryStream stream = new MemoryStream(data))
		{
			return Serializer.Deserialize<T>(stream);
		}
	}

	public static T Deserialize<T>(Stream stream)
	{
		return Serializer.Deserialize<T>(stream);
	}

	public static T DeepClone<T>(T value)
	{
		return Serializer.DeepClone(value);
	}
}
