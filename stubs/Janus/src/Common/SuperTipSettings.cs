// Stand-in for the Janus WinForms suite (Janus.Windows.Common); not the real product.

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Common
{
    /// <summary>Content of a super tip: header, body and footer texts.</summary>
    public class SuperTipSettings : Component
    {
        /// <summary>Gets or sets the header text.</summary>
        public string HeaderText { get; set; }

        /// <summary>Gets or sets the body text.</summary>
        public string Text { get; set; }

        /// <summary>Gets or sets the footer text.</summary>
        public string FooterText { get; set; }

        /// <summary>Gets or sets whether the body text wraps.</summary>
        public bool WordWrap { get; set; }

        /// <summary>Gets or sets the component that provides images.</summary>
        public object ImageListProvider { get; set; }

        /// <summary>Gets whether there is no text to show.</summary>
        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(HeaderText) && string.IsNullOrEmpty(Text) && string.IsNullOrEmpty(FooterText); }
        }

        /// <summary>Joins the non-empty texts into the text a plain tool tip shows.</summary>
        internal string ToDisplayText()
        {
            string[] parts = { HeaderText, Text, FooterText };
            return string.Join(Environment.NewLine, Array.FindAll(parts, part => !string.IsNullOrEmpty(part)));
        }
    }
}
