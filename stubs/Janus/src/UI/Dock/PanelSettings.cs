// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Dock); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    /// <summary>Settings new panels take.</summary>
    public class PanelSettings
    {
        /// <summary>Gets or sets when the caption shows as active.</summary>
        public ActiveCaptionMode ActiveCaptionMode { get; set; }

        /// <summary>Gets or sets whether the auto-hide button shows.</summary>
        public bool AutoHideButtonVisible { get; set; }

        /// <summary>Gets or sets what a caption double-click does.</summary>
        public CaptionDoubleClickAction CaptionDoubleClickAction { get; set; }

        /// <summary>Gets or sets whether captions show.</summary>
        public bool CaptionVisible { get; set; }

        /// <summary>Gets or sets whether the close button shows.</summary>
        public bool CloseButtonVisible { get; set; }
    }
}
