using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ZenleNo.Utility
{
    class Cryptor
    {
        /// <summary>
        /// Key size in bits. Keysize / 8 = 32 bytes, which is the length of the key, the salt and
        /// the IV, and the slice width used in DecryptRijndael.
        /// </summary>
        private const int Keysize = 256;

        // This constant determines the number of iterations for the password bytes generation function.
        private const int DerivationIterations = 1000;

        public static byte[] Generate256BitsOfRandomEntropy()
        {
            var randomBytes = new byte[32]; // 32 Bytes will give us 256 bits.
            using (var rngCsp = new RNGCryptoServiceProvider())
            {
                // Fill the array with cryptographically secure random bytes.
                rngCsp.GetBytes(randomBytes);
            }
            return randomBytes;
        }

        /// <summary>
        /// Salt and IV are fresh on every call, so the same text and passphrase never give the same
        /// output twice. Only DecryptRijndael with the same passphrase reverses it.
        /// </summary>
        public static string EncryptRijndael(string plainText, string passPhrase)
        {
            string encryptedText = string.Empty;
            // Salt and IV is randomly generated each time, but is preprended to encrypted cipher text
            // so that the same Salt and IV values can be used when decrypting.  
            var saltStringBytes = Generate256BitsOfRandomEntropy();
            var ivStringBytes = Generate256BitsOfRandomEntropy();
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            using (var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations))
            {
                var keyBytes = password.GetBytes(Keysize / 8);
                using (var symmetricKey = new RijndaelManaged())
                {
                    // A 256-bit block needs a 32-byte IV, so the IV comes from the same 32-byte
                    // generator as the salt. DecryptRijndael must use the same block size, mode
                    // and padding.
                    symmetricKey.BlockSize = 256;
                    symmetricKey.Mode = CipherMode.CBC;
                    symmetricKey.Padding = PaddingMode.PKCS7;
                    using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, ivStringBytes))
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                                cryptoStream.FlushFinalBlock();
                                // Create the final bytes as a concatenation of the random salt bytes, the random iv bytes and the cipher bytes.
                                var cipherTextBytes = saltStringBytes;
                                cipherTextBytes = cipherTextBytes.Concat(ivStringBytes).ToArray();
                                // Output layout is [32 salt][32 IV][cipher]. For example, 5
                                // plaintext bytes pad to one 32-byte block, giving 96 bytes and
                                // 128 Base64 characters.
                                cipherTextBytes = cipherTextBytes.Concat(memoryStream.ToArray()).ToArray();
                                memoryStream.Close();
                                cryptoStream.Close();
                                encryptedText = Convert.ToBase64String(cipherTextBytes);
                            }
                        }
                    }
                }
            }
            return encryptedText;
        }

        public static string DecryptRijndael(string cipherText, string passPhrase)
        {
            string decryptedText = string.Empty;
            // Get the complete stream of bytes that represent:
            // [32 bytes of Salt] + [32 bytes of IV] + [n bytes of CipherText]
            var cipherTextBytesWithSaltAndIv = Convert.FromBase64String(cipherText);
            // Get the saltbytes by extracting the first 32 bytes from the supplied cipherText bytes.
            var saltStringBytes = cipherTextBytesWithSaltAndIv.Take(Keysize / 8).ToArray();
            // Get the IV bytes by extracting the next 32 bytes from the supplied cipherText bytes.
            var ivStringBytes = cipherTextBytesWithSaltAndIv.Skip(Keysize / 8).Take(Keysize / 8).ToArray();
            // Get the actual cipher text bytes by removing the first 64 bytes from the cipherText string.
            var cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip((Keysize / 8) * 2).Take(cipherTextBytesWithSaltAndIv.Length - ((Keysize / 8) * 2)).ToArray();

            // The key is re-derived from the passphrase and the stored salt. The iteration count
            // and key length must match EncryptRijndael exactly.
            using (var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations))
            {
                var keyBytes = password.GetBytes(Keysize / 8);
                using (var symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.BlockSize = 256;
                    symmetricKey.Mode = CipherMode.CBC;
                    symmetricKey.Padding = PaddingMode.PKCS7;
                    using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, ivStringBytes))
                    {
                        using (var memoryStream = new MemoryStream(cipherTextBytes))
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                            {
                                // Padded cipher text is never shorter than the plain text, so this
                                // buffer is large enough. decryptedByteCount trims the unused
                                // tail.
                                var plainTextBytes = new byte[cipherTextBytes.Length];
                                var decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                                memoryStream.Close();
                                cryptoStream.Close();
                                decryptedText = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                            }
                        }
                    }
                }
            }
            return decryptedText;
        }

        public static string GetMD5HashFromString(string value)
        {
            
            string md5Hash = string.Empty;
            // Null or empty input returns an empty string rather than the hash of an empty input.
            if (string.IsNullOrEmpty(value))
                return md5Hash;

            try
            {
                byte[] hash;
                using (var md5 = MD5.Create())
                {
                    md5.Initialize();
                    md5.ComputeHash(Encoding.UTF8.GetBytes(value));
                    hash = md5.Hash;
                }
                // The 16-byte hash becomes 32 lowercase hex characters with no dashes.
                md5Hash = BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
            }
            catch
            {
                // Any failure also yields an empty string, so callers cannot tell it apart from
                // empty input.
                return md5Hash;
            }

            return md5Hash;
        }

        /// <summary>
        /// Decode from base 64 string to normal string
        /// </summary>
        /// <param name="cipherText"></param>
        /// <returns></returns>
        public static string Decrypt64(string cipherText)
        {
            // Only null is mapped to empty. Text that is not valid Base64 throws a FormatException
            // to the caller.
            if (cipherText is null)
                return string.Empty;

            byte[] b = Convert.FromBase64String(cipherText);
            return System.Text.Encoding.UTF8.GetString(b);
        }
    }
}
