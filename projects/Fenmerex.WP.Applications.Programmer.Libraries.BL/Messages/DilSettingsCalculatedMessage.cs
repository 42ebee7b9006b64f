/*
 * Carries a DIL calculation's switch flags, K factor and validity as read-only properties for
 * publishing. The second constructor rejects null and reads all three values from an
 * IDILInformation, narrowing KFactor from long to int.
 */
using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Info;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
	public class DilSettingsCalculatedMessage
	{
		public Boolean[] Settings { get { return _settings; } }
		public Int32 KFactor { get { return _kFactor; } }
		public Boolean Valid { get { return _valid; } }

		private Boolean[] _settings;
		private Int32 _kFactor;
		private Boolean _valid;

		public DilSettingsCalculatedMessage(Boolean[] settings, Int32 kFactor, Boolean valid)
		{
				_settings = settings;
				_kFactor = kFactor;
				_valid = valid;
		}

		public DilSettingsCalculatedMessage(IDILInformation theDILInformation)
		{
			if (theDILInformation == null)
			{
				throw new ArgumentNullException("theDILInformation");
			}

			// Keeps the array returned by SwitchSetting rather than a copy.
			_settings = theDILInformation.SwitchSetting;
			_kFactor = (int) theDILInformation.KFactor;
			_valid = theDILInformation.IsValid;
		}
	}
}
