/*
 * Enumerates two data formats, Xml and Json, as enum values.
 */
namespace Solvalix.Gemini.Api
{
    public enum Format
    {
        /// <summary>
        /// As first member, Xml is 0 and the enum's default.
        /// </summary>
        Xml,
        Json
    }
}
