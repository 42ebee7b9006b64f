namespace Fenmerex.WP.Common.XCut.Enum
{
	/// <summary>
	/// App Identification codes
	/// </summary>
	public enum EnumAppCode : byte
	{
		/// <summary>
		/// MK3 Programmer
		/// </summary>
		MK3Programmer,
		/// <summary>
		/// SE5000 Config System
		/// </summary>
		SE5000ConfigSystem,
		/// <summary>
		/// Tachograph Swap
		/// </summary>
		TachographSwap,
		/// <summary>
		/// Sensors
		/// </summary>
		Sensors,
		/// <summary>
		/// Application Sheets
		/// </summary>
		AppSheets,
		/// <summary>
		/// Cross Reference
		/// </summary>
		CrossReference,
		/// <summary>
		/// Workshop Settings
		/// </summary>
		WorkshopSettings,
		/// <summary>
		/// Calibration Application
		/// </summary>
		Calibration,
		/// <summary>
		/// Product Upgrade Application
		/// </summary>
		ProductUpgrade,
		/// <summary>
		/// Taximeter Application
		/// </summary>
		Taximeter,
		/// <summary>
		/// DTCO Config System
		/// </summary>
		DTCO1381ConfigSystem,
        /// <summary>
        /// Bench test 48 Wireless Brake Product
        /// </summary>
        WirelessBrake,
        /// <summary>
        /// Bench test 48 Wireless Rse 5.8Ghz
        /// </summary>
        DsrcRse622,
        /// <summary>
        /// Bench test 48 Wireless RSU
        /// </summary>
        DsrcRse651,
        /// <summary>
        /// Gnss Diagnostic App
        /// </summary>
        Gnss,
        /// <summary>
        /// Wireless Photocell
        /// </summary>
        WirelessPhotocellTest,
		/// <summary>
		/// Power Management
		/// </summary>
		PowerManagement = byte.MaxValue - 2,
		/// <summary>
		/// System
		/// </summary>
		System,
		/// <summary>
		/// None
		/// </summary>
		None,
		App_Optimo_FieldFlash = 16,
		ApplicationHost = 17,
		ApplicationSheet = 18,
		CardAndVUDownloader = 19,
		CloudServiceWorker = 20,
		CrossRef = 21,
		DSRC622 = 22,
		DSRC651 = 23,
		DSRCConfigStation = 24,
		DataLayer = 25,
		FieldFlash = 26,
		Internal = 27,
		PowerManagementIcon = 28,
		SE5000 = 29,
		SE5000CS1381 = 30,
		StsApplication_GNSS = 31,
		Syscan = 32,
		Undefined = 33,
		Diagnostics = 34, 
	}
}
