using System;
using System.Collections.Generic;

namespace Garvatec.Monitor.Windows.UI.Association.BOL
{
    /// <summary>
    /// The switches of a command line, by name: <c>/name:value</c>, <c>-name=value</c>, or a bare
    /// <c>/name</c> or <c>-name</c>, which reads as "true".
    /// </summary>
    /// <remarks>Values are attached to their switch, so a file name after a switch stays a file name
    /// for the caller that opens files from the same line.</remarks>
    public class Arguments
    {
        private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Reads the switches of a command line.
        /// </summary>
        /// <param name="args">The command line, one argument an element.</param>
        /// <param name="firstIndex">The first argument to read, to pass over the program's own path.</param>
        public Arguments(string[] args, int firstIndex)
        {
            if (args == null)
            {
                return;
            }

            for (int index = Math.Max(firstIndex, 0); index < args.Length; index++)
            {
                string argument = args[index];
                if (string.IsNullOrEmpty(argument) || argument.Length < 2 || (argument[0] != '/' && argument[0] != '-'))
                {
                    continue;
                }

                string nameAndValue = argument.TrimStart('-', '/');
                int separator = nameAndValue.IndexOfAny(new[] { ':', '=' });
                string name = (separator < 0) ? nameAndValue : nameAndValue.Substring(0, separator);
                string value = (separator < 0) ? bool.TrueString : nameAndValue.Substring(separator + 1);

                // A path such as /home/user/file.glf is no switch: switch names hold no separators.
                if (name.Length == 0 || name.IndexOfAny(new[] { '/', '\\', '.' }) >= 0)
                {
                    continue;
                }

                // The last of a repeated switch wins, as on most command lines.
                m_Values[name] = value;
            }
        }

        /// <summary>
        /// The value of a switch, or null when the command line doesn't hold it.
        /// </summary>
        /// <param name="name">The switch's name, without its prefix; case is ignored.</param>
        public string this[string name]
        {
            get
            {
                string value;
                return m_Values.TryGetValue(name, out value) ? value : null;
            }
        }
    }
}
