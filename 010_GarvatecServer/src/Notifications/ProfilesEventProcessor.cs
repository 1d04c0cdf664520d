/*
 * Keeps each repository's user profiles in step with the common user profiles in the management
 * repository, driven by queued "user" events. Initialize stores the publisher, whose
 * Context.ManagementRepository every handler uses, and registers three events. Process then routes
 * each event by name to a create, delete or update handler. Each handler first works in a
 * management context, to map the user or read the common profile, and disposes it. It then opens
 * the event repository's GarvatecContext to write the UserProfile row. User types are matched
 * between the two stores by name.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Linq;

using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;
using UserType = Garvatec.Server.Data.Entity.UserType;
using Garvatec.Server.Management.Entity;

namespace Garvatec.Server.Notifications
{
	/// <summary>
	/// A notification processor for dealing with queued events about user profiles.
	/// </summary>
	public class ProfilesEventProcessor : IQueuedEventSubscriber
	{
		/// <summary>
		/// Set by Initialize, which must run before Process because every handler reaches the
		/// management repository through it.
		/// </summary>
		private IQueuedEventPublisher m_Publisher;

		/// <summary>
		/// Initializes the subscriber and registers its event for processing
		/// </summary>
		/// <param name="publisher"></param>
		public void Initialize(IQueuedEventPublisher publisher)
		{
			m_Publisher = publisher;
			publisher.Register(this, "user", "userCreated");
			publisher.Register(this, "user", "userDeleted");
			publisher.Register(this, "user", "userChanged");
		}

		/// <summary>
		/// Processes the event
		/// </summary>
		/// <param name="queuedEvent"></param>
		public void Process(QueuedEvent queuedEvent)
		{
			// Names are compared ignoring case, so "USERCREATED" also matches; an unrecognised
			// name does nothing.
			if (String.Equals(queuedEvent.EventName, "userCreated", StringComparison.OrdinalIgnoreCase))
				CreateUserProfile(queuedEvent.Repository, queuedEvent.ItemId.Value);
			if (String.Equals(queuedEvent.EventName, "userDeleted", StringComparison.OrdinalIgnoreCase))
				DeleteUserProfile(queuedEvent.Repository, queuedEvent.ItemId.Value);
			if (String.Equals(queuedEvent.EventName, "userChanged", StringComparison.OrdinalIgnoreCase))
				UpdateUserProfile(queuedEvent.Repository, queuedEvent.ItemId.Value);
		}

		private void CreateUserProfile(CentralRepository repository, Guid userId)
		{
			CommonUserProfile commonUserProfile;
			//get the common profile
			using (var ctx = m_Publisher.Context.ManagementRepository.GetContext())
			{
				// A mapping row is added only when none exists for this repository and user, so a
				// repeated userCreated event adds no duplicate.
				var userRepoMap = ctx.Set<UserRepository>().FirstOrDefault(u => u.RepositoryId == repository.Id && u.UserId == userId);

				if (userRepoMap == null)
				{
					userRepoMap = new UserRepository { Id = Guid.NewGuid(), RepositoryId = repository.Id, UserId = userId };
					ctx.Set<UserRepository>().Add(userRepoMap);
					ctx.SaveChanges();
				}
				
				// Type is included because Type.Name is read below, after this context has been
				// disposed.
				commonUserProfile = ctx.Set<CommonUserProfile>()
					.Include("Type")
					.FirstOrDefault(u => u.Id == userId);
			}

			// The "as" cast yields null if the repository's context is not a GarvatecContext.
			using (var ctx = repository.GetContext() as GarvatecContext)
			{
				// The two stores share user ids, so the common profile's Guid finds the
				// repository's copy directly.
				var userProfile = ctx.Set<UserProfile>().FirstOrDefault(u => u.Id == userId);

				if (userProfile != null)
				{
					//already exists

					//mark as not deleted if they exist still
					//this fixes the problem of re-subscribing a repository
					userProfile.Deleted = false;
					ctx.Entry(userProfile).State = EntityState.Modified;
					ctx.SaveChanges();
					return;
				}

				//create profile
				userProfile = new UserProfile
				{
					CreatedOn = new DateOffset(),
					Deleted = commonUserProfile.Deleted,
					EmailAddress = commonUserProfile.EmailAddress,
					Id = userId,
					IsApproved = commonUserProfile.IsApproved,
					IsLockedOut = commonUserProfile.IsLockedOut,
					LastAccessed = new DateOffset(),
					Password = commonUserProfile.Password,
					PasswordFailures = commonUserProfile.PasswordFailures,
					TimeZoneCode = commonUserProfile.TimeZoneCode,
					TypeId = GetUserTypeId(ctx, commonUserProfile.Type.Name),
					UseHtmlEmail = commonUserProfile.UseHtmlEmail,
					UserCaption = commonUserProfile.UserCaption,
					UserName = commonUserProfile.UserName,
					Version = commonUserProfile.Version
				};


				// Lockout and password timestamps are not copied at creation; they first reach
				// this store through a later userChanged event.
				ctx.Set<UserProfile>().Add(userProfile);
				ctx.SaveChanges();
			}
		}

		/// <summary>
		/// Removes the user-to-repository mapping and soft-deletes the repository profile by
		/// setting Deleted. The row stays, so a later userCreated event revives it through the
		/// existing-profile path instead of inserting again.
		/// </summary>
		private void DeleteUserProfile(CentralRepository repository, Guid userId)
		{
			//get the user repo map
			using (var ctx = m_Publisher.Context.ManagementRepository.GetContext())
			{
				var userRepoMap = ctx.Set<UserRepository>().FirstOrDefault(u => u.RepositoryId == repository.Id && u.UserId == userId);

				if (userRepoMap != null)
				{
					// Setting the state to Deleted makes SaveChanges remove the mapping row.
					ctx.Entry(userRepoMap).State = EntityState.Deleted;
					ctx.SaveChanges();
				}
			}

			using (var ctx = repository.GetContext() as GarvatecContext)
			{
				//mark user as deleted
				var user = ctx.Set<UserProfile>().FirstOrDefault(u => u.Id == userId);

				if (user != null)
				{
					user.Deleted = true;
					ctx.Entry(user).State = EntityState.Modified;
					ctx.SaveChanges();
				}
			}
		}

		/// <summary>
		/// Copies the common profile's state onto the repository's profile, leaving UserName and
		/// EmailAddress untouched. It returns without writing when either profile is missing, so a
		/// change for a user never created in this repository is dropped.
		/// </summary>
		private void UpdateUserProfile(CentralRepository repository, Guid userId)
		{
			CommonUserProfile commonUserProfile;
			//get the common profile
			using (var ctx = m_Publisher.Context.ManagementRepository.GetContext())
			{
				commonUserProfile = ctx.Set<CommonUserProfile>()
					.Include("Type")
					.FirstOrDefault(u => u.Id == userId);

				if (commonUserProfile == null)
					return;
			}

			using (var ctx = repository.GetContext() as GarvatecContext)
			{
				//get the profile
				var userProfile = ctx.Set<UserProfile>().FirstOrDefault(u => u.Id == userId);

				if (userProfile == null)
					return;

				//update the profile
				userProfile.Deleted = commonUserProfile.Deleted;
				userProfile.IsApproved = commonUserProfile.IsApproved;
				userProfile.IsLockedOut = commonUserProfile.IsLockedOut;
				userProfile.LastAccessed = new DateOffset();
				userProfile.Password = commonUserProfile.Password;
				userProfile.PasswordFailures = commonUserProfile.PasswordFailures;
				userProfile.TimeZoneCode = commonUserProfile.TimeZoneCode;
				userProfile.TypeId = GetUserTypeId(ctx, commonUserProfile.Type.Name);
				userProfile.UseHtmlEmail = commonUserProfile.UseHtmlEmail;
				userProfile.UserCaption = commonUserProfile.UserCaption;
				userProfile.Version = commonUserProfile.Version;
				userProfile.LastLockedOut = new NullableDateOffset
					{
						Date = commonUserProfile.LastLockedOut.Date,
						Offset = commonUserProfile.LastLockedOut.Offset
					};
				userProfile.LastPasswordChange = new NullableDateOffset
					{
						Date = commonUserProfile.LastPasswordChange.Date,
						Offset = commonUserProfile.LastPasswordChange.Offset
					};
				userProfile.LastPasswordFailure = new NullableDateOffset
					{
						Date = commonUserProfile.LastPasswordFailure.Date,
						Offset = commonUserProfile.LastPasswordFailure.Offset
					};

				// Marking the entity Modified makes SaveChanges write every mapped column, not
				// only the properties that changed.
				ctx.Entry(userProfile).State = EntityState.Modified;
				ctx.SaveChanges();
			}
		}

		/// <summary>
		/// Resolves the common profile's type by Name within this repository's UserType set. First
		/// throws InvalidOperationException when no type has that name, so the create or update
		/// fails before anything is saved.
		/// </summary>
		private Guid GetUserTypeId(GarvatecContext ctx, string typeName)
		{
			var packageType = ctx.Set<UserType>().First(t => t.Name == typeName);

			return packageType.Id;
		}
	}
}
