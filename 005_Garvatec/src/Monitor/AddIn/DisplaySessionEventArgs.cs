using System;

#pragma warning disable 1591 //documentation warnings are going to be ignored for now. The API is unstable and undocumented.

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// EventHandler used for animating the display of a single session or session fragment.
    /// </summary>
    public delegate void DisplaySessionEventHandler(object sender, DisplaySessionEventArgs e);
}
