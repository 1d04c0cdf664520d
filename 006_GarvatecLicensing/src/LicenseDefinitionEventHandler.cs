namespace Garvatec.Licensing
{
    /// <summary>
    /// Used for events that ask for a license definition.
    /// </summary>
    public delegate void LicenseDefinitionEventHandler(object sender, LicenseDefinitionEventArgs e);
}
