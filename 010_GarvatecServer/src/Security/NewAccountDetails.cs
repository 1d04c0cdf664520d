/*
 * Plain data holder for an account's identity, contact, type, time-zone and lock-out settings,
 * plus a Create flag and a Password; it has no behavior of its own.
 */
using System;

namespace Garvatec.Server.Security
{
    public class NewAccountDetails
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string TimeZoneName { get; set; }
        public string Type { get; set; }
        public Guid? TypeId { get; set; }

        public bool UseHtmlEmail { get; set; }
        public bool UseRepositoryTimeZone { get; set; }
        public string RepositoryTimeZone { get; set; }
        public DateTime LastAccessed { get; set; }
        public bool IsLockedOut { get; set; }

        public bool Create { get; set; }
        public string Password { get; set; }
    }
}
