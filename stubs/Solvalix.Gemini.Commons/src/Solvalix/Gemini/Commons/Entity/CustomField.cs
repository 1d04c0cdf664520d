// Stand-in for the Gemini custom field definition entity (the Gemini data library is not served).
namespace Solvalix.Gemini.Commons.Entity
{
    /// <summary>
    /// The definition of a custom field within a project template.
    /// </summary>
    public class CustomField
    {
        /// <summary>
        /// An empty definition.
        /// </summary>
        public CustomField()
        {
        }

        /// <summary>
        /// A copy of another definition.
        /// </summary>
        public CustomField(CustomField other)
        {
            Id = other.Id;
            Name = other.Name;
            Active = other.Active;
            Type = other.Type;
            ScreenLabel = other.ScreenLabel;
            ScreenTooltip = other.ScreenTooltip;
            TemplateId = other.TemplateId;
        }

        /// <summary>Server-assigned id.</summary>
        public int Id { get; set; }

        /// <summary>Field name, unique within a template.</summary>
        public string Name { get; set; }

        /// <summary>Whether the field is in use.</summary>
        public bool Active { get; set; }

        /// <summary>Kind of value: T text, R rich text, Y yes/no.</summary>
        public string Type { get; set; }

        /// <summary>Label shown on screen.</summary>
        public string ScreenLabel { get; set; }

        /// <summary>Tool tip shown on screen.</summary>
        public string ScreenTooltip { get; set; }

        /// <summary>The project template the field belongs to.</summary>
        public int TemplateId { get; set; }
    }
}
