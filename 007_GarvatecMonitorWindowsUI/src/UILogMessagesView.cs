using Garvatec.Data;
using Garvatec.Monitor;

namespace Garvatec.Monitor.Windows.UI {
	/// <summary>
	/// Specifies a view type for session log message details
	/// </summary>
	public enum LogMessageView : int {
		/// <summary>
		/// The default message view
		/// </summary>
		Default = 0,

		/// <summary>
		/// Shows grouping by severity then caption
		/// </summary>
		BySeverityCaption = 1,

		/// <summary>
		/// Shows grouping by severity then class
		/// </summary>
		BySeverityClass = 2,

		/// <summary>
		/// Shows grouping by class then method
		/// </summary>
		ByClassMethod = 3,
	}

	/// <summary>
	/// Specifies the detail view for a log message
	/// </summary>
	public enum LogMessageDetailView : int {
		/// <summary>
		/// The system default view selection
		/// </summary>
		Default = 0,

		/// <summary>
		/// The log message view
		/// </summary>
		LogMessage = 0,

		/// <summary>
		/// The optional exception details view
		/// </summary>
		Exception = 1,

		/// <summary>
		/// The attached comments details view
		/// </summary>
		Comments = 2,

		/// <summary>
		/// The attached details view
		/// </summary>
		Details = 3,

		/// <summary>
		/// The optional source view
		/// </summary>
		SourceCode = 4,
	}

	/// <summary>
	/// A delegate raised when the user clicks on a command URI
	/// </summary>
	public delegate void LogMessageCommandEventHandler( object sender,
		LogMessageCommandEventArgs e );
}
