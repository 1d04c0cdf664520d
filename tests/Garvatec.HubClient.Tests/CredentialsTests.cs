using System;
using System.IO;
using Garvatec.Monitor.AddIn;
using Xunit;

namespace Garvatec.HubClient.Tests
{
    /// <summary>
    /// An add-in's stored credentials are kept on disk encrypted and read back.
    /// </summary>
    public class CredentialsTests : IDisposable
    {
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "Garvatec.HubClient.Tests." + Guid.NewGuid().ToString("N"));

        [Fact]
        public void SavedCredentialsLoadBackFromTheirEncryptedFile()
        {
            string fileNamePath = Path.Combine(m_Folder, "credentials.bin");
            StoredCredentialCollection saved = new StoredCredentialCollection(StoredCredentialScope.User);
            saved.SetCredentials("tracker", "someone", "pa55word");
            saved.Save(fileNamePath);

            Assert.DoesNotContain("pa55word", File.ReadAllText(fileNamePath));

            StoredCredentialCollection loaded = new StoredCredentialCollection(StoredCredentialScope.User);
            loaded.Load(fileNamePath);
            string account, password;
            Assert.True(loaded.GetCredentials("tracker", out account, out password));
            Assert.Equal("someone", account);
            Assert.Equal("pa55word", password);
        }

        public void Dispose()
        {
            if (Directory.Exists(m_Folder))
            {
                Directory.Delete(m_Folder, true);
            }
        }
    }
}
