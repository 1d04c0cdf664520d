/*
 * Shows an RSS feed as a vertical list of clickable headlines, each with a description, and shows
 * a fallback label when the feed is empty. An RssReader holds the URL and items. RefreshData
 * starts a read, and the reader's EndReadFeed event triggers RefreshDisplay, marshalled onto the
 * UI thread when needed. RefreshDisplay rebuilds all labels from a snapshot of the items using the
 * current fonts and colours, then raises FeedItemCountChanged. The style setters redraw
 * immediately once items are present.
 */
using System.Diagnostics;
using System.Drawing;

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using Garvatec.Windows.UI.Internal;

namespace Garvatec.Windows.UI
{
  /// <summary>
  /// A user control to display an RSS feed in a very plain-Jane format such as for an License Prompt.
  /// </summary>
  public partial class UiRssReader : UserControl
  {
    /// <summary>
    /// Raised after each rebuild of the display, whether or not the count actually changed.
    /// </summary>
    public event EventHandler FeedItemCountChanged;

    public UiRssReader()
    {
      InitializeComponent();
      FormTools.ApplyOSFont(this);
      
      // The reader must exist before the style setters below, because each setter reads
      // m_Feed.Items.Count.
      m_Feed = new RssReader(string.Empty);
      m_Feed.EndReadFeed += m_Feed_EndReadFeed;

      // Empty and null are passed on purpose: the setters replace them with the default colours
      // and fonts.
      FeedDescriptionColor = Color.Empty;
      FeedDescriptionFont = null;
      FeedTitleColor = Color.Empty;
      FeedTitleFont = null;
    }

    // Properties
    [DefaultValue("")]
    [Category("General"), Description("The full URL to retrieve an RSS feed from, with protocol")]
    [Browsable(true)]
    public string FeedURL
    {
      get
      {
        return ( m_Feed == null ) ? null : m_Feed.FeedUrl;
      }
      set
      {
        if ( m_Feed == null )
          m_Feed = new RssReader( value );
        else
          m_Feed.FeedUrl = value;
      }
    }

    [Category("Appearance"), Description("The color used for the description text.  By default the standard control text color is used.")]
    [Browsable(false)]
    public Color FeedDescriptionColor
    {
      get { return m_FeedDescriptionColor; }
      set { SetFeedDescriptionColor(value); }
    }

    [Browsable(false)]
    public Font FeedDescriptionFont
    {
      get { return m_FeedDescriptionFont; }
      set { SetFeedDescriptionFont(value); }
    }

    [Category("Appearance"), Description("The color used for the title text.  By default Steel Blue is used.")]
    [Browsable(false)]
    public Color FeedTitleColor
    {
      get { return m_FeedTitleColor; }
      set { SetFeedTitleColor(value); }
    }

    [Browsable(false)]
    public Font FeedTitleFont
    {
      get { return m_FeedTitleFont; }
      set { SetFeedTitleFont(value); }
    }

    [Browsable(false)]
    public int FeedItemCount
    {
      // Counts every item the reader holds, including items without a title that are not
      // displayed.
      get { return m_Feed.Items.Count; }
    }

    #region Public Methods

    /// <summary>
    /// Does nothing until a non-empty URL is set. Results arrive later through the EndReadFeed
    /// handler.
    /// </summary>
    public void RefreshData()
    {
      if (m_Feed == null)
        return;

      if (string.IsNullOrEmpty(m_Feed.FeedUrl))
        return;

      m_Feed.ReadItems();
    }

    #endregion

    #region Protected/Private Methods

    /// <summary>
    /// Replaces the initial "Retrieving..." text when a read returns no items.
    /// </summary>
    const string NoNewsText = "No news today";
    RssReader m_Feed;

    Font m_FeedTitleFont;
    Font m_FeedDescriptionFont;
    Color m_FeedTitleColor;
    Color m_FeedDescriptionColor;
    
    private void OnFeedItemCountChanged()
    {
      if (FeedItemCountChanged != null)
        FeedItemCountChanged(this, new EventArgs());
    }

    private void SetFeedDescriptionColor(Color value)
    {
      // Color.Empty selects the system control text colour; a redraw happens only when there are
      // items to restyle.
      m_FeedDescriptionColor = (value == Color.Empty) ? SystemColors.ControlText : value;
      if (m_Feed.Items.Count > 0)
        RefreshDisplay();
    }

    private void SetFeedDescriptionFont(Font value)
    {
      // A null font falls back to the OS font family at 8.25 points.
      m_FeedDescriptionFont = value ?? new Font(FormTools.OSFont.FontFamily, 8.25f, FontStyle.Regular);
      if (m_Feed.Items.Count > 0)
        RefreshDisplay();
    }

    private void SetFeedTitleColor(Color value)
    {
      // Color.Empty selects SteelBlue.
      m_FeedTitleColor = (value == Color.Empty) ? Color.SteelBlue : value;
      if (m_Feed.Items.Count > 0)
        RefreshDisplay();
    }

    private void SetFeedTitleFont(Font value)
    {
      // A null font falls back to the OS font family at 10 points.
      m_FeedTitleFont = value ?? new Font(FormTools.OSFont.FontFamily, 10f, FontStyle.Regular);
      if (m_Feed.Items.Count > 0)
        RefreshDisplay();
    }

    /// <summary>
    /// Rebuilds the whole list on every call rather than updating it. Old labels are unhooked and
    /// disposed, then one headline and one description are added per titled item.
    /// </summary>
    private void RefreshDisplay()
    {
      try
      {
        SuspendLayout();

        //clean up
        var disposableControls = new List<IDisposable>( );

        foreach ( var control in rssFeedItems.Controls ) 
        {
          var label = control as LinkLabel;
          if ( label != null )
          {
            // Unhooking the handler keeps the disposed labels from staying subscribed.
            label.LinkClicked -= Label_LinkClicked;
          }

          var disposable = control as IDisposable;
          if ( disposable != null ) 
          {
            disposableControls.Add( disposable );
          }
        }

        // Controls are removed from the panel before disposal, so the collection is not changed
        // while being enumerated.
        rssFeedItems.Controls.Clear( );

        foreach ( var disposable in disposableControls )
        {
          disposable.Dispose( );
        }

        // Copying to an array keeps the loop stable if the reader's list changes during the
        // rebuild.
        var items = m_Feed.Items.ToArray();

        //display the feed
        foreach (var rssFeedItem in items)
        {
          // Untitled items are skipped, but they still count toward items.Length below. A feed
          // with only untitled items therefore shows an empty list rather than the no-news text.
          if ( !string.IsNullOrEmpty( rssFeedItem.Title ) )
          {
            var headline = new LinkLabel();
            var description = new Label();

            //
            // headline
            //

            headline.AutoSize = true;
            headline.Font = m_FeedTitleFont;
            headline.LinkColor = m_FeedTitleColor;
            headline.Margin = new Padding(0, 6, 3, 3);
            headline.Text = rssFeedItem.Title;
            // A LinkLabel with text has one link spanning that text, so index 0 carries the item's
            // URL to the click handler.
            headline.Links[0].LinkData = rssFeedItem.Link;
            headline.LinkBehavior = LinkBehavior.HoverUnderline; 
            headline.LinkClicked += Label_LinkClicked;
            // Mnemonics are off so an ampersand in feed text is shown literally.
            headline.UseMnemonic = false;

            //
            // description
            //
            description.AutoSize = true;
            description.ForeColor = m_FeedDescriptionColor;
            description.Font = m_FeedDescriptionFont;
            description.Margin = new Padding(0, 3, 3, 6);
            description.Text = rssFeedItem.Description;
            description.UseMnemonic = false;

            //
            // add objects to the panel
            //
            rssFeedItems.Controls.Add(headline);
            rssFeedItems.Controls.Add(description);
          }
        }

        //deal with empty feed
        if ( items.Length > 0 )
        {
          lblNoNews.Visible = false;
          rssFeedItems.Visible = true;
        }
        else
        {
          lblNoNews.Visible = true;
          lblNoNews.ForeColor = m_FeedTitleColor;
          lblNoNews.Font = m_FeedTitleFont;
          lblNoNews.Text = NoNewsText;
          rssFeedItems.Visible = false;
        }
      }
      finally
      {
        ResumeLayout( true );
      }

      // Raised outside the try so that layout is resumed before listeners react.
      OnFeedItemCountChanged();
    }

    private void Label_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
    {
      var label = (LinkLabel)sender;

      // Marks the clicked link as visited so it takes the visited colour.
      label.Links[label.Links.IndexOf( e.Link )].Visited = true;

      var url = e.Link.LinkData as string;
      if ( url != null )
      {
        Uri uri;
        // Only absolute http or https URLs are opened; relative strings, other schemes and
        // unparsable text are ignored.
        if ( Uri.TryCreate( url, UriKind.Absolute, out uri )
             && ( uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps ) )
        {
          Process.Start( uri.AbsoluteUri );
        }
      }
    }

    void m_Feed_EndReadFeed( object sender, EventArgs e )
    {
      // EndReadFeed can arrive on a non-UI thread, and the labels must be built on the control's
      // thread.
      if ( InvokeRequired )
        // We have to marshall this to the right thread
        BeginInvoke( new MethodInvoker( RefreshDisplay ) );
      else
        RefreshDisplay( );
    }

    #endregion

    #region Component Designer generated code

    private IContainer components;
    private FlowLayoutPanel rssFeedItems;
    private Label lblNoNews;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose( );
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Both the item panel and the no-news label fill the control; RefreshDisplay toggles their
    /// visibility to show one of them.
    /// </summary>
    private void InitializeComponent()
    {
      rssFeedItems = new FlowLayoutPanel();
      lblNoNews = new Label();
      SuspendLayout();
      // 
      // rssFeedItems
      // 
      rssFeedItems.AutoScroll = true;
      rssFeedItems.Dock = DockStyle.Fill;
      rssFeedItems.FlowDirection = FlowDirection.TopDown;
      rssFeedItems.Location = new Point(0, 0);
      rssFeedItems.Name = "rssFeedItems";
      rssFeedItems.Padding = new Padding(0, 0, 10, 0);
      rssFeedItems.Size = new Size(240, 92);
      rssFeedItems.TabIndex = 25;
      rssFeedItems.WrapContents = false;
      // 
      // lblNoNews
      // 
      lblNoNews.Dock = DockStyle.Fill;
      lblNoNews.Location = new Point(0, 0);
      lblNoNews.Name = "lblNoNews";
      lblNoNews.Size = new Size(240, 92);
      lblNoNews.TabIndex = 26;
      lblNoNews.Text = "Retrieving news from the news source...";
      lblNoNews.TextAlign = ContentAlignment.MiddleCenter;
      // 
      // UiRssReader
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      AutoSize = true;
      Controls.Add(lblNoNews);
      Controls.Add(rssFeedItems);
      Name = "UIRSSReader";
      Size = new Size(240, 92);
      ResumeLayout(false);
    }

    #endregion
  }
}
