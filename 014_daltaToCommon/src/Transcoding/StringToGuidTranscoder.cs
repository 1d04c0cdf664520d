/*
 * Parses strings into Guids with ParseGuid and an optional default, and hands the encoding on to
 * the base class.
 */
using System;
using System.Text;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding
{
    public class StringToGuidTranscoder : StringValueTypeTranscoder<Guid>
    {
        public StringToGuidTranscoder(Guid? defaultValue = null, Encoding encoding = null) : base((s,f) => s.ParseGuid(defaultValue), encoding){}
    }
}
