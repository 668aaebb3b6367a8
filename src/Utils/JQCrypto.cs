/*
 * DES-encrypts a UTF-8 string into Base64 and decrypts it back, both in ECB mode with the key cut
 * to eight characters. Neither method throws: each reports failure through its return value.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace DeviceDecode.Utils
{
    class JQCrypto
    {
        # region DES加密

        /// <summary>
        /// DES加密字符串
        /// </summary>
        /// <param name="encryptString">待加密的字符串</param>
        /// <param name="sKey">加密密钥,要求为8位</param>
        /// <returns>加密成功返回加密后的字符串，失败返回空串</returns>
        public static string ToDESEncrypt(string encryptString, string sKey)
        {
            try 
            {
                // Only longer keys are cut. A key under 8 bytes, or 8 characters that encode to
                // more than 8 UTF-8 bytes, makes CreateEncryptor throw, and the method then
                // returns an empty string.
                if (sKey.Length > 8)
                {
                    sKey = sKey.Substring(0, 8);
                }
                byte[] key = Encoding.UTF8.GetBytes(sKey);
                byte[] iv = key;
                byte[] byteEncryptData = Encoding.UTF8.GetBytes(encryptString);
                DESCryptoServiceProvider cryptoService = new DESCryptoServiceProvider();
                cryptoService.Mode = CipherMode.ECB;
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, cryptoService.CreateEncryptor(key, iv), CryptoStreamMode.Write);
                cs.Write(byteEncryptData, 0, byteEncryptData.Length);
                // Writes the final padded block. With the default PKCS7 padding, a 5-byte input
                // becomes 8 bytes (12 Base64 characters) and an 8-byte input becomes 16 bytes (24
                // characters).
                cs.FlushFinalBlock();

                return Convert.ToBase64String(ms.ToArray());
            } 
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// DES解密字符串
        /// </summary>
        /// <param name="decryptString">待解密的字符串</param>
        /// <param name="sKey">解密密钥,要求为8位,和加密密钥相同</param>
        /// <returns>解密成功返回解密后的字符串，失败返源串</returns>
        public static string ToDESDecrypt(string decryptString, string sKey)
        {
            try 
            {
                if (sKey.Length > 8)
                {
                    sKey = sKey.Substring(0, 8);
                }
                byte[] key = Encoding.UTF8.GetBytes(sKey);
                byte[] iv = key;
                // Input that is not valid Base64, or whose length is not a whole number of 8-byte
                // blocks, throws, and the catch hands back the input unchanged.
                byte[] byteDecryptData = Convert.FromBase64String(decryptString);
                DESCryptoServiceProvider cryptoService = new DESCryptoServiceProvider();
                cryptoService.Mode = CipherMode.ECB;
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, cryptoService.CreateDecryptor(key, iv), CryptoStreamMode.Write);
                cs.Write(byteDecryptData, 0, byteDecryptData.Length);
                cs.FlushFinalBlock();

                // Bytes are read as UTF-8, matching the encoding used by ToDESEncrypt.
                return Encoding.UTF8.GetString(ms.ToArray());
            } 
            catch
            {
                return decryptString;
            }
        }

        #endregion

    }
}
