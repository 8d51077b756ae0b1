using System.IO;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

public class Serializator : UnityEngine.MonoBehaviour
{
    private static DESCryptoServiceProvider _des = new DESCryptoServiceProvider();
    private static BinaryFormatter _formatter = new BinaryFormatter();
    private static byte[] KEY = { 0x10, 0x20, 0x30, 0x40, 0x50, 0x60, 0x70, 0x80 };
    private static byte[] IV = { 1, 2, 1, 2, 5, 6, 7, 3 };

    public static void SerializeLocalData(LocalData data, string filePath)
    {
        using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
        using (CryptoStream cryptoStream = new CryptoStream(stream, _des.CreateEncryptor(KEY, IV), CryptoStreamMode.Write))
        {
            _formatter.Serialize(cryptoStream, data);
        }
    }

    public static LocalData DeserializeLocalData(string filePath)
    {
        using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
        using (CryptoStream cryptoStream = new CryptoStream(stream, _des.CreateDecryptor(KEY, IV), CryptoStreamMode.Read))
        {
            return (LocalData)_formatter.Deserialize(cryptoStream);
        }
    }
}
