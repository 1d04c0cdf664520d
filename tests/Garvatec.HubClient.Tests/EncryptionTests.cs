using System;
using System.Security.Cryptography;
using System.Text;
using Garvatec.Data;
using Xunit;

namespace Garvatec.HubClient.Tests
{
    /// <summary>
    /// Credentials travel to and from the Hub encrypted with the receiver's public key.
    /// </summary>
    public class EncryptionTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a key container of its own
        /// and never meets a stored key pair from another test.
        /// </summary>
        private readonly string m_Container = "Garvatec_Tests_" + Guid.NewGuid().ToString("N");

        [Fact]
        public void DataEncryptedWithThePublicKeyIsDecryptedWithTheKeyPair()
        {
            Encryption keyPair = new Encryption(m_Container, false);
            // At common RSA key sizes, 5000 characters plus the credential is far more than one
            // RSA operation can hold, so the round trip covers data longer than a single block.
            byte[] secret = Encoding.UTF8.GetBytes(new string('x', 5000) + "account:password");

            byte[] encrypted = new Encryption(keyPair.PublicKey).Encrypt(secret);

            Assert.NotEqual(secret, encrypted);
            // A second instance on the same container reads the stored key pair back, so
            // decryption does not depend on the instance that made the keys.
            Assert.Equal(secret, new Encryption(m_Container, false).Decrypt(encrypted));
        }

        [Fact]
        public void DataCannotBeDecryptedWithoutThePrivateKeyOrWhenDamaged()
        {
            Encryption keyPair = new Encryption(m_Container, false);
            Encryption publicOnly = new Encryption(keyPair.PublicKey);
            byte[] encrypted = publicOnly.Encrypt(Encoding.UTF8.GetBytes("secret"));

            Assert.ThrowsAny<CryptographicException>(() => publicOnly.Decrypt(encrypted));

            // Flipping the last byte damages the ciphertext. The damaged data and a three-byte
            // fragment must both throw rather than decrypt to something.
            encrypted[encrypted.Length - 1] ^= 0xFF;
            Assert.ThrowsAny<CryptographicException>(() => keyPair.Decrypt(encrypted));
            Assert.ThrowsAny<CryptographicException>(() => keyPair.Decrypt(new byte[] { 1, 2, 3 }));
        }

        public void Dispose()
        {
            // Removes the key pair the test made from the user's key store.
            CspParameters parameters = new CspParameters { KeyContainerName = m_Container };
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(parameters))
            {
                // Turning persistence off before Clear removes the container from the key store
                // instead of only releasing the handle.
                rsa.PersistKeyInCsp = false;
                rsa.Clear();
            }
        }
    }
}
