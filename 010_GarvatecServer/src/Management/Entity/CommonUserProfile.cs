using System;
using System.Collections.Generic;
using System.Linq;
using Garvatec;

namespace Garvatec.Server.Management.Entity
{
    /// <summary>
    /// A user of Garvatec (from which all user types inherit)
    /// </summary>
    public class CommonUserProfile
    {
        /// <summary>
        /// The date components are initialized so they are never null. CoreDateOffset defaults to
        /// the current time, which means LastAccessed and CreatedOn start as "now" unless they are
        /// overwritten. The nullable ones start with no date.
        /// </summary>
        public CommonUserProfile()
        {
            Repositories = new HashSet<UserRepository>();
            // A new profile therefore reports as accessed at construction time until the value is
            // loaded or set.
            LastAccessed = new CoreDateOffset();
            LastLockedOut = new CoreNullableDateOffset();
            LastPasswordChange = new CoreNullableDateOffset();
            LastPasswordFailure = new CoreNullableDateOffset();
            CreatedOn = new CoreDateOffset();
        }


        /// <summary>
        /// Unique field name to be used in EntityFramework update.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The unique ID of the user type
        /// </summary>
        public Guid TypeId { get; set; }

        /// <summary>
        /// The user name by which this user authenticates. This is unique within the user type.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// The user name by which this user should be identified.
        /// </summary>
        public string UserCaption { get; set; }

        /// <summary>
        /// The email address of this user
        /// </summary>
        public string EmailAddress { get; set; }
        
        /// <summary>
        /// The user preference of whether HTML email is accepted.
        /// </summary>
        public bool UseHtmlEmail { get; set; }
        
        /// <summary>
        /// The version of the record, to prevent lost updates.
        /// </summary>
        public long Version { get; set; }

        /// <summary>
        /// Whether the record is marked as deleted
        /// </summary>
        public bool Deleted { get; set; }

        /// <summary>
        /// The encrypted version of the user password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// The number of passwordfailures for this user.
        /// </summary>
        /// <remarks>
        /// Design Rules: This needs to be COM safe.
        /// </remarks>
        public int PasswordFailures { get; set; }

        /// <summary>
        /// Whether this user is currently locked out against further login attempts.
        /// </summary>
        public bool IsLockedOut { get; set; }

        /// <summary>
        /// Whether this user is approved to be attempt to login.
        /// </summary>
        /// <remarks>
        /// Note that we store it as an integer in the database so we can do the necessary SQL.
        /// </remarks>
        public bool IsApproved { get; set; }

        /// <summary>
        /// An optional string code indicating the user's preferred time zone.
        /// </summary>
        public string TimeZoneCode { get; set; }

        /// <summary>
        /// The salt associated with the encrypted user password
        /// </summary>
        public byte[] PasswordSalt { get; set; }

        /// <summary>
        /// An enumerated value for the algorithm used to encrypted the password.
        /// </summary>
        public int PasswordAlgorithm { get; set; }

        /// <summary>
        /// The date and time when this user was last accessed via any means.
        /// </summary>
        public CoreDateOffset LastAccessed { get; set; }
        
        /// <summary>
        /// The date and time when this user was last locked out.
        /// </summary>
        public CoreNullableDateOffset LastLockedOut { get; set; }
       
        /// <summary>
        /// The date and time when this user's password was last changed by themselves or an administrator.
        /// </summary>
        public CoreNullableDateOffset LastPasswordChange { get; set; }

        /// <summary>
        /// The date and time when this user last had failed login attempt.
        /// </summary>
        public CoreNullableDateOffset LastPasswordFailure { get; set; }
                
        /// <summary>
        /// The date and time when this record was created.
        /// </summary>
        public CoreDateOffset CreatedOn { get; set; }

        /// <summary>
        /// The user type for this profile
        /// </summary>
        public virtual CommonUserType Type { get; set; }
        
        /// <summary>
        /// The repositories to which this user has access
        /// </summary>
        public virtual ICollection<UserRepository> Repositories { get; set; }
    }
}
