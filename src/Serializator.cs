/*
 * Saves and loads LocalData as a file. On write, the object graph is binary-serialized through a
 * DES encrypting CryptoStream, and on read it comes back through the matching decryptor. Both
 * directions share one static formatter, whose binder limits which types can be created, and one
 * static key and IV, so a file only loads with the values it was written with.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

public class Serializator : UnityEngine.MonoBehaviour
{
    private static DESCryptoServiceProvider _des = new DESCryptoServiceProvider();
    private static BinaryFormatter _formatter = new BinaryFormatter { Binder = new LocalDataBinder() };
    private static byte[] KEY = { 0x10, 0x20, 0x30, 0x40, 0x50, 0x60, 0x70, 0x80 };
    private static byte[] IV = { 1, 2, 1, 2, 5, 6, 7, 3 };

    public static void SerializeLocalData(LocalData data, string filePath)
    {
        // FileMode.Create replaces any existing file. The CryptoStream is disposed before the
        // FileStream, which writes DES's final padded block before the file closes, so the inner
        // using must stay nested inside the outer one.
        using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
        using (CryptoStream cryptoStream = new CryptoStream(stream, _des.CreateEncryptor(KEY, IV), CryptoStreamMode.Write))
        {
            _formatter.Serialize(cryptoStream, data);
        }
    }

    public static LocalData DeserializeLocalData(string filePath)
    {
        // FileMode.Open throws if the file does not exist. If the bytes were not written with this
        // key and IV, decryption throws instead of returning data.
        using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
        using (CryptoStream cryptoStream = new CryptoStream(stream, _des.CreateDecryptor(KEY, IV), CryptoStreamMode.Read))
        {
            return (LocalData)_formatter.Deserialize(cryptoStream);
        }
    }

    /// <summary>
    /// Reads back only the types that local data is made of, so a replaced or modified file can't
    /// make the formatter create any other type.
    /// </summary>
    private sealed class LocalDataBinder : SerializationBinder
    {
        private static readonly Type[] LocalDataTypes =
        {
            typeof(LocalData), typeof(UserLocalData), typeof(LocalPack), typeof(Pack), typeof(Anim),
            typeof(List<UserLocalData>), typeof(List<LocalPack>), typeof(List<Anim>)
        };

        /// <summary>
        /// Matching uses the full type name alone and ignores the assembly name. Any other type
        /// throws SerializationException, which aborts Deserialize.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Type type in LocalDataTypes)
            {
                if (type.FullName == typeName)
                    return type;
            }
            throw new SerializationException("Local data can't hold " + typeName);
        }
    }
}
