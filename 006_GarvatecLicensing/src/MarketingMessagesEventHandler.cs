namespace Garvatec.Licensing
{
    /// <summary>
    /// Used for events that ask for marketing messages.
    /// </summary>
    public delegate void MarketingMessagesEventHandler(object sender, MarketingMessagesEventArgs e);
}
