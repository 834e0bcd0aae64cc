/*
 * Saves a PackSaveData as JSON encrypted with AES in CBC mode under a fixed key, and reads it
 * back. The file starts with the random IV, followed by the ciphertext. The AllFields modifier
 * makes the JSON carry every instance field instead of public properties. It builds objects
 * without running their constructors, so a field missing from the file stays zero or null.
 * ReadAndDecript reads only files written by EncryptAndWrite with the same key.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace CaltaDex
{
	/// <summary>
	/// Writes and reads save files: the PackSaveData as JSON (every instance field of each object,
	/// private ones included), encrypted with AES (the IV first, then the data).
	/// </summary>
	public class DataEncrypt
	{
		// 暗号鍵 (32 bytes: AES-256)
		private static readonly byte[] Key = Encoding.ASCII.GetBytes("CaltaDex-Labyrinth-SaveData-Key!");

		// すべてのフィールドを読み書きする設定
		private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { AllFields } }
		};

		// オブジェクトのプロパティをすべてのインスタンスフィールドに置き換え (made without a constructor)
		private static void AllFields(JsonTypeInfo info)
		{
			// Strings, numbers, lists and dictionaries keep their default handling.
			if (info.Kind != JsonTypeInfoKind.Object)
			{
				return;
			}
			// This skips constructors and field initializers.
			info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(info.Type);
			// Public properties are dropped so that only fields are written and read.
			info.Properties.Clear();
			// Type.GetFields does not return private fields declared in base classes.
			foreach (FieldInfo field in info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				JsonPropertyInfo property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
				property.Get = field.GetValue;
				property.Set = field.SetValue;
				info.Properties.Add(property);
			}
		}

		// 暗号化してセーブファイルに書き込み
		public void EncryptAndWrite(string fileName, PackSaveData data)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = Key;
				// Aes.Create makes a new random IV, so the same data encrypts differently each
				// time.
				byte[] encrypted = aes.EncryptCbc(JsonSerializer.SerializeToUtf8Bytes(data, Options), aes.IV);
				using (FileStream file = File.Create(fileName))
				{
					// The IV is written unencrypted so that reading can recover it.
					file.Write(aes.IV);
					file.Write(encrypted);
				}
			}
		}

		// セーブファイルを読み込んで復号 (false: missing or unreadable)
		public bool ReadAndDecript(string fileName, out PackSaveData data)
		{
			data = null;
			try
			{
				byte[] bytes = File.ReadAllBytes(fileName);
				using (Aes aes = Aes.Create())
				{
					aes.Key = Key;
					// A 128-bit block gives 16 bytes: in a 48-byte file, bytes 0 to 15 are the IV
					// and 16 to 47 the ciphertext.
					int ivLength = aes.BlockSize / 8;
					data = JsonSerializer.Deserialize<PackSaveData>(aes.DecryptCbc(bytes.AsSpan(ivLength), bytes.AsSpan(0, ivLength)), Options);
				}
			}
			catch (Exception e) when (e is IOException || e is ArgumentException || e is CryptographicException || e is JsonException)
			{
				data = null;
			}
			// A file whose JSON is the literal null also reports false.
			return data != null;
		}
	}
}
