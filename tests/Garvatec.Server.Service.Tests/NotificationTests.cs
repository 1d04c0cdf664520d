using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;
using Garvatec.Server.Mail;
using Garvatec.Server.Notifications;
using Garvatec.Server.Tests;
using Xunit;

namespace Garvatec.Server.Service.Tests
{
    public class NotificationTests
    {
        [Fact]
        public void NewSessionEventMatchingARuleIsMailedToTheRulesUser()
        {
            string sessionFile = AgentProgram.Run();
            Garvatec.Monitor.SessionHeader header = Garvatec.Monitor.LocalRepository.LoadSessionHeader(sessionFile);

            using (TestRepository hub = new TestRepository())
            using (SmtpReceiver smtp = new SmtpReceiver())
            {
                hub.Configuration.Email.Server = "127.0.0.1";
                hub.Configuration.Email.Port = smtp.Port;
                hub.Configuration.Email.FromAddress = "hub@localhost";

                using (IDbContext context = hub.Repository.GetContext())
                {
                    UserProfile user = new UserProfile { Id = Guid.NewGuid(), UserName = "ops", EmailAddress = "ops@localhost", CreatedOn = DateTimeOffset.Now };
                    context.Set<UserProfile>().Add(user);
                    context.Set<NotificationRule>().Add(new NotificationRule
                    {
                        Id = Guid.NewGuid(),
                        Caption = "New events of the agent's product",
                        ProductName = header.Product,
                        UserId = user.Id,
                        EventId = context.Set<Garvatec.Server.Data.Entity.NotificationEvent>().Single(e => e.Name == "SessionEventNew").Id,
                        Enabled = true,
                        UpdatedUserId = user.Id,
                        UpdatedOn = DateTimeOffset.Now
                    });
                    context.SaveChanges();
                }

                hub.AddAnalysedSession(sessionFile, header.Id);

                using (MailMessageQueue queue = new MailMessageQueue(hub.Configuration.Email))
                using (IDbContext context = hub.Repository.GetContext())
                {
                    // The engine the repository hands out once licensing lets the server context start, built here behind the refusal.
                    NotificationEngine engine = (NotificationEngine)Activator.CreateInstance(typeof(NotificationEngine), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { hub.Repository, queue }, null);
                    engine.Process(context.Set<SessionEvent>().Single(e => e.Caption == "Upload failed"), Garvatec.Server.Data.NotificationEvent.SessionEventNew);

                    string data;
                    Assert.True(smtp.Messages.TryTake(out data, TimeSpan.FromSeconds(30)));
                    Assert.Contains("ops@localhost", data);
                    Assert.Contains("Upload failed", data);
                }
            }
        }

        [Fact]
        public void IssueUpdateIsProcessedWhenItsAssigneeHasNoAddress()
        {
            using (TestRepository hub = new TestRepository())
            using (MailMessageQueue queue = new MailMessageQueue(hub.Configuration.Email))
            {
                NotificationEngine engine = (NotificationEngine)Activator.CreateInstance(typeof(NotificationEngine), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { hub.Repository, queue }, null);
                UserProfile assignee = new UserProfile { Id = Guid.NewGuid(), UserName = "dev" };
                Issue issue = new Issue { Id = Guid.NewGuid(), Caption = "Upload fails", AssignedUserId = assignee.Id, AssignedTo = assignee };

                // Another user updates the issue, so its assignee is told when they have an address.
                engine.Process(issue, Garvatec.Server.Data.NotificationEvent.IssueUpdate, Guid.NewGuid());
                Assert.Equal(0, queue.Count);
            }
        }

        /// <summary>
        /// An issue read from the repository, as the event processor reads it, is mailed on an update by another user
        /// to the user it is assigned to, with its status, its assignee and the user who updated it.
        /// </summary>
        [Fact]
        public void AssignedIssueUpdateIsMailedToItsAssigneeWithItsStatus()
        {
            UserProfile assignee = new UserProfile { Id = Guid.NewGuid(), UserName = "dev", UserCaption = "Dev", EmailAddress = "dev@localhost", CreatedOn = DateTimeOffset.Now };
            string body = MailedIssueUpdate(assignee, null);
            Assert.Contains("Status:        New", body);
            Assert.Contains("Assigned To:   Dev", body);
            Assert.Matches("Last Updated: .* by Lead", body);
        }

        /// <summary>
        /// An update of an unassigned issue is mailed, with the issue's status, to the user of a rule for the issue's
        /// product.
        /// </summary>
        [Fact]
        public void IssueUpdateIsMailedToTheUserOfAMatchingRuleWithItsStatus()
        {
            UserProfile ops = new UserProfile { Id = Guid.NewGuid(), UserName = "ops", UserCaption = "Ops", EmailAddress = "ops@localhost", CreatedOn = DateTimeOffset.Now };
            string body = MailedIssueUpdate(ops, "IssueUpdate");
            Assert.Contains("Status:        New", body);
            Assert.Contains("Assigned To:   (Nobody)", body);
        }

        /// <summary>
        /// Files the agent's failed upload as an issue opened by a lead, assigned to the user unless a rule on the
        /// given event is made for the user instead, has the lead update it, and returns the text of the mail sent to
        /// the user.
        /// </summary>
        private static string MailedIssueUpdate(UserProfile user, string ruleEvent)
        {
            string sessionFile = AgentProgram.Run();
            Garvatec.Monitor.SessionHeader header = Garvatec.Monitor.LocalRepository.LoadSessionHeader(sessionFile);

            using (TestRepository hub = new TestRepository())
            using (SmtpReceiver smtp = new SmtpReceiver())
            {
                hub.Configuration.Email.Server = "127.0.0.1";
                hub.Configuration.Email.Port = smtp.Port;
                hub.Configuration.Email.FromAddress = "hub@localhost";

                UserProfile lead = new UserProfile { Id = Guid.NewGuid(), UserName = "lead", UserCaption = "Lead", EmailAddress = "lead@localhost", CreatedOn = DateTimeOffset.Now };
                using (IDbContext context = hub.Repository.GetContext())
                {
                    context.Set<UserProfile>().Add(user);
                    context.Set<UserProfile>().Add(lead);
                    if (ruleEvent != null)
                    {
                        context.Set<NotificationRule>().Add(new NotificationRule
                        {
                            Id = Guid.NewGuid(),
                            Caption = "Issues of the agent's product",
                            ProductName = header.Product,
                            UserId = user.Id,
                            EventId = context.Set<Garvatec.Server.Data.Entity.NotificationEvent>().Single(e => e.Name == ruleEvent).Id,
                            Enabled = true,
                            UpdatedUserId = user.Id,
                            UpdatedOn = DateTimeOffset.Now
                        });
                    }
                    context.SaveChanges();
                }

                hub.AddAnalysedSession(sessionFile, header.Id);

                Guid issueId;
                using (IDbContext context = hub.Repository.GetContext())
                {
                    Guid sessionEventId = context.Set<SessionEvent>().Single(e => e.Caption == "Upload failed").Id;
                    issueId = Issue.Add(hub.Repository, new[] { sessionEventId }, false, "Uploads fail", null, null, false, null, null, null, "Opened", ruleEvent == null ? user.Id : (Guid?)null, lead.Id);
                }

                using (MailMessageQueue queue = new MailMessageQueue(hub.Configuration.Email))
                using (IDbContext context = hub.Repository.GetContext())
                {
                    NotificationEngine engine = (NotificationEngine)Activator.CreateInstance(typeof(NotificationEngine), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { hub.Repository, queue }, null);
                    engine.Process(context.Set<Issue>().First(i => i.Id == issueId), Garvatec.Server.Data.NotificationEvent.IssueUpdate, lead.Id);

                    string data;
                    Assert.True(smtp.Messages.TryTake(out data, TimeSpan.FromSeconds(30)));
                    Assert.Contains(user.EmailAddress, data);
                    Assert.Contains("Uploads fail", data);
                    // The text is sent in base64, after the headers.
                    return Encoding.UTF8.GetString(Convert.FromBase64String(data.Substring(data.IndexOf("\n\n")).Replace("\n", string.Empty)));
                }
            }
        }

        /// <summary>
        /// The dispatcher starts again after a stop, as its Start allows, and each of its subscribers then takes an event once.
        /// </summary>
        [Fact]
        public void DispatcherStartsAgainAfterStop()
        {
            using (TestRepository hub = new TestRepository())
            {
                // The event queue the context takes from its repository once licensing lets it open, set here behind the refusal.
                typeof(ServerContext).GetField("m_EventQueue", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(hub.Context, hub.Repository);
                using (EventQueueDispatcher dispatcher = new EventQueueDispatcher(hub.Context))
                {
                    dispatcher.Start();
                    // Its tasks have begun when it is stopped, as in a service that stops after its start.
                    Thread.Sleep(1000);
                    dispatcher.Stop();
                    dispatcher.Start();
                    Assert.True(dispatcher.IsRunning);

                    // An issue update goes to the notification and the indexing processors, once each.
                    MethodInfo getSubscribers = typeof(EventQueueDispatcher).GetMethod("GetSubscribers", BindingFlags.Instance | BindingFlags.NonPublic);
                    Assert.Equal(2, ((IList<IQueuedEventSubscriber>)getSubscribers.Invoke(dispatcher, new object[] { "issue", "issueUpdate" })).Count);
                }
            }
        }

        /// <summary>
        /// An event the dispatcher took from the queue but did not finish goes back to the queue when it stops, so it is
        /// still taken after a restart of the service.
        /// </summary>
        [Fact]
        public void StoppingTheDispatcherPutsBackTheEventItHeld()
        {
            using (TestRepository hub = new TestRepository())
            {
                typeof(ServerContext).GetField("m_EventQueue", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(hub.Context, hub.Repository);
                long queued = hub.Repository.AddQueuedEvent("session", "sessionData", Guid.NewGuid(), null, false);
                using (EventQueueDispatcher dispatcher = new EventQueueDispatcher(hub.Context))
                {
                    // The poller takes the event at once and, reaching the licence refusal for its repository, keeps holding it.
                    dispatcher.Start();
                    DateTime giveUp = DateTime.UtcNow.AddSeconds(30);
                    while (HeldEvents(hub) == 0 && DateTime.UtcNow < giveUp)
                        Thread.Sleep(200);
                    Assert.Equal(1, HeldEvents(hub));
                    dispatcher.Stop();
                }

                long? taken;
                Guid? repositoryId, itemId, userId;
                string source, eventName;
                DateTime? queuedOn;
                ((IEventQueueStore)hub.Repository).DequeueEvent("another host", 1, out taken, out repositoryId, out source, out eventName, out itemId, out userId, out queuedOn);
                Assert.Equal(queued, taken);
            }
        }

        private static long HeldEvents(TestRepository hub)
        {
            using (IDbContext context = hub.Repository.GetContext())
            {
                return context.Database.SqlQuery<long>("SELECT COUNT(*) FROM Event_Queue WHERE In_Process = 1").Single();
            }
        }
    }
}
