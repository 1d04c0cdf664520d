/*
 * Answers ASP.NET role checks by treating the name of each user's linked UserType as that user's
 * single role. Every read opens a context from the IDbContextFactory inside a using block, queries
 * UserProfile or UserType, and disposes the context before returning, so no context is kept
 * between calls. Creating, deleting and assigning roles throw NotSupportedException because a
 * user's role comes only from the user's type. The parameterless constructor resolves the factory
 * through ServiceLocator.Current, so the locator must be configured before the provider is built.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web.Security;
using Garvatec.Server.Data.Entity;
using CommonServiceLocator;

namespace Garvatec.Server.Security
{
	/// <summary>
	/// An ASP.NET role provider used to check a user's role.
	/// The name of the user's type is used as the user's role.
	/// </summary>
	public class GarvatecRoleProvider : RoleProvider
	{
		readonly IDbContextFactory contextFactory;

		public GarvatecRoleProvider() : this(CreateContextFactory()) {}

		public GarvatecRoleProvider(IDbContextFactory contextFactory)
		{
			if (contextFactory == null)
			{
				throw new ArgumentNullException("contextFactory");
			}

			this.contextFactory = contextFactory;
		}

		public override string ApplicationName { get; set; }

		public override bool IsUserInRole(string username, string roleName)
		{
			if (string.IsNullOrEmpty(username))
			{
				throw new ArgumentNullException("username");
			}

			if (string.IsNullOrEmpty(roleName))
			{
				throw new ArgumentNullException("roleName");
			}

			if (username.Length < 1)
			{
				return false;
			}

			string role;
			// A user who is not found, or whose type name is blank, is in no role.
			if (!TryGetRole(username, out role)) return false;

			// The comparison is ordinal and case-sensitive, so a user whose type is
			// "Administrator" is not in role "administrator".
			return roleName == role;
		}

		public override string[] GetRolesForUser(string username)
		{
			if (string.IsNullOrEmpty(username))
			{
				throw new ArgumentNullException("username");
			}

			if (username.Length < 1)
			{
				return new string[0];
			}

			string role;
			// Returns a one-element array when a role is found and an empty array otherwise, never
			// null.
			if (TryGetRole(username, out role))
			{
				return new[] {role};
			}

			return new string[0];
		}

		public override void CreateRole(string roleName)
		{
			throw new NotSupportedException("Role creation is not supported by the GarvatecRoleProvider.");
		}

		public override bool DeleteRole(string roleName, bool throwOnPopulatedRole)
		{
			throw new NotSupportedException("Role deletion is not supported by the GarvatecRoleProvider.");
		}

		public override bool RoleExists(string roleName)
		{
			if (string.IsNullOrEmpty(roleName))
			{
				throw new ArgumentNullException("roleName");
			}

			using (IDbContext context = contextFactory.GetCurrent())
			{
				// A role exists when at least one UserType has exactly this name.
				return context.Set<UserType>().Any(u => u.Name == roleName);
			}
		}

		public override void AddUsersToRoles(string[] usernames, string[] roleNames)
		{
			throw new NotSupportedException("Adding users to roles is not supported by the GarvatecRoleProvider.");
		}

		public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames)
		{
			throw new NotSupportedException("Removing users from roles is not supported by the GarvatecRoleProvider.");
		}

		public override string[] GetUsersInRole(string roleName)
		{
			if (string.IsNullOrEmpty(roleName))
			{
				throw new ArgumentNullException("roleName");
			}

			using (IDbContext context = contextFactory.GetCurrent())
			{
				// Joins through each profile's Type, so a user is in the role when the user's type
				// name equals roleName.
				return context.Set<UserProfile>().Where(u => u.Type.Name == roleName).Select(u => u.UserName).ToArray();
			}
		}

		public override string[] GetAllRoles()
		{
			using (IDbContext context = contextFactory.GetCurrent())
			{
				return context.Set<UserType>().Select(u => u.Name).ToArray();
			}
		}

		public override string[] FindUsersInRole(string roleName, string usernameToMatch)
		{
			if (string.IsNullOrEmpty(roleName))
			{
				throw new ArgumentNullException("roleName");
			}

			if (string.IsNullOrEmpty(usernameToMatch))
			{
				throw new ArgumentNullException("usernameToMatch");
			}

			using (IDbContext context = contextFactory.GetCurrent())
			{
				// Keeps only users of the role whose user name contains usernameToMatch as a
				// substring.
				return context.Set<UserProfile>().Where(u => u.Type.Name == roleName && u.UserName.Contains(usernameToMatch)).Select(u => u.UserName).ToArray();
			}
		}

		public override void Initialize(string name, NameValueCollection config)
		{
			base.Initialize(name, config);

			// An absent or blank applicationName falls back to "/", and the key is then removed
			// from the collection that was passed in.
			ApplicationName = config["applicationName"];

			if (string.IsNullOrWhiteSpace(ApplicationName))
			{
				ApplicationName = "/";
			}

			config.Remove("applicationName");
		}

		static IDbContextFactory CreateContextFactory()
		{
			return ServiceLocator.Current.GetInstance<IDbContextFactory>();
		}

		bool TryGetRole(string username, out string role)
		{
			using (IDbContext context = contextFactory.GetCurrent())
			{
				// Takes the type name of the first profile with exactly this user name;
				// FirstOrDefault yields null when none matches, and the whitespace check turns
				// that into false.
				role = context.Set<UserProfile>().Where(u => u.UserName == username).Select(u => u.Type.Name).FirstOrDefault();
				return !string.IsNullOrWhiteSpace(role);
			}
		}
	}
}
