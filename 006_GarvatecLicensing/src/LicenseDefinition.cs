namespace Garvatec.Licensing
{
    using System;
    using System.IO;
    using System.Diagnostics.CodeAnalysis;
    using Garvatec.Data;

    /// <summary>
	/// Describes a licensing definition which provides product, application and feature details
	/// </summary>
	public class LicenseDefinition
	{
        /// <summary>
        /// Encode writes into a buffer of this size. If the serialized fields exceed 1024 bytes,
        /// AppendValue throws IndexOutOfRangeException.
        /// </summary>
        private const int MaxDefinitionSize = 1024;

        private readonly int m_ProductCode;
        private readonly int m_ApplicationCode;
        private readonly int m_FeatureCode;
        private readonly byte[] m_PublicKey;

        //by definition the definition is only valid if it is decoded, so starting off false makes perfect sense.
        private readonly bool m_IsValid;


        //these are the tricky bits that can be editted to alter the other properties of this definition.
        private int m_ActivationGraceDays;
        private int m_KeylessGraceDays;
        private DateTimeOffset? m_ReferenceDate;   //nullable dates are better than min/max sentinel values because they serialize properly!

        #region Construction and Static Decode Methods

		/// <summary>
		/// Creates a new instance of this class using the specifiedd data.
		/// </summary>
        public LicenseDefinition(int productCode, int applicationCode, int featureCode, byte[] publicKey)
		{
            if (publicKey == null)
            {
                throw new ArgumentNullException("publicKey");
            }

            m_ProductCode = productCode;
			m_ApplicationCode = applicationCode;
			m_FeatureCode = featureCode;
			// The key is copied so later changes to the caller's array do not alter this
			// definition.
			m_PublicKey = new byte[publicKey.Length];
			publicKey.CopyTo(m_PublicKey, 0);

			// A definition built from parts counts as valid only after it has been decoded.
			m_IsValid = false;
		}

	    /// <summary>
	    /// Creates a new instance of this class by decoding the specified base64 definition key.
	    /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Disposing MemoryStream is a no-op")]
        public LicenseDefinition(string definitionKey, DateTimeOffset? referenceDate)
		{
            // An empty string is rejected with ArgumentNullException, the same as null.
            if (string.IsNullOrEmpty(definitionKey))
            {
                throw new ArgumentNullException("definitionKey");
            }

            // Convert.FromBase64String throws FormatException on malformed input.
            byte[] data = Convert.FromBase64String(definitionKey);

            //This stream holds only the raw body data and is on the stack
		    byte[] rawData = data;
            MemoryStream stream = new MemoryStream(rawData);
            
            // Fields are read in the same order Encode writes them: product, application, feature,
            // activation grace, keyless grace, then the key string.
            BinarySerializer.DeserializeValue(stream, out m_ProductCode);
            BinarySerializer.DeserializeValue(stream, out m_ApplicationCode);
            BinarySerializer.DeserializeValue(stream, out m_FeatureCode);
            BinarySerializer.DeserializeValue(stream, out m_ActivationGraceDays);
            BinarySerializer.DeserializeValue(stream, out m_KeylessGraceDays);
            string base64Key;
            BinarySerializer.DeserializeValue(stream, out base64Key);
            // The public key is stored as a base64 string inside the base64 payload.
            m_PublicKey = Convert.FromBase64String(base64Key);

            // This is set only after every field has been read without an exception.
            m_IsValid = true;

            // The reference date is not part of the encoded data. It comes only from the caller,
            // and the other constructor leaves it null.
            m_ReferenceDate = referenceDate;
		}

		#endregion

		#region Public Properties and Methods

		/// <summary>
		/// The product code associated with this license definition.
		/// </summary>
		public int ProductCode { get { return m_ProductCode; } }

		/// <summary>
        /// The application code associated with this license definition.
		/// </summary>
		public int ApplicationCode { get { return m_ApplicationCode; } }

		/// <summary>
        /// The product feature code associated with this license definition.
		/// </summary>
		public int FeatureCode { get { return m_FeatureCode; } }

		/// <summary>
		/// The public key embedded in this license definition
		/// </summary>
		public byte[] PublicKey { get { return m_PublicKey; } }

		/// <summary>
		/// Whether the definition has been informed with validation data from a valid base64 string decode.
		/// </summary>
		public bool IsValid { get { return m_IsValid; } }

        /// <summary>
        /// How many days of grace exist after activation
        /// </summary>
        public int ActivationGraceDays 
        { 
          // The grace periods can be changed after construction, and Encode carries the changed
          // values into the key.
          get { return m_ActivationGraceDays; }
          set { m_ActivationGraceDays = value; }
        }

        /// <summary>
        /// How many days of grace exist without any activation, including trial, subscription, or perpetual license.
        /// </summary>
        public int KeylessGraceDays 
        { 
          get { return m_KeylessGraceDays; }
          set { m_KeylessGraceDays = value; }
        }

        /// <summary>
        /// The date to use as the basis for our literal date math.
        /// </summary>
        /// <remarks>We had a problem with date math that involved the difference in time when daylight savings time is applied
        /// or removed (about once every six months).  We suspect there may also be problems with timezone migration.
        /// 
        /// By progressive use of literal date offsets (having a fixed base) we will not wind up with odd time-based errors.
        /// 
        /// Same contextual date can still be used to ensure that quick tinkering with the system clock gets caught as possible software
        /// rollbacks if the time is set back hours or days at a time (highly suspect - days superceded by the second increment, months superceded
        /// by day increments, and years superceded by month increments).
        /// 
        /// We use the UTC date so that timezone migrations don't trip us up either.
        /// 
        /// Contrary to how other fields are populated, this can be set right after deserialization *if* the deserialization already provided the most recent
        /// value.  As such, it is valuablef or product code to update to the most recently available date rather than to depend on the time of the
        /// last evaluation or decode.</remarks>
        public DateTimeOffset? ReferenceDate { get { return m_ReferenceDate; } }

        /// <summary>
        /// Encodes this definition into a base64 string that can be decoded again by the key based constructor.
        /// </summary>
        public string Encode()
        {
            byte[] buffer = new byte[MaxDefinitionSize];
            int position = 0;

            // The write order must match the reading order in the decoding constructor, or decoded
            // fields will shift.
            AppendValue(buffer, ref position, BinarySerializer.SerializeValue(ProductCode));
            AppendValue(buffer, ref position, BinarySerializer.SerializeValue(ApplicationCode));
            AppendValue(buffer, ref position, BinarySerializer.SerializeValue(FeatureCode));
            AppendValue(buffer, ref position, BinarySerializer.SerializeValue(ActivationGraceDays));
            AppendValue(buffer, ref position, BinarySerializer.SerializeValue(KeylessGraceDays));

            // The key is base64 inside the payload, which is itself base64-encoded on return.
            string base64Key = Convert.ToBase64String(PublicKey);
            AppendValue(buffer, ref position, BinarySerializer.SerializeValue(base64Key));

            //only the used portion of the buffer goes into the key
            byte[] data = new byte[position];
            // Only the bytes actually written are copied. For example, position 40 yields a
            // 40-byte array.
            for (int index = 0; index < position; index++)
            {
                data[index] = buffer[index];
            }

            return Convert.ToBase64String(data);
        }

        #endregion

        #region Private Methods

        private static void AppendValue(byte[] buffer, ref int position, byte[] value)
        {
            foreach (byte valueByte in value)
            {
                // Position moves forward by the value's length, so successive values are packed
                // with no gaps.
                buffer[position++] = valueByte;
            }
        }

        #endregion
    }
}
