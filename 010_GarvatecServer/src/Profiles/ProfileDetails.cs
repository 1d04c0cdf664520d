/*
 * A flat set of properties for one user profile: identity, display name, email preference,
 * password and lockout state, time zone and last access, with TypeName held beside TypeId.
 */
using System;

using Garvatec.Server.Data.Entity;

namespace Garvatec.Server.Profiles
{
	public class ProfileDetails
	{
		public Guid Id { get; set; }
		public Guid TypeId { get; set; }
		public String UserName { get; set; }
		public String UserCaption { get; set; }
		public String EmailAddress { get; set; }
		public Boolean UseHtmlEmail { get; set; }
		public long Version { get; set; }
		public Boolean Deleted { get; set; }
		public String Password { get; set; }
		public Int32 PasswordFailures { get; set; }
		public Boolean IsLockedOut { get; set; }
		public Boolean IsApproved { get; set; }
		public String TimeZoneCode { get; set; }
		public DateOffset LastAccessed { get; set; }
		public String TypeName { get; set; }
	}
}
