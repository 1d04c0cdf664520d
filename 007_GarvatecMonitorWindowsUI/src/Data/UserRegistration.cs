using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using System.Threading;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Server.Client;

namespace Garvatec.Monitor.Windows.UI.Data
{
    /// <summary>
    /// The user registration (and also opt out flag) used by the Central feature
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example", Name = "userRegistration")]
    public class UserRegistration
    {
        /// <summary>
        /// The log category for all message we create.
        /// </summary>
        public const string LogCategory = "Registration";

        /// <summary>
        /// true if the user has opted-out of all messages to and from Garvatec about their version / etc.
        /// Caution: this flag is different from the IsRegistered flag which only opts out determining their version - if the
        /// user is registered we still willingly send us (and manage it ourselves) the information.
        /// </summary>
        [DataMember(Name = "optedOut", EmitDefaultValue = false)]
        public bool OptedOut { get; set; }

        /// <summary>
        /// The version at which the user opted-out (null if never opted out).  We currently don't do anything with this information
        /// because we don't nag people who have opted out, nor do we warn you we may contact you, not give you a way to opt out
        /// if you change versions.  But it doesn't hurt to store it, so we will.
        /// </summary>
        [DataMember(Name = "optOutVersion", EmitDefaultValue = false)]
        public Version OptOutVersion { get; set; }

        /// <summary>
        /// The user's first name if they have registered.
        /// </summary>
        [DataMember(Name = "firstName", EmitDefaultValue = false)]
        public string FirstName { get; set; }

        /// <summary>
        /// The user's last name if they have registered.
        /// </summary>
        [DataMember(Name = "lastName", EmitDefaultValue = false)]
        public string LastName { get; set; }

        /// <summary>
        /// The user's email address if they have registered.
        /// </summary>
        [DataMember(Name = "emailAddress", EmitDefaultValue = false)]
        public string EmailAddress { get; set; }

        /// <summary>
        /// The date/time the most recently failed collection attempt occurred; null if we have never failed.
        /// </summary>
        [DataMember(Name = "lastCollectAttempt", EmitDefaultValue = false)]
        public DateTime? LastCollectAttempt { get; set; }
        
        /// <summary>
        /// The date/time the first ever failed collection attempt occurred; null if we have never failed.
        /// </summary>
        [DataMember(Name = "firstCollectAttempt", EmitDefaultValue = false)]
        public DateTime? FirstCollectAttempt { get; set; }

        /// <summary>
        /// If true the the user is a registered user (even if we don't have them opted in to central to recieve alerts/expiration notices).
        /// </summary>
        public bool IsRegistered
        {
            // Registration depends only on the email address: a first or last name alone does not
            // count, and an address of only spaces counts as unregistered.
            get
            {
                return string.IsNullOrWhiteSpace(EmailAddress) == false;
            }
        }
        
    }
}
