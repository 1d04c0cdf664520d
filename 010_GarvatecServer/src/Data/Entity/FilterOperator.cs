namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Represents an entity for member operator.
    /// </summary>
    public class FilterOperator
    {
        /// <summary>
        /// Unknown is the not-yet-parsed marker; the first read of Value replaces it with the enum
        /// parsed from Name.
        /// </summary>
        private Garvatec.Server.Data.FilterOperator m_Value;

        /// <summary>
        /// Gets the parsed filter operator value.
        /// </summary>
        /// <value>The parsed filter operator value.</value>
        public Garvatec.Server.Data.FilterOperator Value
        {
            get
            {
                // Locking on the instance serializes the lazy parse when several threads read
                // Value together; other code locking on this object would contend with it.
                lock (this)
                {
                    if (m_Value == Garvatec.Server.Data.FilterOperator.Unknown)
                    {
                        // The match on Name ignores case; a null Name or one with no matching
                        // member throws, and a Name that parses to Unknown is parsed again on
                        // every read.
                        m_Value = (Garvatec.Server.Data.FilterOperator)System.Enum.Parse(typeof(Garvatec.Server.Data.FilterOperator), Name, true);
                    }
                }

                return m_Value;
            }
        }

        /// <summary>
        /// Gets or sets the identifier of the filter operator.
        /// </summary>
        /// <value>The identifier of the filter operator.</value>
        public System.Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the filter operator.
        /// </summary>
        /// <value>The name of the filter operator.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the sequence of the filter operator.
        /// </summary>
        /// <value>The sequence of the filter operator.</value>
        public int Sequence { get; set; }
        
        /// <summary>
        /// Gets or sets the caption of the filter operator.
        /// </summary>
        /// <value>The caption of the filter operator.</value>
        public string Caption { get; set; }

        /// <summary>
        /// Gets or sets the description of the filter operator.
        /// </summary>
        /// <value>The description of the filter operator.</value>
        public string Description { get; set; }
    }
}
