using System;
using System.Linq;
using Garvatec.Monitor;
using Garvatec.Server.Data;
using Xunit;

namespace Garvatec.HubClient.Tests
{
    /// <summary>
    /// A session header uploaded to the Hub as a binary index update reads back unchanged.
    /// </summary>
    public class IndexUpdateTests
    {
        [Fact]
        public void AHeaderReadsBackFromItsIndexUpdate()
        {
            SessionHeader written = AgentSessions.CrashedSessionHeader();

            // The header is serialized to bytes and a separate instance parses it, so every field
            // below is read from the bytes alone.
            IndexUpdate update = new IndexUpdate(new IndexUpdate(written).ToByteArray());

            Assert.True(update.IsValid);
            SessionHeader read = update.SessionHeader;
            Assert.Equal(written.Id, read.Id);
            Assert.Equal(written.FileId, read.FileId);
            Assert.Equal(written.FileSequence, read.FileSequence);
            Assert.Equal(written.IsLastFile, read.IsLastFile);
            Assert.Equal(written.StartDateTime, read.StartDateTime);
            // DateTimeOffset equality compares only the instant, so the offset is checked on its
            // own.
            Assert.Equal(written.StartDateTime.Offset, read.StartDateTime.Offset);
            Assert.Equal(written.EndDateTime, read.EndDateTime);
            Assert.Equal(written.Caption, read.Caption);
            Assert.Equal(written.ApplicationVersion, read.ApplicationVersion);
            Assert.Equal(written.ApplicationType, read.ApplicationType);
            Assert.Equal(written.Status, read.Status);
            Assert.Equal(written.OSServicePack, read.OSServicePack);
            Assert.Equal(written.OSArchitecture, read.OSArchitecture);
            Assert.Equal(written.OSBootMode, read.OSBootMode);
            Assert.Equal(written.RuntimeArchitecture, read.RuntimeArchitecture);
            Assert.Equal(written.CurrentUICultureName, read.CurrentUICultureName);
            Assert.Equal(written.ErrorCount, read.ErrorCount);
            Assert.Equal(written.ColorDepth, read.ColorDepth);
            Assert.Equal(written.CommandLine, read.CommandLine);
            // Both property lists are ordered by key, so the comparison does not depend on the
            // order in which either side enumerates.
            Assert.Equal(written.Properties.OrderBy(p => p.Key), read.Properties.OrderBy(p => p.Key));
        }

        [Fact]
        public void DocumentsThatAreNotWholeIndexUpdatesAreInvalid()
        {
            byte[] document = new IndexUpdate(AgentSessions.CrashedSessionHeader()).ToByteArray();

            // A document one byte short, one byte long, a six-byte fragment and an empty array
            // must all be invalid. Only the exact whole document is accepted.
            Assert.False(new IndexUpdate(document.Take(document.Length - 1).ToArray()).IsValid);
            Assert.False(new IndexUpdate(document.Concat(new byte[] { 0 }).ToArray()).IsValid);
            Assert.False(new IndexUpdate(new byte[] { (byte)'G', (byte)'L', (byte)'F', 1, 0, 0 }).IsValid);
            Assert.False(new IndexUpdate(new byte[0]).IsValid);
        }
    }
}
