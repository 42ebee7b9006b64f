/*
 * Converts a W factor into DIL switch positions and a rounded K factor for the tacho named by the
 * settings provider, and can publish the result as a message. DILcalculate picks the formula by
 * tacho name and pulser type and computes an integer DIL value. setDIL then validates that value
 * and spreads its low ten bits over switches 1 to 10. The 8300 pulser type is kept in an instance
 * field that each 8300 call sets, so setDIL reads the value chosen by the same call.
 */
using System;
using Fenmerex.WP.Applications.Programmer.Libraries.DA;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Info;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
	public class DilHandlerModel : IDILHandlerModel
	{
		private const Byte PULSER_8 = 1;
		private const Byte PULSER_2 = 2;
		private const Byte DIL10 = 0;

		/// <summary>
		/// Holds 11 switch flags; setDIL writes indexes 1 to 10, leaving index 0 false. IsValid
		/// starts false and is set only by the calculation branches.
		/// </summary>
		private class DILInformation : IDILInformation
		{
			private bool myValidFlag;
			private long myKFactor;
			private bool[] mySwitchSetting;

			public DILInformation(int numberOfSwitches)
			{
				if (numberOfSwitches < 1)
				{
					throw new ArgumentOutOfRangeException("numberOfSwitches");
				}

				myValidFlag = false;
				myKFactor = 0;
				mySwitchSetting = new bool[numberOfSwitches];
			}

			#region IDILInformation Members

			public bool IsValid
			{
				get { return myValidFlag; }
				set { myValidFlag = value; }
			}

			public long KFactor
			{
				get { return myKFactor; }
				set { myKFactor = value; }
			}

			public bool[] SwitchSetting
			{
				get { return mySwitchSetting; }
				set { mySwitchSetting = value; }
			}
			
			#endregion
		}
		
		public IDILInformation DILcalculate(
			ISettingsDataProvider dataProvider,
			long wfactor,
			bool raiseMessage)
		{
			String tacho = dataProvider.CurrentTacographTachoNameId;

			// Only 8300 updates the pulser type: 2000 pulses per rev selects PULSER_2 and any
			// other value selects PULSER_8. Other tachos leave the field as it was, and it starts
			// as PULSER_8.
			if (String.Compare(tacho, "8300", false) == 0)
			{
				myPulsertype = dataProvider.CurrentSensorPulsesPerRev() == Fenmerex.WP.Common.XCut.Enum.EnumSupportedSensorPulsesPerRevType.PULSES_PER_REV_2000
																											? PULSER_2 : PULSER_8;
			}
		
			DILInformation result = new DILInformation(11);
			Int64 l_temp;
			Int16 dilval;
			Byte mode;
			
			switch (tacho)
			{
				case "1318":
				case "8400":
				{
					
					if ((wfactor < 2395) || (wfactor > 24804)) 
					{
						result.IsValid = false;
					}
					else
					{
						if ((wfactor <= 2399) && (wfactor >= 2395)) wfactor = 2400;// Adjust for WPT disagreements

						// Worked case: wfactor 8000 gives 41920000/16001 = 2619, rounded to 262,
						// and KFactor is (20960000/262 + 5)/10 = 8000. The range ends map to DIL
						// 873 at 2400 and 85 at 24804, the bounds setDIL checks.
						l_temp = 41920000 / (wfactor * 2 + 1);
						l_temp = (l_temp + 5) / 10;
						dilval = (Int16)l_temp;
				  
						result.KFactor = (20960000 / (Int32)dilval + 5) / 10;
						result.IsValid = true;
						mode = DIL10;
						setDIL(result, dilval, mode, tacho, wfactor);	
					}
				}
				break;

				case "8300":
				{
					if (myPulsertype == PULSER_8)
					{
						if ((wfactor < 2395) || (wfactor > 24804))
						{
							result.IsValid = false;
						}
						else
						{
							if ((wfactor <= 2399) && (wfactor >= 2395)) wfactor = 2400;// Adjust for disagreements

							l_temp = 41920000 / (wfactor * 2 + 1);
							l_temp = (l_temp + 5) / 10;
							dilval = (Int16) l_temp;

							result.KFactor = (20960000 / (Int32) dilval + 5) / 10;
							result.IsValid = true;
							mode = DIL10;
							setDIL(result, dilval, mode, tacho, wfactor);
						}
					}
					else
					{
						if ((wfactor < 680) || (wfactor > 2394))// Out of range
						{
							result.IsValid = false;
						}
						else
						{
							// Worked case: wfactor 2000 gives 4440000/4001 = 1109, rounded to 111;
							// DIL is 111 - 92 = 19 and KFactor is (2220000/111 + 5)/10 = 2000.
							// Below 1258 the offset is +697 instead.
							l_temp = 4440000/(wfactor*2 + 1);
							l_temp = (l_temp + 5)/10;

							if (wfactor < 1258)
							{
								dilval = (Int16) (l_temp + 697);
							}
							else
							{
								dilval = (Int16) (l_temp - 92); // 1258-2394
							}
							
							result.KFactor = (2220000 / l_temp + 5) / 10;
							result.IsValid = true;
							mode = DIL10;
							setDIL(result, dilval, mode, tacho, wfactor);
						}
						
					}
				}
				break;
					 
				default:
				{
					// Unknown tacho names echo the W factor as KFactor and return IsValid false
					// with all switches off.
					result.KFactor = wfactor;
				}
				break;
			}

			if (raiseMessage)
			{
				DilSettingsCalculatedMessage theMessage = 
					new DilSettingsCalculatedMessage(result);
			
				// The published message carries the result's switch array, KFactor and IsValid.
				EA.Publish(theMessage);
			}

			return result;
		}

		private Byte myPulsertype = (Byte)PULSER_8;

		private void setDIL(DILInformation theDILSetting,
							Int16 dilval,
							Byte mode,
							String tacho,
							Int64 wfactor)
		{

			switch (tacho)
			{
				case "1318":
				case "8400":
				{
					if (((dilval < 85) || (dilval > 873)) && (mode == DIL10))
					{
						//Error
						theDILSetting.IsValid = false;
					}
					else
					{
						theDILSetting.IsValid = true;
						// Mask 1 maps to switch 1 and 0x200 to switch 10; for DIL 262 (0x106)
						// switches 2, 3 and 9 are on.
						for (Int16 mask = 1, i = 1; mask <= 0x200; mask <<= 1, i++)
						{
							if ((dilval & mask) != 0)
								theDILSetting.SwitchSetting[i] = true;
							else
								theDILSetting.SwitchSetting[i] = false;
						}
					}
				}
				break;

				case "8300":
				{
					// The 8300 branches recheck the W factor range instead of the DIL value. They
					// set switches without touching IsValid, which the caller has already set to
					// true.
					if (myPulsertype == PULSER_2)
					{
						if ((wfactor < 680) || (wfactor > 2394))// Out of range
						{
							theDILSetting.IsValid = false;
						}
						else
						{
							for (Int16 mask = 1, i = 1; mask <= 0x200; mask <<= 1, i++)
							{
								if ((dilval & mask) != 0)
									theDILSetting.SwitchSetting[i] = true;
								else
									theDILSetting.SwitchSetting[i] = false;
							}
						}
					}
					else
					{
						if ((wfactor <= 2399) || (wfactor >= 24805))
						{
							theDILSetting.IsValid = false;
						}
						else
						{
							for (Int16 mask = 1, i = 1; mask <= 0x200; mask <<= 1, i++)
							{
								if ((dilval & mask) != 0)
									theDILSetting.SwitchSetting[i] = true;
								else
									theDILSetting.SwitchSetting[i] = false;
							}
						}
					}
				}
				break;
			}
		}
	}
}
