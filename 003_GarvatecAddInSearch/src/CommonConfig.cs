using System.Xml.Serialization;

namespace Garvatec.AddIn.Search
{
  /// <summary>
  /// Common configuration values for this assembly
  /// </summary>
  [System.Serializable]
  [XmlRoot("logMessageSearchCommonConfig")]
  public class CommonConfig
  {
    /// <summary>
    /// Gets or sets the SQL server name/IP address.
    /// </summary>
    /// <value>The SQL server.</value>
    [XmlElement("sqlServer")]
    public string SqlServer { get; set; }

    /// <summary>
    /// Gets or sets the SQL database name to search.
    /// </summary>
    /// <value>The database.</value>
    [XmlElement("database")]
    public string Database { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether we should include all sessions in the index.
    /// </summary>
    /// <value>The index all sessions.</value>
    [XmlAttribute("indexAllSessions")]
    public bool IndexAllSessions { get; set; }

    /// <summary>
    /// The list of rules for what types of sessions to index
    /// </summary>
    [XmlArray("indexRules")]
    public IndexRulesList IndexRules { get; set; }
  }
}
