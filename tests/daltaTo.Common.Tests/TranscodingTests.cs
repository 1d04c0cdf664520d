/*
 * Checks transcoders that convert between text, bytes, Base64, hashes, numbers and enums. They are
 * chained with With or reversed with GetReverseTranscoder. Value transcoders fall back to a
 * configured default, or throw when none is given.
 */
using System;
using System.Text;
using daltaTo.Common.Transcoding;
using daltaTo.Common.Transcoding.Transcoders;
using Xunit;

namespace daltaTo.Common.Tests
{
    public class TranscodingTests
    {
        [Fact]
        public void ChainsTranscodeTextBytesAndBase64BothWays()
        {
            // The chain runs left to right: the string becomes UTF-8 bytes, then those bytes
            // become Base64.
            var base64 = "Grüße".Transcoding().With(new StringToBytesTranscoder(Encoding.UTF8)).With(new BytesToBase64Transcoder()).Transcode();

            Assert.Equal("R3LDvMOfZQ==", base64);
            // The reverse of the combined string-to-Base64 transcoder turns the chain's output
            // back into the original text.
            Assert.Equal("Grüße", new StringToBase64Transcoder(Encoding.UTF8).GetReverseTranscoder().Transcode(base64));
            Assert.Equal("098f6bcd4621d373cade4e832627b4f6", new StringToMd5HashTranscoder(Encoding.ASCII).Transcode("test"));
        }

        [Fact]
        public void ValueTranscodersFallBackToTheirDefaultOrReportTheFault()
        {
            Assert.Equal(42, new StringToInt32Transcoder().Transcode("42"));
            // With a default of -1, text that is not a number and the empty string both give -1.
            // Without a default, bad text and null throw FormatException.
            Assert.Equal(-1, new StringToInt32Transcoder(-1).Transcode("forty-two"));
            Assert.Equal(-1, new StringToInt32Transcoder(-1).Transcode(""));
            Assert.Throws<FormatException>(() => new StringToInt32Transcoder().Transcode("forty-two"));
            Assert.Throws<FormatException>(() => new StringToInt32Transcoder().Transcode(null));
            Assert.Throws<InvalidCastException>(() => new ObjectToInt32Transcoder().Transcode(new object()));
            Assert.Throws<FormatException>(() => new StringFromBase64Transcoder().Transcode("not base64!"));
            Assert.Throws<ArgumentNullException>(() => new StringFromBase64Transcoder().Transcode(null));
        }

        [Fact]
        public void NullableEnumsGiveNullForNoTextAndTheDefaultForUnknownText()
        {
            var transcoder = new StringToNullableEnumTranscoder<DayOfWeek>(DayOfWeek.Monday);

            Assert.Null(transcoder.Transcode(""));
            // "friday" matches Friday regardless of case, unknown text gives the default Monday,
            // and the empty string gives null.
            Assert.Equal(DayOfWeek.Friday, transcoder.Transcode("friday"));
            Assert.Equal(DayOfWeek.Monday, transcoder.Transcode("someday"));
            // With no default given, null becomes the enum's zero value, Sunday.
            Assert.Equal(DayOfWeek.Sunday, new ObjectToEnumTranscoder<object, DayOfWeek>().Transcode(null));
            Assert.Equal(DayOfWeek.Tuesday, new ObjectToNullableEnumTranscoder<DayOfWeek>(DayOfWeek.Tuesday).Transcode(3.5));
        }

        [Fact]
        public void CombinedFlagsAreDescribedByTheirNames()
        {
            var descriptor = new EnumToEnumDescriptorTranscoder<AttributeTargets>().Transcode(AttributeTargets.Class | AttributeTargets.Method);

            // Combined flags are described as their names joined by ", ".
            Assert.Equal("Class, Method", descriptor.Description);
        }
    }
}
