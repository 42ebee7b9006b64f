/*
 * A wizard page view model that reads diagnostic trouble codes through the model on a background
 * worker and shows them two per page. The wizard's Next and Previous buttons page through them,
 * clearing the codes re-reads them, and a DigiPrint press writes them through XmlBuilder. Both
 * workers share one cancellation token source and one completion handler, which fills the paged
 * collection from the full list in _initialList. The constructor creates the workers, Populate
 * starts a read, and deactivation cancels the token, disposes both workers and disposes the model.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using DataCaptureForThirdParty;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
	public class DTCInformationViewModel : PageViewModel, IDTCInformationViewModel,IHandle<DigiPrintPressedMessage>
	{
		#region PrivateFields

		/// <summary>
		/// Reads, clears and supplies tachograph details; it is disposed when the page is
		/// deactivated.
		/// </summary>
		readonly IDTCInformationModel _model;
		PaginatedObservableCollection<IDTCInformation> _options;
		/// <summary>
		/// The full list from the last read, or null before a read or after one that found no
		/// codes; the XML results file is built from it.
		/// </summary>
		ObservableCollection<IDTCInformation> _initialList;
		BackgroundWorker _getDTCList;
		BackgroundWorker _clearDTCList;
		/// <summary>
		/// Shared by both workers and passed to the model calls so that leaving the page stops a
		/// read or clear in progress.
		/// </summary>
		CancellationTokenSource _cancellationToken;
		string _showNoDTCsFound = ItemCollapsed;
		string _showMainText = ItemVisible;
		string _gridColumnHeader1;
		/// <summary>
		/// Captured on the constructing thread and copied onto the worker thread in
		/// GetDTCListDoWork.
		/// </summary>
		private readonly CultureInfo _ci = Thread.CurrentThread.CurrentCulture;
		#endregion

		#region PublicFields

		public PaginatedObservableCollection<IDTCInformation> Options
		{
			get { return _options; }
			set
			{
				_options = value;
				NotifyOfPropertyChange(() => Options);
			}
		}

		public string ShowNoDTCsFound
		{
			get { return _showNoDTCsFound; }
			set
			{
				_showNoDTCsFound = value;
				NotifyOfPropertyChange(() => ShowNoDTCsFound);
			}
		}

		public string ShowMainText
		{
			get { return _showMainText; }
			set
			{
				_showMainText = value;
				NotifyOfPropertyChange(() => ShowMainText);
			}
		}

		public string GridColumnHeader1
		{
			get { return _gridColumnHeader1; }
			set
			{
				_gridColumnHeader1 = value;
				NotifyOfPropertyChange(() => GridColumnHeader1);
			}
		}
		#endregion

		#region Constant Fields

		const string ItemCollapsed = "Collapsed";
		const string ItemVisible = "Visible";
		const string ItemHidden = "Hidden";
		#endregion

		#region Constructor

		public DTCInformationViewModel(IDTCInformationModel model)
		{
			// Creates the token and both workers, but starts neither of them.
			if (model == null) throw new ArgumentNullException(nameof(model));

			_model = model;
			Description = WPResources.DTC;
			GridColumnHeader1 = WPResources.DTC;
			ConfigureBackgroundWorker();
			ShowMainText = ItemCollapsed;
			ShowNoDTCsFound = ItemCollapsed;
			// Next stays disabled until a read produces more than one page.
			CanNext = false;
		}
		#endregion

		#region Public Methods

		public override void Populate()
		{
			// A token cancelled when the page was last left is replaced before a new read.
			if (_cancellationToken.IsCancellationRequested)
				_cancellationToken = new CancellationTokenSource();
			// A read starts only when no list is held, so returning to a page that already shows
			// codes does not re-read them.
			if (_initialList == null)
				RunGetDTCListThread();
		}
		#endregion

		#region Protected methods

		protected override Task OnActivateAsync(CancellationToken cancellationToken)
		{
			// The subscription lets HandleAsync receive DigiPrintPressedMessage while the page is
			// active.
			EA.Subscribe(this);
			if (_model.CurrentCountryId == EnumSupportedCountry.India)
			{
				EA.Publish(new DigiPrintEnableMessage(true));
				CanDigiPrint = true;
			}

			return base.OnActivateAsync(cancellationToken);
		}

		protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
		{
			try
			{
				// The completion handler may already have disposed the token, so that exception is
				// ignored here.
				_cancellationToken.Cancel();
			}
			catch (ObjectDisposedException)
			{
			}
			DisposeThread(_getDTCList);
			DisposeThread(_clearDTCList);
			// DigiPrint is disabled on leaving whatever the country, so it is never left on for
			// the next page.
			EA.Publish(new DigiPrintEnableMessage(false));
			EA.Unsubscribe(this);
			_model.Dispose();
			return base.OnDeactivateAsync(close, cancellationToken);
		}
		#endregion

		#region Public Methods

		public override bool CanWizardMoveForward()
		{
			if (Options != null)
			{
				// Next shows the next page of codes and keeps the wizard here; CanNext is false on
				// the last page, and the result is true only once past it.
				if (!(Options.CurrentPage + 1 > Options.TotalPages))
				{
					Options.CurrentPage++;
					NotifyOfPropertyChange(() => Options);
					CanPrevious = true;
				}
				// For example, with TotalPages 3 and CurrentPage 0, CurrentPage becomes 1, CanNext
				// is 2 < 3, which is true, and the method returns false.
				CanNext = Options.CurrentPage + 1 < Options.TotalPages;
				ParentRefresh();
				return Options.CurrentPage >= Options.TotalPages;
			}

			return false;
		}

		public override bool CanWizardMoveBackwards()
		{
			if (Options != null)
			{
				// This method always returns false, so Previous only steps back a page and never
				// leaves this page; on page 0 it just turns Previous off.
				if (!(Options.CurrentPage - 1 < 0))
				{
					Options.CurrentPage--;
					NotifyOfPropertyChange(() => Options);
					CanNext = true;
				}
				CanPrevious = Options.CurrentPage > 0;
				ParentRefresh();
				return false;
			}
			return false;
		}
		#endregion

		#region PrivateMethods

		void ConfigureBackgroundWorker()
		{
			if (_cancellationToken == null)
				_cancellationToken = new CancellationTokenSource();

            if (_getDTCList == null)
            {
                _getDTCList = new BackgroundWorker { WorkerSupportsCancellation = true };
                _getDTCList.DoWork += GetDTCListDoWork;
                _getDTCList.RunWorkerCompleted += GetDTCListRunWorkerCompleted;
            }
			
            if (_clearDTCList == null)
            {
                _clearDTCList = new BackgroundWorker { WorkerSupportsCancellation = true };
                _clearDTCList.DoWork += ClearDTCListDoWork;
                // Handlers run in the order they were added, so a clear is followed by a fresh
                // read on the same thread and finishes in the shared completion handler.
                _clearDTCList.DoWork += GetDTCListDoWork;
                _clearDTCList.RunWorkerCompleted += GetDTCListRunWorkerCompleted;
            }
		}

		void RunGetDTCListThread()
		{
			// On the first call the worker is only created, not started; a call made while a run
			// is busy cancels that run instead of starting another.
			if (_getDTCList == null)
			{
				ConfigureBackgroundWorker();
			}
			else
			{
				if (_getDTCList.IsBusy)
					_getDTCList.CancelAsync();
				else
					_getDTCList.RunWorkerAsync();
			}
		}

		void GetDTCListDoWork(object sender, DoWorkEventArgs e)
		{
			EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait,false));
            Thread.CurrentThread.CurrentUICulture = _ci;
            Thread.CurrentThread.CurrentCulture = _ci;
			// The busy indicator is switched off only in the completion handler when the read was
			// not cancelled.
			_initialList = _model.BuildDTCList(_cancellationToken);
		}

		void GetDTCListRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				Trace.WriteLine("GetDTCListRunWorkerCompleted EventArgs error = " + e.Error.Message);
				_cancellationToken.Dispose();
				var thread = sender as BackgroundWorker;
				DisposeThread(thread);
				// The token and worker are released before the rethrow, so the error escapes from
				// the completed event.
				throw e.Error;
			}

			// When cancelled (the page was left), the read has closed its own DTC comms and the
			// model is disposed, so only the token is released. The displayed list, the flags and
			// the busy indicator are left as they were.
			if (_cancellationToken.IsCancellationRequested)
			{
				_cancellationToken.Dispose();
			}
			else
			{
				var thread = sender as BackgroundWorker;
				DisposeThread(thread);

				Options?.Clear();

				if (_initialList != null)
				{
				    // The new collection is filled through the field and announced once by the
				    // notification further down, not once per item.
				    Options = null;

				    if (_initialList.Count == 0)
					{
						// Clearing the empty list lets the next Populate read again.
						_initialList = null;
						ShowNoDTCsFound = ItemVisible;
						ShowMainText = ItemCollapsed;
						CanNext = false;
					}
					else
					{
						ShowMainText = ItemVisible;
						ShowNoDTCsFound = ItemCollapsed;
						_options = new PaginatedObservableCollection<IDTCInformation> { PageSize = 2 };
						foreach (var ci in _initialList)
						{
							_options.Add(ci);
						}

						// With PageSize 2, three codes need more than one page; two codes or fewer
						// fit on one page, so both buttons are off.
						if (_initialList.Count > _options.PageSize)
						{
							CanNext = _options.CurrentPage < _options.TotalPages - 1;
							CanPrevious = _options.CurrentPage > 0;
						}
						else
						{
							CanNext = false;
							CanPrevious = false;
						}
					}
				}
				else
				{
					ShowNoDTCsFound = ItemVisible;
					ShowMainText = ItemCollapsed;
					CanNext = false;

				}
				NotifyOfPropertyChange(() => Options);
				EA.Publish(new WizardContentBusyIndicatorMessage(false,null,false));
                ParentRefresh();
			}
		}

		void RunClearDTCListThread()
		{
			if (_clearDTCList == null)
			{
				ConfigureBackgroundWorker();
			}
			else
			{
				if (_clearDTCList.IsBusy)
					_clearDTCList.CancelAsync();
				else
					_clearDTCList.RunWorkerAsync();
			}
		}

		void ClearDTCListDoWork(object sender, DoWorkEventArgs e)
		{
			var startTime = DateTime.Now;

			EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.DtcsCleared + ", " + WPResources.WPScanning,false));
			// Hidden, unlike Collapsed, hides the codes during the clear and the re-read.
			ShowMainText = ItemHidden;

			// The wait below tops up the time since startTime to 2500 ms: a clear that took 900 ms
			// waits 1600 ms, and one that took 3000 ms waits 0.
			_model.ClearAllDTCs(_cancellationToken);

			// MK3 needs time to go from Acknowledged to Running before we re-read
			// -> add the diff between the minimum delay and time spent (this will stop a rapid re-enquiry spamming the MK3)
			Task.Delay(Math.Max(0, 2500 - (int)(DateTime.Now - startTime).TotalMilliseconds)).Wait();
		}

		void DisposeThread(BackgroundWorker thread)
		{
			// Accepts null; a busy worker is asked to cancel before it is disposed.
			if (thread != null)
			{
				if (thread.IsBusy)
					thread.CancelAsync();
				thread.Dispose();
			}
		}
		#endregion

        public void ClearDTCList()
        {
            // Runs the clear followed by the re-read, as wired in ConfigureBackgroundWorker.
            RunClearDTCListThread();
        }

        private void CreateXMLResultsFile()
        {
            XmlBuilder.CreateNew(XmlBuilder.ProcessName.DigiPrintClear);

            // The tachograph name and VIN are written before the null check, so they appear even
            // when no codes are held.
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.DigiPrintClear, "TCO", _model.TachoNameId);
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.DigiPrintClear, "C11", _model.VehicleIdentificationNumber);

            if (_initialList == null)
                return;

            byte dtcCount = 0;
            // Each code gets a numbered key of at least two digits, such as E01 for the first and
            // E12 for the twelfth.
            foreach (IDTCInformation dtcInformation in _initialList)
            {
                dtcCount++;
                XmlBuilder.AddIxladexDTCParameter("E" + dtcCount.ToString("00"), dtcInformation.DTCCode, dtcInformation.DTCDescription, dtcInformation.InstanceCount, dtcInformation.LastInstance);
            }
        }

        public Task HandleAsync(DigiPrintPressedMessage message, CancellationToken cancellationToken)
        {
            // The file is built synchronously and the returned task is already complete.
            CreateXMLResultsFile();

            return Task.CompletedTask;
        }
    }
}
