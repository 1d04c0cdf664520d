namespace Garvatec.Licensing
{
    /// <summary>
    /// Used for events that ask for a default feature key.
    /// </summary>
    public delegate void ApplicationFeatureKeyEventHandler(object sender, ApplicationFeatureKeyEventArgs e);
}
