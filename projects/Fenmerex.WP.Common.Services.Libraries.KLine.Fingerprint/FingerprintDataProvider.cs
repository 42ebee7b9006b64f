/*
 * Builds fixed-width identifiers for the workshop from two sources when the object is constructed:
 * a station number read through the stored procedure usp_WorkshopSettings_Select, and a build
 * number taken from an installed product's version in the registry. Each value is then cut or
 * space-padded to 8 or 10 characters and exposed through read-only properties. Any failed lookup
 * leaves its value empty.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

using Fenmerex.WP.Common.Services.Libraries.KLine.Fingerprint;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

using Trace = System.Diagnostics.Trace;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Fingerprint
{
	public class FingerprintDataProvider : DataProviderBase, Common.Services.Contracts.KLine.Messaging.IKLineFingerprint
	{
		/// <summary>
		/// Both fields start empty and stay empty when a lookup fails, so the formatted properties
		/// then become all spaces rather than null.
		/// </summary>
		private string _stationNumber = string.Empty;
		private string _buildNumber = string.Empty;

		public string RepairShopCode { get; private set; }
		public string CalibrationRepairShopCode { get; private set; }
		public string CalibrationIdentification { get; private set; }
		public string CalibrationSoftwareNumber { get; private set; }
		public string CalibrationEquipmentSWNumber { get; private set; }

		private enum FingerprintSize
		{
			Chars8Format = 8,
			Chars10Format = 10
		}

		public FingerprintDataProvider(string serverName, string databaseName) : base(serverName, databaseName)
		{
			BuildFingerprint();
		}

		/// <summary>
		/// Both lookups must run before the Format calls, which read the fields they fill.
		/// </summary>
		private void BuildFingerprint()
		{
			GetStationNumber();
			GetSoftwareBuild();

			RepairShopCode = FormatStationNumber(FingerprintSize.Chars8Format);
			CalibrationRepairShopCode = FormatStationNumber(FingerprintSize.Chars10Format);
			CalibrationIdentification = FormatStationNumber(FingerprintSize.Chars8Format);
			CalibrationSoftwareNumber = FormatSoftwareBuild();
			CalibrationEquipmentSWNumber = FormatSoftwareBuild();
		}

		/// <summary>
		/// A build of "4567" becomes "4567" followed by four spaces; a longer value keeps only its
		/// first 8 characters.
		/// </summary>
		private string FormatSoftwareBuild()
		{
			return _buildNumber.Length > 8 ? _buildNumber.Substring(0, 8) : _buildNumber.PadRight(8);
		}

		/// <summary>
		/// A station number of "ABCDEFGHIJK" gives "ABCDEFGH" for the 8-character format and
		/// "ABCDEFGHIJ" for the 10-character format.
		/// </summary>
		private string FormatStationNumber(FingerprintSize charFormat)
		{
			// Get First 8 Characters, pad right if not enough chars
			if (charFormat == FingerprintSize.Chars8Format)
				return _stationNumber.Length > 8 ? _stationNumber.Substring(0, 8) : _stationNumber.PadRight(8);
			else // Get first 10 characters, pad right if not enough chars
				return _stationNumber.Length > 10 ? _stationNumber.Substring(0, 10) : _stationNumber.PadRight(10);
		}

		private void GetStationNumber()
		{
			try
			{
                var settings = GetData("usp_WorkshopSettings_Select", (List<SyleliaSqlParameter>)null);
                // Only a single row is used; zero or several rows leave the station number empty
                // and just trace the count.
                if (settings.Rows.Count == 1)
				{
                    // A database NULL arrives as DBNull, whose ToString gives an empty string.
                    _stationNumber = settings.Rows[0]["StationNumber"] != null ? settings.Rows[0]["StationNumber"].ToString() : string.Empty;
				}
				else
				{
					Trace.WriteLine(string.Format("FingerprintDataProvider:FormatStationNumber():Row.Count : {0}", settings.Rows.Count));
				}
			}
			catch (Exception exception)
			{
				Trace.WriteLine(string.Format("FingerprintDataProvider:GetStationNumber():Exception : {0}", exception.Message));
				_stationNumber = string.Empty;
			}
		}

		private void GetSoftwareBuild()
		{
			RegistryKey myKey = null;
			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\WSP Core Applications");
				if (myKey == null)
					return;

				var version = (string)myKey.GetValue("DisplayVersion");
				if (!string.IsNullOrEmpty(version))
				{
					if (version.Length > 0)
					{
						var parts = version.Split('.');
						// Only a four-part version counts: "1.2.3.4567" yields "4567", and any
						// other shape leaves the build empty.
						if (parts.Length == 4)
						{
							_buildNumber = parts[3];
						}
					}
				}
			}
			catch (Exception exception)
			{
				Trace.WriteLine(string.Format("FingerprintDataProvider:GetSoftwareBuild():Exception : {0}", exception.Message));
				_buildNumber = string.Empty;
			}
			finally
			{
				// The key is closed on every path, including the early return when it is missing.
				if (myKey != null)
					myKey.Close();
			}
		}
	}
}
