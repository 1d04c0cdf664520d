using System;

namespace Garvatec.Server.Web
{
  /// <summary>
  /// URL Encoding Class for sending a URL safe string on a GET query string.
  /// Expects only ASCII encoding.
  /// </summary>
  public class UrlPartEncoder
  {
    /// <summary>
    /// Perform URL safe character replacement in a string
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    internal static string Encode(string item)
    {
      // Works on a copy so the caller's string is left alone; a null item throws at the Contains
      // check below.
      string block = item;

      // Every replacement is "!" plus two hex digits, and none of those characters is a key, so no
      // pass re-encodes another pass's output and the order of keys does not change the result.
      // Example: "a b/c" becomes "a!20b!2Fc".
      foreach (string specialCharacter in urlSpecialCharacters.Keys)
      {
        // Testing the original item gives the same answer as testing block, because replacements
        // never add or remove a key character other than the one being replaced.
        if (item.Contains(specialCharacter))
        {
          // Replace the special character with its mappped representation
          string mappedValue;

          if (!urlSpecialCharacters.TryGetValue(specialCharacter, out mappedValue))
            throw new InvalidOperationException("Unable to retrieve mapped special character");

          // Replaces every occurrence of the character, not only the first.
          block = block.Replace(specialCharacter, mappedValue);
        }
      }

      // Characters outside the table pass through unchanged, and so does an empty string.
      return block;
    } //End Encode()

    /// <summary>
    /// The list of non-URL safe characters in-use 
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, string> urlSpecialCharacters =
      new System.Collections.Generic.Dictionary<string, string>  
      {
        {" ", "!20"},
        {"$", "!24"},
        {"&", "!26"},
        {"*", "!2A"},
        {"+", "!2B"},
        {",", "!2C"},
        {"/", "!2F"},
        {":", "!3A"},
        {";", "!3B"},
        {"=", "!3D"},
        {"?", "!3F"},
        {"@", "!40"},
        {"\"", "!22"},
        {"<", "!3C"},
        {">", "!3E"},
        {"#", "!23"},
        {"%", "!25"},
        {"{", "!7B"},
        {"}", "!7D"},
        {"|", "!7C"},
        {"\\", "!5C"},
        {"^", "!5E"},
        {"~", "!7E"},
        {"[", "!5B"},
        {"]", "!5D"},
        {"`", "!60"}
      };
  }

  /// <summary>
  /// Contains the required Session Data submission parameters
  /// </summary>
  /// <remarks>RepositoryIdent and ClientHostIdent must be either both <see cref="Guid.Empty" /> or both non-<see cref="Guid.Empty"/></remarks>
  public class SessionDataRequest
  {
    /// <summary>
    /// Instantiate a default instance of <see cref="SessionDataRequest" />
    /// </summary>
    public SessionDataRequest()
    {
    } //End Constructor()

    /// <summary>
    /// The customerId being serviced by this request
    /// </summary>
    public Guid CustomerId { get; set; }

    /// <summary>
    /// The repositoryId being serviced by this request
    /// </summary>
    public Guid RepositoryId { get; set; }

    /// <summary>
    /// The clientHostId being serviced by this request
    /// </summary>
    public Guid ClientHostId { get; set; }

    /// <summary>
    /// The SessionId being specified for this the subject of this request, if any
    /// </summary>
    public Guid SessionId { get; set; }

    /// <summary>
    /// The FileId being specified for this the subject of this request, if any
    /// </summary>
    public Guid? FileId { get; set; }

    /// <summary>
    /// The command being executed
    /// </summary>
    public SessionDataHandlerCommand Command { get; set; }

    /// <summary>
    /// The type of authentication in use for this request
    /// </summary>
    public SessionDataRequestAuthType AuthenticationType { get; set; }

    /// <summary>
    /// The authentication hash for this request
    /// </summary>
    public string AuthenticationHash { get; set; }

    /// <summary>
    /// The client timestamp for this request
    /// </summary>
    public DateTimeOffset? ClientTimestamp { get; set; }

    /// <summary>
    /// The Http method for this request
    /// </summary>
    public string HttpMethod { get; set; }

    /// <summary>
    /// The content compression in use
    /// </summary>
    public ContentCompression Compression { get; set; }

    /// <summary>
    /// The notification rule being serviced by this request
    /// </summary>
    public Guid NotificationRuleId { get; set; }

    /// <summary>
    /// The notification suppression rule being serviced by this request
    /// </summary>
    public Guid NotificationSuppressionRuleId { get; set; }

    /// <summary>
    /// The notification target being serviced by this request
    /// </summary>
    public Guid NotificationTargetId { get; set; }

    /// <summary>
    /// The add-in name being requested
    /// </summary>
    public string AddInName { get; set; }
    
    /// <summary>
    /// The public key requested
    /// </summary>
    public string PublicKey { get; set; }

    /// <summary>
    /// The public key sha
    /// </summary>
    public string SHA1Hash { get; set; }

    /// <summary>
    /// The object state as a string
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      //now we need to figure out all the parameters passed in.
      System.Text.StringBuilder builder = new System.Text.StringBuilder(1024);

      // Command and Compression are always written, even when they are None, so every dump shows
      // what was asked and how it was packed.
      builder.AppendFormat("Command: {0}\r\n", Command);
      builder.AppendFormat("Compression: {0}\r\n", Compression);

      if (!String.IsNullOrEmpty(HttpMethod))
        builder.AppendFormat("Http Method: {0}\r\n", HttpMethod);

      // Guid fields equal to Guid.Empty are treated as not supplied and are left out, so the dump
      // lists only the identifiers the request carried.
      if (CustomerId != Guid.Empty)
        builder.AppendFormat("Customer Id: {0}\r\n", CustomerId);

      if (ClientHostId != Guid.Empty)
        builder.AppendFormat("Client Host Id: {0}\r\n", ClientHostId);

      if (SessionId != Guid.Empty)
        builder.AppendFormat("Session Id: {0}\r\n", SessionId);

      // FileId is nullable, so a null value is left out, while an explicit Guid.Empty value is
      // still written.
      if (FileId.HasValue)
        builder.AppendFormat("File Id: {0}\r\n", FileId);

      if (RepositoryId != Guid.Empty)
        builder.AppendFormat("Repository Id: {0}\r\n", RepositoryId);

      if (NotificationRuleId != Guid.Empty)
        builder.AppendFormat("Notification Rule Id: {0}\r\n", NotificationRuleId);
      
      if (NotificationSuppressionRuleId != Guid.Empty)
        builder.AppendFormat("Notification Suppression Rule Id: {0}\r\n", NotificationSuppressionRuleId);
      
      if (NotificationTargetId != Guid.Empty)
        builder.AppendFormat("Notification Target Id: {0}\r\n", NotificationTargetId);

      // The offset value is written in the current culture's default format.
      if (ClientTimestamp.HasValue)
        builder.AppendFormat("Client Timestamp: {0}\r\n", ClientTimestamp.Value);

      if (!String.IsNullOrEmpty(AuthenticationHash))
        builder.AppendFormat("Authentication Hash: {0}\r\n", AuthenticationHash);

      if (!String.IsNullOrEmpty(AddInName))
        builder.AppendFormat("AddIn Name: {0}\r\n", AddInName);

      if (!String.IsNullOrEmpty(PublicKey))
        builder.AppendFormat("Public Key: {0}\r\n", PublicKey);

      return builder.ToString();
    } //End ToString()
  } //End Class SessionDataRequest
} //End namespace
