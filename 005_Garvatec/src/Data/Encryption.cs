using System;
using System.IO;
using System.Security.Cryptography;

namespace Garvatec.Data
{
    /// <summary>
    /// Encrypts data for the holder of an RSA key pair: a fresh AES key encrypts the data and the RSA public key encrypts the AES key.
    /// </summary>
    /// <remarks>Block layout: the length of the encrypted AES key (4 bytes, little-endian), the encrypted AES key and IV, then the AES-CBC cipher text.</remarks>
    public sealed class Encryption
    {
        private const int AesKeyBytes = 32;
        private const int AesBlockBytes = 16;

        private readonly RSACryptoServiceProvider m_Rsa;

        /// <summary>
        /// Uses (creating it on first use) the key pair stored in a named key container.
        /// </summary>
        /// <param name="containerName">The name of the key container.</param>
        /// <param name="useMachineStore">True to use the computer's key store, false for the current user's.</param>
        public Encryption(string containerName, bool useMachineStore)
        {
            CspParameters parameters = new CspParameters();
            parameters.KeyContainerName = containerName;
            if (useMachineStore)
            {
                parameters.Flags = CspProviderFlags.UseMachineKeyStore;
            }

            m_Rsa = new RSACryptoServiceProvider(2048, parameters);
            m_Rsa.PersistKeyInCsp = true;
        }

        /// <summary>
        /// Encrypts for the holder of a public key (such a key can only encrypt).
        /// </summary>
        /// <param name="publicKey">The public key, as <see cref="PublicKey"/> gives it.</param>
        public Encryption(string publicKey)
        {
            if (string.IsNullOrEmpty(publicKey))
            {
                throw new ArgumentNullException("publicKey");
            }

            m_Rsa = new RSACryptoServiceProvider();
            m_Rsa.PersistKeyInCsp = false;
            m_Rsa.FromXmlString(publicKey);
        }

        /// <summary>
        /// The public half of the key, to hand to whoever is to encrypt for this key's holder.
        /// </summary>
        public string PublicKey
        {
            get { return m_Rsa.ToXmlString(false); }
        }

        /// <summary>
        /// Encrypts data.
        /// </summary>
        public byte[] Encrypt(byte[] data)
        {
            using (Aes aes = Aes.Create())
            {
                aes.KeySize = AesKeyBytes * 8;
                aes.GenerateKey();
                aes.GenerateIV();

                byte[] keyAndIV = new byte[AesKeyBytes + AesBlockBytes];
                Buffer.BlockCopy(aes.Key, 0, keyAndIV, 0, AesKeyBytes);
                Buffer.BlockCopy(aes.IV, 0, keyAndIV, AesKeyBytes, AesBlockBytes);
                byte[] encryptedKey = m_Rsa.Encrypt(keyAndIV, true);

                using (MemoryStream output = new MemoryStream())
                {
                    output.Write(BitConverter.GetBytes(encryptedKey.Length), 0, 4);
                    output.Write(encryptedKey, 0, encryptedKey.Length);
                    using (ICryptoTransform encryptor = aes.CreateEncryptor())
                    {
                        byte[] cipherText = encryptor.TransformFinalBlock(data, 0, data.Length);
                        output.Write(cipherText, 0, cipherText.Length);
                    }

                    return output.ToArray();
                }
            }
        }

        /// <summary>
        /// Decrypts data encrypted for this key pair.
        /// </summary>
        /// <exception cref="CryptographicException">The data was not encrypted for this key pair or is damaged.</exception>
        public byte[] Decrypt(byte[] data)
        {
            if ((data == null) || (data.Length < 4))
            {
                throw new CryptographicException("The encrypted data is incomplete.");
            }

            int keyLength = BitConverter.ToInt32(data, 0);
            if ((keyLength <= 0) || (keyLength > data.Length - 4))
            {
                throw new CryptographicException("The encrypted data is damaged.");
            }

            byte[] encryptedKey = new byte[keyLength];
            Buffer.BlockCopy(data, 4, encryptedKey, 0, keyLength);
            byte[] keyAndIV = m_Rsa.Decrypt(encryptedKey, true);

            using (Aes aes = Aes.Create())
            {
                aes.KeySize = AesKeyBytes * 8;
                byte[] key = new byte[AesKeyBytes];
                byte[] iv = new byte[AesBlockBytes];
                Buffer.BlockCopy(keyAndIV, 0, key, 0, AesKeyBytes);
                Buffer.BlockCopy(keyAndIV, AesKeyBytes, iv, 0, AesBlockBytes);
                aes.Key = key;
                aes.IV = iv;

                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    int offset = 4 + keyLength;
                    return decryptor.TransformFinalBlock(data, offset, data.Length - offset);
                }
            }
        }
    }
}
