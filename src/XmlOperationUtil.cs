/*
 * Stores whole objects as binary files, one per Type under Application.persistentDataPath, through
 * a lazily created shared instance, despite the Xml naming. WriteXML serializes with
 * BinaryFormatter and LoadXML reads the object back, so both must be given the same Type to reach
 * the same file. AES string helpers sit beside them.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

public class XmlOperationUtil
{
    /// <summary>
    /// 单例
    /// </summary>
    private static XmlOperationUtil _Instance;
    public static XmlOperationUtil GetInstance()
    {
        if (_Instance == null)
        {
            _Instance = new XmlOperationUtil();
        }
        return _Instance;
    }

    private bool hasFile(string fileName)
    {
        return File.Exists(fileName);
    }

    /// <summary>
    /// 对象信息写入文件
    /// </summary>
    /// <param name="pObject">对象</param>
    /// <param name="ty"></param>
    public void WriteXML(object pObject, Type ty)
    {
        // The file name comes from ty rather than from pObject's runtime type, FileMode.Create
        // replaces any earlier save, and the whole object graph must be [Serializable].
        string fileName = getFileName(ty);
        BinaryFormatter formatter = new BinaryFormatter();
        using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
        {
            formatter.Serialize(stream, pObject);
            stream.Flush();
        }
    }

    public object LoadXML(Type ty)
    {
        string fileName = getFileName(ty);
        if (hasFile(fileName))
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                try
                {
                    // Returns an untyped object; only SerializationException is caught, so IO
                    // errors still reach the caller.
                    return new BinaryFormatter().Deserialize(stream);
                }
                catch (SerializationException)
                {
                    // A corrupt or outdated save reads as no save.
                    return null;
                }
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// AES加密
    /// </summary>
    private string Encrypt(string toE)
    {
        // The key is the UTF-8 bytes of a fixed string, so its byte length must be a valid
        // Rijndael key size.
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes("PLACEHOLDER_KEY_0123456789ABCDEF");
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toE);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        // ECB uses no IV, so equal inputs always encrypt to equal output; PKCS7 pads the UTF-8
        // bytes up to whole 16-byte blocks.
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    /// <summary>
    /// AES解密
    /// </summary>
    private string Decrypt(string toD)
    {
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes("PLACEHOLDER_KEY_0123456789ABCDEF");
        byte[] toEncryptArray = Convert.FromBase64String(toD);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return UTF8Encoding.UTF8.GetString(resultArray);
    }

    private string getFileName(Type ty)
    {
        // Type.ToString gives the namespace-qualified name, so a type Save.Player maps to
        // persistentDataPath/UnityProjectDataSave.Player, with no separator or extension.
        return Application.persistentDataPath + "/" + "UnityProjectData" + ty.ToString();
    }
}
