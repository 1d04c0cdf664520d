/*
 * Checks that adding a comment to a message's extension raises CollectionChanged, carrying the
 * collection, the comment and the Added action.
 */
using Garvatec.Monitor;
using Xunit;

namespace Garvatec.Agent.Tests
{
    public class LogMessageExtensionTests
    {
        [Fact]
        public void ACommentAddedToAMessageIsToldToWhoWatchesItsComments()
        {
            LogMessage message = new LogMessage();
            CollectionChangedEventArgs<CommentCollection, Comment> raised = null;
            // If no event is raised, raised stays null and the first assert throws.
            message.Extension.Comments.CollectionChanged += (sender, e) => raised = e;

            Comment comment = new Comment("Checked", "A known fault of the test rig.");
            message.Extension.Comments.Add(comment);

            Assert.Same(message.Extension.Comments, raised.Collection);
            Assert.Same(comment, raised.Subject);
            Assert.Equal(CollectionAction.Added, raised.Action);
            Assert.Equal(new[] { comment }, message.Extension.Comments);
        }
    }
}
