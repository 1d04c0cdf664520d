using System;
using System.ComponentModel;
using Garvatec.Analyst.Data;
using Janus.Windows.GridEX;

namespace Garvatec.Monitor.Windows.UI {
	/// <summary>
	/// Available sizes for the summary view
	/// </summary>
	public enum SummaryViewSize : int {
		/// <summary>
		/// Regular sized summary view
		/// </summary>
		Regular = 0,

		/// <summary>
		/// A smaller "minimized" summary view 
		/// </summary>
		Small = 1,
	}

	/// <summary>
	/// A view of some kind of summary data which supports being visually rolled up/minimized
	/// </summary>
	public interface IUISummaryView {
		/// <summary>
		/// A method declared with the signature of the SelectView event.
		/// </summary>
		event EventHandler SelectView;

		/// <summary>
		/// The SelectionChanged event is raised when the selected summary item in the viewer changes.
		/// </summary>
		event EventHandler SelectionChanged;

		/// <summary>
		/// The CaptionChanged event is raised when, and as, the view changes its caption.
		/// </summary>
		event EventHandler CaptionChanged;

		/// <summary>
		/// Specifies the size of the summary view from our two standard sizes 
		/// </summary>
		[DefaultValue( SummaryViewSize.Regular ), Browsable( true ), Category( "General" ), Description( "Specifies the size of the summary view from our two standard sizes" )]
		SummaryViewSize ViewSize { get; set; }    

		/// <summary>
		/// The collection of summarized session data that is being displayed.
		/// </summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		ISessionSummaryCollection SessionSummaries { get; set; }

		/// <summary>
		/// The filter, if any, that is being applied to the control.
		/// </summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		Predicate<ISessionSummary> SelectedItemsFilter { get; }

		/// <summary>
		/// The label that identifies the currently selected summary item.
		/// </summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		string SummarySessionsLabel { get; }

		/// <summary>
		/// Specifies the visual style to use for the grid 
		/// </summary>
		[DefaultValue( VisualStyle.Standard ), Browsable( true ), Category( "General" ), Description( "Specifies the visual style to use for the grid" )]
		VisualStyle VisualStyle { get; set; }    

		/// <summary>
		/// Called from IUserInterface when a new Summary View is being activated.  This is used to
		/// update the commands in the UI.  Only the active view is able to receive the commands
		/// as they are handled internally.
		/// </summary>
		void ActivateView();

		/// <summary>
		/// Called from IUserInterface when a Summary View is being de-activated.  This is typically
		/// called because a different Summary View is being activated instead.
		/// </summary>
		void DeactivateView();
	}
}
