/*
 * Gives each column of session information a fixed integer value, numbered without gaps from 0 to
 * 50, with None kept apart at -1.
 */
namespace Garvatec.Monitor.Windows.UI {
	/// <summary>
	/// The columns of session information
	/// </summary>
	public enum SessionColumn : int {
		/// <summary>
		/// The values run without gaps from Icon at 0 to CommandLine at 50, so there are 51 real
		/// columns and the only negative member is None.
		/// </summary>
		Icon = 0,
		SessionId = 1,
		ProductName = 2,
		ApplicationName = 3,
		EnvironmentName = 4,
		PromotionLevelName = 5,
		ApplicationVersion = 6,
		ApplicationType = 7,
		ApplicationDescription = 8,
		Caption = 9,
		StatusName = 10,
		TimeZoneCaption = 11,
		StartDt = 12,
		EndDt = 13,
		Duration = 14,
		AgentVersion = 15,
		UserName = 16,
		UserDomainName = 17,
		HostName = 18,
		DnsDomainName = 19,
		IsNew = 20,
		IsComplete = 21,
		HasData = 22,
		MessageCount = 23,
		CriticalMessageCount = 24,
		ErrorMessageCount = 25,
		WarningMessageCount = 26,
		AddedDt = 27,
		UpdatedDt = 28,
		UpdatedUser = 29,
		OsVersion = 30,
		OsServicePack = 31,
		OsCultureName = 32,
		OsArchitecture = 33,
		OsBootMode = 34,
		OsFamilyName = 35,
		OsEditionName = 36,
		OsFullName = 37,
		/// <summary>
		/// This column has its own value, 38, apart from OsFullName at 37 and OsServicePack at 31,
		/// so each can be chosen separately.
		/// </summary>
		OsFullNameWithServicePack = 38,
		RuntimeVersion = 39,
		RuntimeArchitecture = 40,
		CurrentCultureName = 41,
		CurrentUiCultureName = 42,
		MemoryMb = 43,
		Processors = 44,
		UserInteractive = 45,
		TerminalServer = 46,
		ScreenWidth = 47,
		ScreenHeight = 48,
		ColorDepth = 49,
		CommandLine = 50,

		/// <summary>
		/// No session column: a grid column tagged with it is hidden.
		/// </summary>
		None = -1,
	}
}
