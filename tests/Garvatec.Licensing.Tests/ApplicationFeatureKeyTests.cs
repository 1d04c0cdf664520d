using System;
using Xunit;

namespace Garvatec.Licensing.Tests
{
    /// <summary>
    /// What ApplicationFeatureKey accepts as a key and how it lays a key out while it is typed.
    /// </summary>
    public class ApplicationFeatureKeyTests
    {
        [Theory]
        [InlineData(null)]
        [InlineData("ABCDE-FGHJK-LMNPQ-RSTUV")]
        [InlineData("ABCDE-FGHJK-LMNPQ-RSTUV-WXYZ0")]
        public void MalformedKeysAreRejected(string text)
        {
            Assert.False(ApplicationFeatureKey.IsValidKey(text));
            Assert.ThrowsAny<ArgumentException>(() => new ApplicationFeatureKey(text));
        }

        [Fact]
        public void AWellFormedKeyWithAWrongChecksumIsNotAccepted()
        {
            ApplicationFeatureKey key = new ApplicationFeatureKey(" aaaaa-aaaaa-aaaaa-aaaaa-aaaaa ");

            Assert.Equal("AAAAAAAAAAAAAAAAAAAAAAAAA", key.Key);
            Assert.False(key.HasValidChecksum);
        }

        [Fact]
        public void TypedKeysAreTrimmedAndRegroupedWithTheCaretKept()
        {
            int start = 7;
            int end = 7;
            string trimmed = ApplicationFeatureKey.TrimKey("abcde-fg", ref start, ref end);

            Assert.Equal("ABCDEFG", trimmed);
            Assert.Equal(6, start);
            Assert.Equal("ABCDE-FG", ApplicationFeatureKey.FormatKey(trimmed));
            Assert.Equal(7, ApplicationFeatureKey.CalculateFormattedPosition(start, trimmed.Length));
            // At the end of a full group no dash is written yet, so the caret stays before it.
            Assert.Equal("ABCDE", ApplicationFeatureKey.FormatKey("ABCDE"));
            Assert.Equal(5, ApplicationFeatureKey.CalculateFormattedPosition(5, 5));
        }
    }
}
