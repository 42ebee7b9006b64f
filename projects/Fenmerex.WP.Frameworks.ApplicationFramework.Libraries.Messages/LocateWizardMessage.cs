/*
 * Implements ITachographWizardInfo as a plain settable data holder; the constructor starts it at
 * no tachograph model, every flag false and an empty country.
 */
using System;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Interfaces;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Messages
{
	public sealed class LocateWizardMessage : ITachographWizardInfo
	{
		public LocateWizardMessage()
		{
			Tacho = EnumSupportedTachographModel.None;
			IsDigital = false;
			IsAnalogue = false;
			IsRadioStyle = false;
			HasDilSwitches = false;
			// Country starts empty rather than null, so a freshly built instance never returns
			// null for it.
			Country = string.Empty;

		}
		public Fenmerex.WP.Common.XCut.Enum.EnumSupportedTachographModel Tacho
		{
			get;
			set;
		}
		public bool IsDigital
		{
			get;
			set;
		}
		public bool IsAnalogue
		{
			get;
			set;
		}
		public bool IsRadioStyle
		{
			get;
			set;
		}
		public bool HasDilSwitches
		{
			get;
			set;
		}
		public string Country
		{
			get;
			set;
		}
	}
}
