// Stand-in for the Gemini custom field value transfer object (the Gemini data library is not served).
using System;
using System.Collections.Generic;
using Solvalix.Gemini.Commons.Entity;

namespace Solvalix.Gemini.Commons.Dto
{
    /// <summary>
    /// A custom field value together with the name of its field.
    /// </summary>
    public class CustomFieldDataDto
    {
        /// <summary>
        /// Starts with an empty value to fill in.
        /// </summary>
        public CustomFieldDataDto()
        {
            Entity = new CustomFieldData();
        }

        /// <summary>The wrapped value.</summary>
        public CustomFieldData Entity { get; set; }

        /// <summary>Name of the custom field; filled by the server.</summary>
        public string Name { get; set; }

        /// <summary>
        /// The custom field values of one issue, looked up by field name.
        /// </summary>
        public class CustomFieldDataList : List<CustomFieldDataDto>
        {
            /// <summary>
            /// The value of the named field, or null when the issue has none. Names match without
            /// regard to case, as field names do on the server.
            /// </summary>
            public CustomFieldDataDto this[string name]
            {
                get
                {
                    foreach (CustomFieldDataDto field in this)
                    {
                        if (string.Equals(field.Name, name, StringComparison.OrdinalIgnoreCase))
                        {
                            return field;
                        }
                    }

                    return null;
                }
            }
        }
    }
}
