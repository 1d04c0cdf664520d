/*
 * Pairs a string with its compressed bytes and converts implicitly to and from String; an instance
 * that holds only bytes is decompressed lazily.
 */
using System;

namespace Garvatec.Server.Data.Entity
{
	public class CompressedString
	{
		private String m_Value;

		public static implicit operator String(CompressedString compressedString)
		{
			return compressedString.Value;
		}

		public static implicit operator CompressedString(String rawString)
		{
			return new CompressedString
				{
					m_Value = rawString,
					CompressedValue = rawString.Compress()
				};
		}

		public override String ToString()
		{
			return Value;
		}

		public Byte[] CompressedValue { get; set; }

		public String Value
		{
			get
			{
				lock (this)
				{
					// Decompression runs once under the lock and is cached, so a later change to
					// CompressedValue does not alter Value.
					if (m_Value == null)
						m_Value = CompressedValue.Decompress();

					return m_Value;
				}
			}
		}
	}
}
