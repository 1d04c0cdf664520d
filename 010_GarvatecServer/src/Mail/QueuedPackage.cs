using System;

namespace Garvatec.Server.Mail
{
    /// <summary>
    /// A package file waiting in the package queue, and the tenant it is for.
    /// </summary>
    public class QueuedPackage : IEquatable<QueuedPackage>
    {
        /// <summary>The name of the package file inside the queue folder.</summary>
        public string FileName { get; set; }

        /// <summary>The key of the tenant the package is for; null for the single repository.</summary>
        public string CustomerId { get; set; }

        /// <summary>
        /// Two queued packages are the same when they name the same file for the same tenant.
        /// </summary>
        public bool Equals(QueuedPackage other)
        {
            if (ReferenceEquals(other, null))
                return false;

            return string.Equals(FileName, other.FileName, StringComparison.OrdinalIgnoreCase)
                   && string.Equals(CustomerId, other.CustomerId, StringComparison.OrdinalIgnoreCase);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as QueuedPackage);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(FileName ?? string.Empty)
                   ^ StringComparer.OrdinalIgnoreCase.GetHashCode(CustomerId ?? string.Empty);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return FileName;
        }
    }
}
