/*
 * Lists the stored swap data that can be written to the connected tachograph, with one button per
 * supported source model, and writes the chosen set on a background task. Populate asks the swap
 * database for the entries available for the connected tachograph's version id. SetHasSwapData
 * then maps each entry to a version-id field and a Has…Data flag that the view binds to. Each
 * button method passes its field and its model to WriteSelectedTachoData. That method records the
 * source model on the shared model, shows the busy indicator and runs DoWrite on a worker thread.
 * A successful write stores the returned faults on the model, enables Next and auto-advances the
 * wizard.
 */
namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.ViewModels.Pages
{
    using BL.Interfaces;
    using Common.Attributes;
    using Common.XCut;
    using Common.XCut.Enum;
    using Common.XCut.Messages;
    using Frameworks.WizardFramework.Libraries.Messages;
    using Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Resources.Properties;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using System.Windows;
    using Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
    using Common.Helpers.CaliburnMicroExtensions;

    public class SwapSelectDataForWritePageViewModel : PageViewModel
    {
        private readonly ITachoSwapModel model;
        /// <summary>
        /// Filled by Populate. Item1 is a stored tachograph version id and Item2 is the model that
        /// data came from.
        /// </summary>
        private IList<Tuple<ushort, EnumSupportedTachographModel>> availableTachoSwapData;
        /// <summary>
        /// In this class the flags only go from false to true in SetHasSwapData, so calling
        /// Populate again never hides a button that was already shown.
        /// </summary>
        private bool hasSre2400Data;
        private bool hasSre2200Data;
        private bool hasActiaData;
        private bool hasQuarirex1381Data;
        private bool hasQuarirex13811CData;
        private bool hasQuarirex1324Data;
        private bool hasEfkonData;
        private bool hasSreSe5000Data;
        private bool hasSreSe50001cData;
        private bool hasSreSmart_2Data;

        private Visibility writeActionWaitIndicatorVisibility;
        private bool writeSucceeded;
        /// <summary>
        /// Each version id stays 0 until SetHasSwapData finds an entry for its model, so a button
        /// method called without matching data passes 0.
        /// </summary>
        private ushort sre2400TachoVersionId = 0;
        private ushort sre2200TachoVersionId = 0;
        private ushort actiaTachoVersionId = 0;
        private ushort quarirex1381TachoVersionId = 0;
        private ushort quarirex1381_1CTachoVersionId = 0;
        private ushort quarirex1324TachoVersionId = 0;
        private ushort efkonTachoVersionId = 0;
        private ushort sreSe5000TachoVersionId = 0;
        private ushort sreSE5000_ConnektTachoVersionId = 0;
        private ushort sreSmart_2TachoVersionId = 0;

        public SwapSelectDataForWritePageViewModel(ITachoSwapModel model)
        {
            this.model = model;
            ConnectedTacho =
                string.Format(WPResources.YouAreConnectedToAnTachograph, model.ConnectedTachoName);
            Description = WPResources.TachoSwap;

            CanCancel = true;
            // Going back is disabled on this page, and Next waits for a successful write.
            CanPrevious = false;
            CanNext = false;
            CanFinish = true;
            // The home button takes the wizard's unspecified-next-page action.
            HomeButtonAction = EnumHomeButtonAction.InvokeUnspecifiedNextPage;
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            WriteActionWaitIndicatorVisibility = Visibility.Collapsed;
        }

        public string ConnectedTacho { get; private set; }

        /// <summary>
        /// Each Has…Data property is virtual with a protected setter, so a subclass can override or
        /// set the flags. The setter raises change notification for the view.
        /// </summary>
        public virtual bool HasSre2400Data
        {
            get => hasSre2400Data;
            protected set
            {
                hasSre2400Data = value;
                NotifyOfPropertyChange(() => HasSre2400Data);
            }
        }

        public virtual bool HasSre2200Data
        {
            get => hasSre2200Data;
            protected set
            {
                hasSre2200Data = value;
                NotifyOfPropertyChange(() => HasSre2200Data);
            }
        }

        public virtual bool HasActiaData
        {
            get => hasActiaData;
            protected set
            {
                hasActiaData = value;
                NotifyOfPropertyChange(() => HasActiaData);
            }
        }

        public virtual bool HasQuarirex1381Data
        {
            get => hasQuarirex1381Data;
            protected set
            {
                hasQuarirex1381Data = value;
                NotifyOfPropertyChange(() => HasQuarirex1381Data);
            }
        }

        public virtual bool HasQuarirex13811CData
        {
            get => hasQuarirex13811CData;
            protected set
            {
                hasQuarirex13811CData = value;
                NotifyOfPropertyChange(() => HasQuarirex13811CData);
            }
        }

        public virtual bool HasQuarirex1324Data
        {
            get => hasQuarirex1324Data;
            protected set
            {
                hasQuarirex1324Data = value;
                NotifyOfPropertyChange(() => HasQuarirex1324Data);
            }
        }

        public virtual bool HasEfkonData
        {
            get => hasEfkonData;
            protected set
            {
                hasEfkonData = value;
                NotifyOfPropertyChange(() => HasEfkonData);
            }
        }

        public virtual bool HasSreSe5000Data
        {
            get => hasSreSe5000Data;
            protected set
            {
                hasSreSe5000Data = value;
                NotifyOfPropertyChange(() => HasSreSe5000Data);
            }
        }

        public virtual bool HasSreSe50001cData
        {
            get => hasSreSe50001cData;
            protected set
            {
                hasSreSe50001cData = value;
                NotifyOfPropertyChange(() => HasSreSe50001cData);
            }
        }

        public virtual bool HasSreSmart_2Data
        {
            get => hasSreSmart_2Data;
            protected set
            {
                hasSreSmart_2Data = value;
                NotifyOfPropertyChange(() => HasSreSmart_2Data);
            }
        }

        public override void Populate()
        {
            // The base page is populated before the stored data is queried.
            base.Populate();
            // The query is keyed by the version id of the tachograph currently connected, not by
            // the source model.
            availableTachoSwapData = model.Swap.SwapDb.GetAvailableStoredTachoVersionSwapData(model.Swap.TachoProvider
                .ConnectedTacho.TachoVersionId);
            SetHasSwapData();
        }

        private void SetHasSwapData()
        {
            // An empty list changes nothing. Models without a case here are ignored. If two
            // entries share a model, the later one wins: SE5000 entries with ids 5 then 7 leave
            // sreSe5000TachoVersionId at 7.
            foreach (var s in availableTachoSwapData)
            {
                switch (s.Item2)
                {
                    case EnumSupportedTachographModel.FenmerexSE5000:
                        sreSe5000TachoVersionId = s.Item1;
                        HasSreSe5000Data = true;
                        break;
                    case EnumSupportedTachographModel.SmartTachographV2_1:
                        sreSmart_2TachoVersionId = s.Item1;
                        HasSreSmart_2Data = true;
                        break;
                    case EnumSupportedTachographModel.SE5000Connekt:
                        sreSE5000_ConnektTachoVersionId = s.Item1;
                        HasSreSe50001cData = true;
                        break;

                    case EnumSupportedTachographModel.FenmerexSE4000_2400_2410_FMSN4:
                        sre2400TachoVersionId = s.Item1;
                        HasSre2400Data = true;
                        break;

                    case EnumSupportedTachographModel.FenmerexSE4000_2200:
                        sre2200TachoVersionId = s.Item1;
                        HasSre2200Data = true;
                        break;

                    case EnumSupportedTachographModel.IvecoActiaDTCO1381:
                        actiaTachoVersionId = s.Item1;
                        HasActiaData = true;
                        break;

                    case EnumSupportedTachographModel.SiemensQUARIREX1381_DT12:
                        quarirex1381TachoVersionId = s.Item1;
                        HasQuarirex1381Data = true;
                        break;

                    case EnumSupportedTachographModel.SiemensQUARIREX1381_DT11_1C:
                        quarirex1381_1CTachoVersionId = s.Item1;
                        HasQuarirex13811CData = true;
                        break;

                    // The DT11 entry fills the Quarirex1324 slot. Quarirex1324() writes it back under DT11,
                    // so these two must change together.
                    case EnumSupportedTachographModel.SiemensQUARIREX1381_DT11:
                        quarirex1324TachoVersionId = s.Item1;
                        HasQuarirex1324Data = true;
                        break;

                    case EnumSupportedTachographModel.EFKON_MTCO4235LAD:
                        efkonTachoVersionId = s.Item1;
                        HasEfkonData = true;
                        break;
                }
            }
        }

        public string ConnectedTachoName { get; private set; }

        /// <summary>
        /// Each button method below sends the version id stored for a model together with the same
        /// model its case in SetHasSwapData matched.
        /// </summary>
        public void Sre2400()
        {
            WriteSelectedTachoData(sre2400TachoVersionId,
                EnumSupportedTachographModel.FenmerexSE4000_2400_2410_FMSN4);
        }

        public void Sre2200()
        {
            WriteSelectedTachoData(sre2200TachoVersionId,
                EnumSupportedTachographModel.FenmerexSE4000_2200);
        }

        public void Actia()
        {
            WriteSelectedTachoData(actiaTachoVersionId, EnumSupportedTachographModel.IvecoActiaDTCO1381);
        }

        public void Quarirex1381()
        {
            WriteSelectedTachoData(quarirex1381TachoVersionId,
                EnumSupportedTachographModel.SiemensQUARIREX1381_DT12);
        }

        public void Quarirex1381_1C()
        {
            WriteSelectedTachoData(quarirex1381_1CTachoVersionId,
                EnumSupportedTachographModel.SiemensQUARIREX1381_DT11_1C);
        }

        public void Quarirex1324()
        {
            WriteSelectedTachoData(quarirex1324TachoVersionId,
                EnumSupportedTachographModel.SiemensQUARIREX1381_DT11);
        }

        public void Efkon()
        {
            WriteSelectedTachoData(efkonTachoVersionId,
                EnumSupportedTachographModel.EFKON_MTCO4235LAD);
        }

        public void SreSe5000()
        {
            WriteSelectedTachoData(sreSe5000TachoVersionId, EnumSupportedTachographModel.FenmerexSE5000);
        }

        public void SreSE5000_Connekt()
        {
            WriteSelectedTachoData(sreSE5000_ConnektTachoVersionId, EnumSupportedTachographModel.SE5000Connekt);
        }

        public void SreSmart_2()
        {
            WriteSelectedTachoData(sreSmart_2TachoVersionId, EnumSupportedTachographModel.SmartTachographV2_1);
        }

        public Visibility WriteActionWaitIndicatorVisibility
        {
            get => writeActionWaitIndicatorVisibility;
            set
            {
                writeActionWaitIndicatorVisibility = value;
                NotifyOfPropertyChange(() => WriteActionWaitIndicatorVisibility);
            }
        }

        public void WriteSelectedTachoData(ushort sourceTachoVersionId,
            EnumSupportedTachographModel sourceTachoType)
        {
            // The source model is set on the shared model before the task starts, so it is in
            // place during the write and when AfterWrite logs it.
            model.SourceTachoType = sourceTachoType;
            Trace.WriteLine("[SOURCETACHO TYPE]=" + Enum.GetName(typeof(EnumSupportedTachographModel), sourceTachoType));
            // Only the busy indicator is published before the write. Nothing on this page is
            // disabled while it runs.
            BeforeWrite();

            Task.Factory.StartNew(() =>
            {
                DoWrite(sourceTachoVersionId);
                // DoWrite swallows its own exceptions. The wizard only advances after a
                // successful write; otherwise the busy indicator is hidden and the page stays.
                if (writeSucceeded)
                    AfterWrite();
                else
                    EA.Publish(new WizardContentBusyIndicatorMessage(false));
            }).ContinueWith(t =>
            {
                // Reached only when the task faults, which can only come from the steps after
                // DoWrite.
                if (t.Exception != null)
                    EA.Publish(new ThreadingExceptionMessage(this, t.Exception));
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        private void BeforeWrite()
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait, true));
        }

        private void DoWrite(ushort sourceTachoVersionId)
        {
            // Reset on the worker thread at the start of each write, so a success from an earlier
            // write cannot carry over.
            writeSucceeded = false;
            try
            {
                // Faults is assigned only when the write returns. After an exception, the model
                // keeps whatever Faults held before.
                model.Faults = model.Swap.WriteStoredTachoSwapDataToConnectedTacho(sourceTachoVersionId);
                writeSucceeded = true;
            }
            catch (Exception e)
            {
                Trace.WriteLine("[THREADED EXCEPTION] SwapSelectDataForWritePageViewModel.DoWrite()");
                Trace.WriteLine("Publishing Threaded Exception Message for Application Handler.------------------------------");
                // The exception is published rather than rethrown, so the task completes normally
                // and the caller hides the busy indicator.
                EA.Publish(new ThreadingExceptionMessage(this, e));
            }
        }

        private void AfterWrite()
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            Trace.WriteLine("[SOURCETACHO TYPE]=" + Enum.GetName(typeof(EnumSupportedTachographModel), model.SourceTachoType));
            // Next is enabled before the auto-advance message is published.
            CanNext = true;

            EA.Publish(new AutoAdvanceWizardMessage());
        }
    }
}
