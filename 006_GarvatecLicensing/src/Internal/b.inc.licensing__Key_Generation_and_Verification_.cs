namespace Garvatec.Licensing.Internal
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using System.Security.Permissions;
    using System.Text;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using Garvatec.Data;
    

    /// <summary>
    /// Logger that uses one-way checksum to track checkpoints as a safeguard against tampering
    /// </summary>
    internal class SecureLogger
    {
        /// <summary>
        /// The public key callers must be strong named with.
        /// </summary>
        private const string PublishedPublicKey = "00240000048000009400000006020000002400005253413100040000010001000fb2ab13e9db180c89e558e0ac32d517f34ddd626fa40293275378577e4a202d2c8095b2327eaac86dc884333d41b1763cfaad61c7bc7e9e959739f08854d71024feff627e8ef86945f430062c4d959bc50da3d27198db758498f406899ab06f1e32fcb6b213525d751e97ec0aa06776bfd21cc9992775a627c317e231d6adc7";

        //Changing the CodeLength would invalidate all retail binaries using secure licensing - don't even try!
        ///<summary>How many bytes of the check sum to send up in the log file.</summary>
        /// <remarks>I've chosen to speed up the check sum at the cost of accuracy.  Anyone trying to work around our
        /// secure licensing will not have a log reading to work with so they'll have to try them all
        /// (which would take far too long - until the Sun burns out at any rate).
        ///
        /// Other users will not have a reading and we won't be misled by false codes.
        /// </remarks>
        private const int CodeLength = 8;

        /// <summary>
        /// A static count of how many instances are present (incremented when it is allocated under the static lock).
        /// </summary>
        private static int s_InstanceCount;

        /// <summary>
        /// The external tracking string provided by the person creating this instance.
        /// </summary>
        private readonly string m_AreaString;

        /// <summary>
        /// The count of instances of this class that have been created.  Used to provide uniqueness to the area string.
        /// </summary>
        private readonly int m_InstanceNumber;

        /// <summary>
        /// The encoding used to convert strings to byte streams
        /// </summary>
        private readonly UTF8Encoding m_Encoding;

        /// <summary>
        /// The buffer we use to try to hide the checksum
        /// </summary>
        private readonly MemoryStream m_BufferStream;

        /// <summary>
        /// The most recent checkpointed check sum value (not yet logged)
        /// </summary>
        private string m_UnloggedCheckpoint;

        #region Constructors

        /// <summary>
        /// Initialize a new instance of the secure logger class, optionally specifying a tracking string to help
        /// you identify all log messages coming from this object.
        /// </summary>
        /// <param name="areaString"></param>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = PublishedPublicKey)]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "We're using relative code base rules here")]
        internal SecureLogger(string areaString)
        {
            // This check runs before the instance counter is touched, so if it throws, no instance
            // number is used up.
            LicensingContext.ValidateCallStack(1);

            // The increment and the read share one lock, so two constructors running at once never
            // get the same instance number.
            lock (s_Lock)
            {
                s_InstanceCount++;
                m_InstanceNumber = s_InstanceCount;
            }

            // Null and whitespace-only area strings fall back to the default label. For example, "
            // Activation " on instance 3 gives "Activation (3)", and null on instance 1 gives
            // "Secure logging (1)".
            m_AreaString = (areaString ?? string.Empty).Trim();
            if (string.IsNullOrEmpty(m_AreaString)) {
                m_AreaString = string.Format("Secure logging ({0})", m_InstanceNumber);
            } else {
                m_AreaString = string.Format("{0} ({1})", m_AreaString, m_InstanceNumber);
            }

            m_Encoding = new UTF8Encoding();
            m_BufferStream = new MemoryStream();

            // Initialize writes into m_BufferStream, so it has to run after the stream is created.
            Initialize();
        }

        #endregion

        #region Public methods and properties

        /// <summary>
        /// This method never generates a log entry, but supports proper formatting and is useful when
        /// debugging issues you suspect are our code.
        /// </summary>
        /// <param name="message">The message.</param>
        internal static void LogBlankVerbose(string message, params object[] args)
        {
            Trace.WriteLine(string.Format(message, args));
        }

        /// <summary>
        /// Finish secure logging - issues initialization code to log which will be the first thing in the log file.
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = PublishedPublicKey)]
        internal void Initialize()
        {
            LicensingContext.ValidateCallStack(1);

            // This drops any pending checkpoint, so calling Initialize again restarts the chain
            // from the seed alone.
            m_UnloggedCheckpoint = string.Empty;
            byte[] buffer = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKey();

            byte[] initialHash = LicensingContext.ComputeSha1Hash(buffer);

            int length = initialHash.Length;
            const string initialSeed = "pabneigklajdgpajdsga";

            // Only the first min(hash length, 20) bytes are mixed with the seed. Any hash bytes
            // past the 20th are written unchanged.
            if (length > initialSeed.Length)
            {
                length = initialSeed.Length;
            }

            //truncate to the match the length of the formula
            //for safety we only use our arbitrary randon seed to make the code look even more random.
            for (int loop = 0; loop < length; loop++)
            {
                int seedChar = initialSeed[loop];
                // This folds the character's high byte into its low byte so the result fits in one
                // byte. For example, char 0x1234 gives (0x1234 ^ 0x12) & 0xFF = 0x26.
                seedChar = (seedChar ^ (seedChar >> 8)) & 0xFF;
                initialHash[loop] = (byte)(initialHash[loop] ^ seedChar);
            }

            // Rewinding to 0 makes the seeded hash the start of the chain. Older bytes past the
            // new position stay in the buffer but are never hashed, because hashing stops at
            // Position.
            m_BufferStream.Position = 0;
            m_BufferStream.Write(initialHash, 0, initialHash.Length);
            // Null intro and code log an "initialized" line with no Code line.
            IssueLogMessage(null, null);
        }

        /// <summary>
        /// Set a new unlogged checkpoint that can be logged when it becomes important
        /// </summary>
        /// <param name="message"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = PublishedPublicKey)]
        internal void Checkpoint(string message)
        {
            // This only computes the code. GetCurrentCode restores the stream position, so
            // repeated calls replace each other and only the latest one is chained by
            // MarkCheckpoint.
            m_UnloggedCheckpoint = GetCurrentCode(message);;
        }

        /// <summary>
        /// Logs the current test message as a checkpoint log entry.
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = PublishedPublicKey)]
        internal void MarkCheckpoint()
        {
            // With nothing pending this is a no-op, and the call stack check is skipped as well.
            if (!string.IsNullOrEmpty(m_UnloggedCheckpoint))
            {
                LicensingContext.ValidateCallStack(1);

                // The logged code is appended so that every later code depends on it. Clearing it
                // afterwards stops the same checkpoint being logged twice.
                IssueLogMessage("checkpoint", m_UnloggedCheckpoint);
                AppendCode(m_UnloggedCheckpoint);
                m_UnloggedCheckpoint = string.Empty;
            }
        }

        /// <summary>
        /// Logs the error message as a log message.  An error is a failure we didn't expect and couldn't handle.
        /// </summary>
        /// <remarks>Since it is an error, we also log the most recent checkpoint.  This is likely to be valuable because
        /// the checkpoint is likely behind the code logic that failed, giving a bracket for the problem in our source
        /// code (useful for a developer trying to troubleshoot user problems).</remarks>
        /// <param name="message"></param>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = PublishedPublicKey)]
        internal void Error(string message)
        {
            // The pending checkpoint is chained first, so the error code is computed over a buffer
            // that already includes it.
            MarkCheckpoint();

            string code = GetCurrentCode(message);
            IssueLogMessage("error", code);
            AppendCode(code);
        }

        /// <summary>
        /// Logs the warrning message as a log message.  A warning indicates we got to a fail safe in our code.  We will
        /// work for the user, but should have no module level working set of data remaining.
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = PublishedPublicKey)]
        internal void Signal(string message)
        {
            string code = GetCurrentCode(message);
            IssueLogMessage("signal", code);
            AppendCode(code);
            // Any pending checkpoint is dropped here without being logged or chained.
            m_UnloggedCheckpoint = string.Empty;
        }

        /// <summary>
        /// Logs the informational message as a log message.  Informational messages are a way to provide some bit
        /// of protected information allowing a tracking and troubleshooting activity to identify more thoroughly how
        /// the world was changing at a particular important point, without the risk that the data will be incorrectly
        /// faked.
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = PublishedPublicKey)]
        internal void Information(string message, int value)
        {
            string code = GetCurrentCode(message);
            // The value is logged in hex and decimal, so 255 gives "Value: FF (255)".
            string logMessage = string.Format("{0}\r\nValue: {1:X} ({1})", code, value);
            IssueLogMessage("information", logMessage);
            AppendCode(code);
            m_UnloggedCheckpoint = string.Empty;
        }

        /// <summary>
        /// Logs the informational message as a log message.  Informational messages are a way to provide some bit
        /// of protected information allowing a tracking and troubleshooting activity to identify more thoroughly how
        /// the world was changing at a particular important point, without the risk that the data will be incorrectly
        /// faked.
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = PublishedPublicKey)]
        internal void Information(string message, string value)
        {
            string code = GetCurrentCode(message);
            string logMessage = string.Format("{0}\r\nValue: \"{1}\"", code, value);
            IssueLogMessage("information", logMessage);
            AppendCode(code);
            m_UnloggedCheckpoint = string.Empty;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Add a new code to the buffer stream (we keep a buffer stream so that we can scan over parts of it later)
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = PublishedPublicKey)]
        private void AppendCode(string code)
        {
            LicensingContext.ValidateCallStack(2);

            byte[] data = m_Encoding.GetBytes(code);
            m_BufferStream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Output the message
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = PublishedPublicKey)]
        private void IssueLogMessage(string intro, string code)
        {
            // Initialize passes null here, which produces the "initialized" line.
            if (string.IsNullOrEmpty(intro))
            {
                intro = "initialized";
            }

            string text = "Code: {0}\r\n";
            // An empty code leaves out the Code line entirely.
            text = string.IsNullOrEmpty(code) ? string.Empty : string.Format(text, code);
            LogBlankVerbose("{0} {1}\r\n{2}", m_AreaString, intro, text);
        }

        /// <summary>
        /// Take the current state of all the buffers and return the current checksum from it (this is the encoded
        /// checkpoint)
        ///
        /// We do not leave behind the buffer in the current state.  Use this only when you are logging a token.
        /// </summary>
        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = PublishedPublicKey)]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Deisposing MemoryStream is a no-op")]
        private string GetCurrentCode(string message)
        {
            LicensingContext.ValidateCallStack(2);

            // The source text and message written below are temporary. Position is restored to
            // this value at the end, so the next write overwrites them.
            long initialPosition = m_BufferStream.Position;

            string sourceClass;
            string sourceMethod;
            string detailSourceFile;
            int detailSourceLine;
            CommonCentralLogic.FindMessageSource(2, true, null, out sourceClass, out sourceMethod, out detailSourceFile, out detailSourceLine);

            // Null class or method names become empty strings, giving "." at worst.
            string sourceText = string.Format("{0}.{1}", sourceClass ?? string.Empty, sourceMethod ?? string.Empty);

            //use the buffers so we don't have to keep allocating memory
            byte[] sourceTextByte = m_Encoding.GetBytes(sourceText);
            // UTF8Encoding.GetBytes throws ArgumentNullException on a null message.
            byte[] messageByte = m_Encoding.GetBytes(message);
            m_BufferStream.Write(sourceTextByte, 0, sourceTextByte.Length);
            m_BufferStream.Write(messageByte, 0, messageByte.Length);

            //hash the only the portion of the array from position 0 to the current position
            int arrayLength = (int)m_BufferStream.Position;

            //use the underlying MemoryStream buffer directly, without copying it.
            byte[] memory = m_BufferStream.GetBuffer();
            // GetBuffer can return an array longer than the written data, so the hash is limited
            // to the first arrayLength bytes.
            byte[] hash = LicensingContext.ComputeSha1Hash(memory, 0, arrayLength);
            string code = ApplicationFeatureKey.ArrayToBase32(hash);

            // The chain is left as it was before this call. Only AppendCode makes a code part of
            // it.
            m_BufferStream.Position = initialPosition;

            // Every code is cut to CodeLength characters, so changing CodeLength changes every
            // code produced.
            return code.Substring(0, CodeLength);
        }

        #endregion

        /// <summary>
        /// Used to synchronize access to the static instance count
        /// </summary>
        private static readonly object s_Lock = new object();
    }
}
