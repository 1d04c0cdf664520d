using System;

namespace Garvatec.Licensing
{
    /// <summary>
    /// Handlers can supply their own marketing messages by setting them on the arguments.
    /// </summary>
    public delegate void MarketingMessagesEventHandler(object sender, MarketingMessagesEventArgs e);

    /// <summary>
    /// Event arguments for our marketing messages event. Used to provide custom messages for human customers.
    /// </summary>
    public class MarketingMessagesEventArgs : EventArgs
    {
        /// <summary>
        /// Stays null until set. The getter reports null as an empty array.
        /// </summary>
        private string[] m_MarketingMessages;

        /// <summary>
        /// Default constructor
        /// </summary>
        public MarketingMessagesEventArgs()
        {    
        }

        /// <summary>
        /// The marketing messages. If non-null will replace the marketing messages currently being used.
        /// </summary>
        /// <value>An array of strings representing the messages to display.</value>
        /// <remarks> The ability to provide the list of marketing messages to the application in this way is a Loupe Enterprise feature.</remarks>
        public string[] MarketingMessages
        {
            get
            {
                // Callers never get null, so they can loop over the result without checking it.
                if (m_MarketingMessages == null)
                {
                    return new string[0];
                }

                //need to make a copy of the messages to return so the caller doesn't change our originals.
                string[] outputArray = new string[m_MarketingMessages.Length];
                // The copy is shallow, but strings cannot be changed, so changing the returned
                // array cannot affect the stored messages.
                Array.Copy(m_MarketingMessages,outputArray,m_MarketingMessages.Length);

                return outputArray;
            }
            set
            {
                if (value == null)
                {
                    // Null is stored as an empty array. Once set, the property no longer holds
                    // null, so the getter's null branch applies only before the first set.
                    m_MarketingMessages = new string[0];
                    return;
                }

                //Need to make our own copy of the messages so the caller doesn't change them on us.
                m_MarketingMessages = new string[value.Length];
                // The array is copied on the way in too, so later changes to the caller's array do
                // not reach these arguments.
                Array.Copy(value,m_MarketingMessages,value.Length);
            }
        }

    }
}
