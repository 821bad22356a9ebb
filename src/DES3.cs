/*
 * Both directions build their cipher in Create, so text round-trips only with the same key and IV
 * strings. DecryptString expects Base64 input.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace EncryptData
{
    //Triple DES (CBC, PKCS7)：密钥为32位十六进制(16字节)，向量为第二个参数UTF-8的前8字节，密文为Base64
    public class DES3
    {
        public static string EncryptString(string key, string iv, string text)
        {
            using (TripleDES des = Create(key, iv))
            using (ICryptoTransform transform = des.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string DecryptString(string key, string iv, string text)
        {
            using (TripleDES des = Create(key, iv))
            using (ICryptoTransform transform = des.CreateDecryptor())
            {
                byte[] data = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static TripleDES Create(string key, string iv)
        {
            TripleDES des = TripleDES.Create();
            des.Mode = CipherMode.CBC;
            des.Padding = PaddingMode.PKCS7;
            // Convert.FromHexString throws on odd-length or non-hex input, and the Key setter
            // rejects any length other than 16 or 24 bytes.
            des.Key = Convert.FromHexString(key);
            byte[] ivBytes = new byte[8];
            // The IV text must encode to at least 8 UTF-8 bytes, or Array.Copy throws; bytes past
            // the eighth are ignored.
            Array.Copy(Encoding.UTF8.GetBytes(iv), ivBytes, 8);
            des.IV = ivBytes;
            return des;
        }
    }
}
