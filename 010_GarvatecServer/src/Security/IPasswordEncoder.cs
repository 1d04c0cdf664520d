namespace Garvatec.Server.Security
{
  /// <summary>
  /// Describes the encoding algorithm required for our password hashes
  /// </summary>
  public interface IPasswordEncoder
  {
    /// <summary>Returns a salt value</summary>
    byte[] GenerateSalt();
    /// <summary>Hashes a password</summary>
    void HashPassword(string userUniqueValue, string password, out byte[] salt, out string hashedPassword);
    /// <summary>Hashes a password with a known salt</summary>
    string HashPassword(byte[] salt, string userUniqueValue, string password);
    /// <summary>Verifies a password with a known salt</summary>
    bool VerifyPassword(byte[] salt, string userUniqueValue, string hashedPassword, string password);
  } //End Interface
}
