/*
 * Turns any object into a Guid by parsing its ToString text with ParseGuid, which receives the
 * optional defaultValue.
 */
using System;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding
{
    public class ObjectToGuidTranscoder : ObjectValueTypeTranscoder<object, Guid>
    {
        public ObjectToGuidTranscoder(Guid? defaultValue = null) : base((s, f) => s.ToString().ParseGuid(defaultValue)) { }
    }
}
