/*
 * Reads and clears diagnostic trouble codes on the connected tachograph through a DTC data
 * provider. The settings provider decides how codes are opened, decoded and timestamped. Each
 * operation opens DTC mode inside try/finally and closes it in the finally block, so comms are
 * closed even when an exception or a cancellation ends the work after the open. A failed open
 * raises a communication exception. Built codes go into one shared observable collection exposed
 * through DTCList, and disposal cancels any provider comms still in progress.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Common.XCut.ThreadingExtensions;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;


namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class DTCInformationModel : DisposableObject, IDTCInformationModel
    {
        /// <summary>
        /// Result of the last OpenDTCMode call, shared by both operations.
        /// </summary>
        private bool _commsState;
		/// <summary>
		/// Tacho name id captured at construction and passed to every provider call; TachoNameId,
		/// by contrast, reads the provider afresh on each access.
		/// </summary>
		private readonly string _tachoType = String.Empty;
		private readonly ObservableCollection<IDTCInformation> _dtcList = 
            new ObservableCollection<IDTCInformation>();

		private readonly IDTCDataProvider _theDtcProvider;
		private readonly ISettingsDataProvider _theTachoDataProvider;

		public DTCInformationModel(
            ISettingsDataProvider dataProvider,
			IDTCDataProvider provider)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider", "DTCInformationModel::Constructor() : IDTCDataProvider is null");
            }

			if (dataProvider == null)
			{
				throw new ArgumentNullException("dataProvider", "DTCInformationModel::Constructor() : ISettingsDataProvider is null");
			}

			_theDtcProvider = provider;
	    	_theTachoDataProvider = dataProvider;
			_tachoType = _theTachoDataProvider.CurrentTacographTachoNameId;
        }

        public ObservableCollection<IDTCInformation> DTCList
        {
            get { return _dtcList; }
        }

		public EnumSupportedCountry CurrentCountryId
		{
			get { return _theTachoDataProvider.CurrentCountryId; }
		}
	    public String TachoNameId
	    {
			get { return _theTachoDataProvider.CurrentTacographTachoNameId; }
	    }

        public String VehicleIdentificationNumber { get; private set; }

		public void ClearAllDTCs(CancellationTokenSource cancellationToken)
	    {
			// Checked before the try, so a request cancelled this early never opens DTC mode and
			// never reaches the finally close.
			if (cancellationToken.IsCancellationRequested)
				return;

			try
	        {
				_commsState = _theDtcProvider.OpenDTCMode();
				if (cancellationToken.IsCancellationRequested)
					return;

				if (_commsState)
				{
					// For the tacho named "Smartach" a summary is read before the clear; other
					// tachos are cleared directly.
					if (_tachoType == "Smartach")
					{
						_theDtcProvider.GetDTCSummary(_tachoType);
					}
					_theDtcProvider.ClearAllDTCs(_tachoType);
				}
				else
				{
					var info = new SyleliaAppExtendedExceptionInfo();

					throw new SyleliaCommunicationException(
						"DTCInformationModel::ClearAllDTCs() : OpenDTCMode = false", EnumErrorCode.SYLELIA_ERROR_COMMS_ID, info);
				}
	        }
	        finally
	        {
                CloseDTCComms();
	        }
	    }

	    /// <summary>
	    /// Left-pads to two digits, so "5" becomes "05" while "12" and longer strings are
	    /// unchanged.
	    /// </summary>
	    private String PadValue(String val)
	    {
		    return val.PadLeft(2, '0');
	    }
        
		/// <summary>
		/// Returns null on cancel, on zero faults or on an empty status list; otherwise returns the
		/// shared list, which is cleared and refilled on each call that reaches the fault loop.
		/// </summary>
		public ObservableCollection<IDTCInformation> BuildDTCList(CancellationTokenSource token)
		{
			if (token.IsCancellationRequested)
				return null;

			DTCInformation.DTCCodeFormat dtcFormat = DTCInformation.DTCCodeFormat.QUARIREX_DIGITAL_2014;
			
			try
			{
				// US digital tachographs open DTC mode with the true argument; every other country
				// and model combination uses the default open.
				if ((_theTachoDataProvider.CurrentCountryId == EnumSupportedCountry.SYLELIA_LABELS_UNITED_STATES) && 
							(_theTachoDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.TACHO_DIGITAL))
				{
					_commsState = _theDtcProvider.OpenDTCMode(true);
				}
				else
				{
					_commsState = _theDtcProvider.OpenDTCMode();
				}
				if (_commsState)
				{
					// For US tachographs the VIN is read while comms are open and kept in
					// VehicleIdentificationNumber; otherwise the property keeps whatever value it
					// had.
					if (_theTachoDataProvider.CurrentCountryId == EnumSupportedCountry.SYLELIA_LABELS_UNITED_STATES)
					{
						VehicleIdentificationNumber = _theDtcProvider.GetVinFromTacho(_theTachoDataProvider.CurrentTacograph.TachoNameId);
					}

					// total sets how many codes the loop reads; entries of
					// StatusList.ListOfDTCAndStatus are taken at indexes 0 to total-1.
					int total = _theDtcProvider.GetDTCSummary(_tachoType);

					if (token.IsCancellationRequested)
						return null;
					

					if (total <= 0)
						return null;

					if (_theDtcProvider.StatusList.ListOfDTCAndStatus.Length <= 0)
						return null;
					// The format starts as QUARIREX_DIGITAL_2014 and stays so for tachographs that
					// are neither analogue radio-style nor digital. Analogue radio-style gives
					// CALIFORNIA. Digital gives QUARIREX_DIGITAL_2014 for the smart reader and
					// QUARIREX_DIGITAL otherwise.
					if (_theTachoDataProvider.CurrentTachographIsAnalogue && _theTachoDataProvider.CurrentTachographIsRadioStyle)
					{
						dtcFormat = DTCInformation.DTCCodeFormat.CALIFORNIA;
					}
					else if (_theTachoDataProvider.CurrentTachographIsDigital)
					{
						dtcFormat = _theTachoDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.TACHO_SMART_READER ? 
																DTCInformation.DTCCodeFormat.QUARIREX_DIGITAL_2014: 
																DTCInformation.DTCCodeFormat.QUARIREX_DIGITAL;
					}

					if (token.IsCancellationRequested)
						return null;

					// Cleared only after every early-return check has passed, so a null return
					// before this point leaves the previous contents intact, while a cancel inside
					// the loop leaves the list partly filled.
					_dtcList.Clear();

					for (int i = 0; i < total; i++)
					{
						if (token.IsCancellationRequested)
							return null;
						
						DTCSummaryInfo.DTCCodeStatus dtcInfo =
							_theDtcProvider.StatusList.ListOfDTCAndStatus[i];


						IDTCInformation currentDtc;

					// Smart reader codes are built from the code bytes alone, and US V2.5/V2.6
					// codes also carry the tacho model. All other tachos fetch a per-code detail
					// record for an occurrence count and a timestamp.
					if (_theTachoDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.TACHO_SMART_READER)
					{
						currentDtc = new DTCInformation(
							BitConverter.GetBytes(dtcInfo.groupOfDTC),
							dtcFormat);
					}
					else if ((_theTachoDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.TACHO_V2_5_OEM_US) ||
							 (_theTachoDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.TACHO_V2_6_OEM_US) ||
							 (_theTachoDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.TACHO_V2_5_US)||
							 (_theTachoDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.TACHO_V2_6_US))
					{
						currentDtc = new DTCInformation(
							BitConverter.GetBytes(dtcInfo.groupOfDTC),
							dtcFormat,
							_theTachoDataProvider.CurrentTacographTachoId);
					}
					else
					{
						// One extra provider request per code; a zero count means no timestamp is
						// attached.
						DTCSummaryInfo getDTCDetail = _theDtcProvider.GetDTCDetail(_tachoType, dtcInfo.groupOfDTC);
						if (getDTCDetail.count == 0)
						{
							currentDtc = new DTCInformation(
								BitConverter.GetBytes(dtcInfo.groupOfDTC),
								dtcFormat);
						}
						else
						{
							var datetimefmt = new DateTimeConversion();
							// The date separator comes from the culture lookup. The string runs
							// day, month, year, then hh:mm:ss, with day, month and time parts
							// padded to two digits and the year left as given.
							string separator = datetimefmt.GetValueForCulture("S");
							string fmt = PadValue(getDTCDetail.days.ToString()) + separator +
												PadValue(getDTCDetail.months.ToString()) + separator + getDTCDetail.years +
												" " +
												PadValue(getDTCDetail.hours.ToString()) + ":" +
												PadValue(getDTCDetail.minutes.ToString()) + ":" +
												PadValue(getDTCDetail.seconds.ToString());
							currentDtc = new DTCInformation(
								BitConverter.GetBytes(dtcInfo.groupOfDTC), dtcFormat,
                            getDTCDetail.count, fmt);
						}
					}
						_dtcList.Add(currentDtc);
					}
				}
				else
				{
					var info = new SyleliaAppExtendedExceptionInfo();

					throw new SyleliaCommunicationException(
						"DTCInformationModel::BuildListOfDTCs() : OpenDTCMode = false", EnumErrorCode.SYLELIA_ERROR_COMMS_ID, info);
				}

			}
			finally
			{
				CloseDTCComms();
			}

			return _dtcList;
		}


        public void CloseDTCComms()
        {
			// Closes using the tacho name captured at construction.
			_theDtcProvider.CloseDTCMode(_tachoType);
        }

		protected override void DisposeOfManagedObjects()
		{
			// Provider comms are cancelled before the base disposal runs.
			_theDtcProvider.CancelComms();
			base.DisposeOfManagedObjects();
		}

		protected override void DisposeOfUnmanagedObjects()
		{
			base.DisposeOfUnmanagedObjects();
		}
	}

}
