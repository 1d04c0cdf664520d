/*
 * Converts a reference-type input to a value type through a supplied converter, with an optional
 * fallback. The string subclass widens the missing-input check from null to null or empty.
 */
using System;
using System.Text;

namespace daltaTo.Common.Transcoding
{
    public class ObjectValueTypeTranscoder<TInput,TOutput> : IObjectTranscoder<TInput, TOutput> 
        where TInput : class
        where TOutput : struct
    {
        private readonly Func<TInput, IFormatProvider, TOutput> converter;
        private readonly TOutput? defaultValue;
        private readonly IFormatProvider formatProvider;
        
        public ObjectValueTypeTranscoder(Func<TInput,IFormatProvider,TOutput> converter, TOutput? defaultValue = default(TOutput?), IFormatProvider formatProvider = null)
        {
            this.converter = converter;
            this.defaultValue = defaultValue;
            this.formatProvider = formatProvider;
        }

        public TOutput Transcode(TInput input)
        {
            // The missing-input check runs before the converter, so null never reaches it. With
            // fallback 7, null gives 7; with no fallback it throws FormatException naming the
            // target type, such as Int32.
            if (NullCheck(input))
            {
                if (defaultValue != null)
                {
                    return (TOutput)defaultValue;
                }

                throw new FormatException("Cannot convert null or string.Empty to " + typeof(TOutput).Name + " value.");
            }

            TOutput output;

            // Every exception from the converter, not just format errors, is swallowed when a
            // fallback exists. With none, the bare throw keeps the original exception and its
            // stack trace.
            try
            {
                output = converter(input, formatProvider);
            }
            catch
            {
                if (defaultValue != null)
                {
                    output = (TOutput)defaultValue;
                }
                else
                {
                    throw;
                }
            }
            
            return output;
        }

        /// <summary>
        /// Subclasses override this to decide what counts as missing input; it is called once per
        /// Transcode.
        /// </summary>
        protected virtual bool NullCheck(TInput input)
        {
            return input == null;
        }
    }

    public class StringValueTypeTranscoder<TOutput> : ObjectValueTypeTranscoder<string, TOutput> 
        where TOutput : struct
    {
        public StringValueTypeTranscoder(Func<string, IFormatProvider, TOutput> converter, TOutput? defaultValue = default(TOutput?),
                                         IFormatProvider formatProvider = null)
            : base(converter, defaultValue, formatProvider)
        {
        }

        /// <summary>
        /// For transcoders that take an encoding alongside: the text is already decoded, so the
        /// encoding does not enter the conversion.
        /// </summary>
        public StringValueTypeTranscoder(Func<string, IFormatProvider, TOutput> converter, Encoding encoding, TOutput? defaultValue = default(TOutput?))
            : base(converter, defaultValue)
        {
        }

        protected override bool NullCheck(string input)
        {
            return string.IsNullOrEmpty(input);
        }
    }
}
