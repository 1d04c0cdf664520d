namespace Garvatec.Licensing
{
    /// <summary>
    /// The prototype for the signature of a method to be used as an event handler for product application codes events
    /// </summary>
    public delegate void ProductApplicationCodesEventHandler(object sender, ProductApplicationCodesEventArgs e);
}
