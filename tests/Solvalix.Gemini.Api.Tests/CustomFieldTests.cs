/*
 * Creates a custom field through an admin connection and reads it back by id and through the full
 * list. The test expects that list to hold just the new field, since each test starts from fresh
 * sample data.
 */
using System.Linq;
using Solvalix.Gemini.Commons.Entity;
using Xunit;

namespace Solvalix.Gemini.Api.Tests
{
    public class CustomFieldTests : GeminiServerTestBase
    {
        [Fact]
        public void ACreatedFieldCanBeReadBack()
        {
            var fields = ConnectAsAdmin().CustomFields;

            var created = fields.Create(new CustomField { Name = "Fingerprint", Type = "R", Active = true, TemplateId = 1 });

            Assert.NotEqual(0, created.Entity.Id);
            Assert.Equal("Fingerprint", fields.Get(created.Entity.Id).Entity.Name);
            Assert.Equal(new[] { created.Entity.Id }, fields.Get().Select(f => f.Entity.Id));
        }
    }
}
