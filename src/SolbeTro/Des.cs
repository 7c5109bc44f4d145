using System;
using System.Security.Cryptography;
using System.Text;

namespace SolbeTro
{
    /// <summary>
    /// DES 加密（只加密）
    /// </summary>
    public static class Des
    {
        /// <summary>
        /// 密钥和向量都取 key 的 UTF-8 前 8 字节（不足补 0），CBC/PKCS7，输出 Base64
        /// </summary>
        public static string Encrypt(string text, string key)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            Array.Resize(ref keyBytes, 8);
            using (DES des = DES.Create())
            {
                des.Key = keyBytes;
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(des.EncryptCbc(data, keyBytes, PaddingMode.PKCS7));
            }
        }
    }
}
