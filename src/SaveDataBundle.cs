/*
 * Wraps one save string in a serializable object and converts it to and from bytes with
 * BinaryFormatter. FromByteArray logs a message and returns null for null, empty or unreadable
 * input instead of throwing.
 */
using System;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Assets.Scripts.Models.MapConstructions;
using System.Linq;

[Serializable]
public class SaveDataBundle
{
	public string SaveString;

	public SaveDataBundle(string saveString)
	{
		SaveString = saveString;
	}

	public static SaveDataBundle FromByteArray(byte[] array)
	{
		if (array == null || array.Length == 0)
		{
			UnityEngine.Debug.LogWarning("Serialization of zero sized array!");
			return null;
		}
		using (MemoryStream stream = new MemoryStream(array))
		{
			try
			{
				var bf = new BinaryFormatter();
				bf.Binder = new SaveDataBundleBinder();
				return (SaveDataBundle)bf.Deserialize(stream);
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError("Error when reading stream: " + e.Message);
			}
		}
		return null;
	}
	public static byte[] ToByteArray(SaveDataBundle bundle)
	{
		var bf = new BinaryFormatter();
		using (var ms = new MemoryStream())
		{
			bf.Serialize(ms, bundle);
			return ms.ToArray();
		}
	}

	private sealed class SaveDataBundleBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			// The assembly name is ignored and only the full type name is compared. Any other name
			// throws, and FromByteArray catches that and turns it into a logged null.
			if (typeName == typeof(SaveDataBundle).FullName)
			{
				return typeof(SaveDataBundle);
			}
			throw new SerializationException("Unexpected type in save data: " + typeName);
		}
	}
}
