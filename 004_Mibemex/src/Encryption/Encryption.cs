/*
 * Encrypt turns a string into Rijndael cipher text under a fixed program key and writes it as hex
 * or Base64. Decrypt picks one of the two forms by looking at the text and reverses the steps.
 * Data converts bytes to and from UTF-8 text, Base64 and hex, and Symmetric derives the cipher key
 * and IV from the key bytes. Encrypt and Decrypt pass true, which takes the IV from the key, so
 * the same input always gives the same cipher text.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Mibemex.Encryption
{
    /// <summary>How Encryption.Encrypt writes its cipher text.</summary>
    public enum EncryptionReturnTypes { ReturnString, Base64, Base64String, HexString }

    /// <summary>
    /// Encrypts the program's own stored values (configuration file, registry, passwords of export files) with
    /// Rijndael under the program's key. Decrypt reads every form that Encrypt writes.
    /// </summary>
    public static class Encryption
    {
        private static readonly Data ProgramKey = new Data("Mibemex.Encryption");

        public static string Encrypt(string value, EncryptionReturnTypes returnType)
        {
            Data cipher = new Symmetric(Symmetric.EncryptionProvider.Rijndael, true).Encrypt(new Data(value ?? ""), ProgramKey);
            // Only HexString selects hex; ReturnString, Base64 and Base64String all give Base64.
            return returnType == EncryptionReturnTypes.HexString ? cipher.Hex : cipher.Base64;
        }

        public static string Decrypt(string value)
        {
            var cipher = new Data();
            // Rijndael blocks here are 16 bytes, so hex cipher text has a length that is a
            // multiple of 32. For example, "hello" pads to 16 bytes, which is 32 hex digits or 24
            // Base64 characters. A null value throws here.
            if (value.Length % 32 == 0 && value.All(Uri.IsHexDigit))
                cipher.Hex = value;
            else
                cipher.Base64 = value;
            return new Symmetric(Symmetric.EncryptionProvider.Rijndael, true).Decrypt(cipher, ProgramKey).Text;
        }
    }

    /// <summary>Bytes that can be read or written as text (UTF-8), Base64 or hex.</summary>
    public class Data
    {
        public byte[] Bytes { get; set; } = new byte[0];

        public Data() { }
        public Data(string text) { Text = text; }
        public Data(byte[] bytes) { Bytes = bytes; }

        public string Text
        {
            get { return Encoding.UTF8.GetString(Bytes); }
            set { Bytes = Encoding.UTF8.GetBytes(value); }
        }

        public string Base64
        {
            get { return Convert.ToBase64String(Bytes); }
            set { Bytes = Convert.FromBase64String(value); }
        }

        public string Hex
        {
            get { return string.Concat(Bytes.Select(b => b.ToString("X2"))); }
            // Reads two digits per byte, and an odd trailing digit is dropped, so "0A1" gives the
            // single byte 0x0A.
            set { Bytes = Enumerable.Range(0, value.Length / 2).Select(i => Convert.ToByte(value.Substring(i * 2, 2), 16)).ToArray(); }
        }
    }

    /// <summary>Symmetric encryption of Data under a key Data; the key is stretched to the cipher's key size.</summary>
    public class Symmetric
    {
        public enum EncryptionProvider { Rijndael }

        /// <summary>
        /// When true, the IV comes from the key and the output is the cipher text alone. When
        /// false, a random IV is written as the first 16 bytes of the output, and Decrypt reads it
        /// back from there, so both sides need the same setting.
        /// </summary>
        private readonly bool useDefaultInitializationVector;

        public Symmetric(EncryptionProvider provider, bool useDefaultInitializationVector)
        {
            this.useDefaultInitializationVector = useDefaultInitializationVector;
        }

        public Data Encrypt(Data data, Data key)
        {
            using (var cipher = MakeCipher(key))
            {
                byte[] body = cipher.CreateEncryptor().TransformFinalBlock(data.Bytes, 0, data.Bytes.Length);
                return new Data(useDefaultInitializationVector ? body : cipher.IV.Concat(body).ToArray());
            }
        }

        public Data Decrypt(Data data, Data key)
        {
            using (var cipher = MakeCipher(key))
            {
                int start = 0;
                if (!useDefaultInitializationVector)
                {
                    cipher.IV = data.Bytes.Take(16).ToArray();
                    start = 16;
                }
                return new Data(cipher.CreateDecryptor().TransformFinalBlock(data.Bytes, start, data.Bytes.Length - start));
            }
        }

        /// <summary>
        /// SHA-256 of the key bytes gives a 32-byte key from a key of any length, and MD5 gives
        /// exactly the 16 bytes the IV needs.
        /// </summary>
        private Rijndael MakeCipher(Data key)
        {
            var cipher = Rijndael.Create();
            using (var sha = SHA256.Create())
                cipher.Key = sha.ComputeHash(key.Bytes);
            if (useDefaultInitializationVector)
                using (var md5 = MD5.Create())
                    cipher.IV = md5.ComputeHash(key.Bytes);
            else
                cipher.GenerateIV();
            return cipher;
        }
    }

    /// <summary>Hex digests of text (UTF-8), as stored for user and administrator passwords.</summary>
    public static class Hash
    {
        public static string GetHash(HashAlgorithm algorithm, string input)
        {
            // Uses lowercase "x2", while Data.Hex writes uppercase, so a digest and a Data.Hex
            // string of the same bytes differ in case.
            return string.Concat(algorithm.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public static string GetMd5Hash(MD5 md5, string input)
        {
            return GetHash(md5, input);
        }
    }
}
