/*
 * Drives the wizard page where a tachograph type is chosen. Populate resets the stored tacho
 * settings and then either runs a BackgroundWorker that asks the connect model to detect the
 * connected unit, or, when the "uidebug" app setting is true, goes straight to a paginated menu of
 * buttons. If detection finds a type, it is selected as if its button had been pressed. Otherwise
 * the menu is built for a manual choice. A selection saves the type and then auto-advances the
 * wizard, while the Next and Back buttons only move between menu pages. Cancel stops detection and
 * nulls the shared cancellation source, which tells a late worker result to do nothing.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class TachoSelectViewModel : PageViewModel, ITachoSelectViewModel
    {
        /// <summary>
        /// Zero-based index of the menu page on show, kept in step with Options.CurrentPage by the
        /// paging methods and PopulateTachoMenu.
        /// </summary>
        private int currentPage;
        /// <summary>
        /// Set from the "uidebug" app setting; a missing or unparsable value leaves it false, so
        /// detection runs.
        /// </summary>
        private bool uidebug = false;
        public PaginatedObservableCollection<ICustomButton> Options
        {
            get => options;
            set
            {
                options = value;
                NotifyOfPropertyChange(() => Options);
            }
        }

        public CustomMenuButton SelectedOption
        {
            get => selectedOption;
            set
            {
                selectedOption = value;
                NotifyOfPropertyChange(() => SelectedOption);
            }
        }

        public ImageSource AdImage
        {
            get => adImage;
            set
            {
                adImage = value;
                NotifyOfPropertyChange(() => AdImage);
            }
        }

        /// <summary>
        /// ShowOptions and ShowImage are computed from isLoading, so both are re-announced whenever
        /// it changes.
        /// </summary>
        public bool IsLoading
        {
            get => isLoading;
            set
            {
                isLoading = value;
                NotifyOfPropertyChange(() => IsLoading);
                NotifyOfPropertyChange(() => ShowOptions);
                NotifyOfPropertyChange(() => ShowImage);
            }
        }

        /// <summary>
        /// The setter ignores the value and only raises notifications, so the visibility follows
        /// IsLoading alone.
        /// </summary>
        public Visibility ShowOptions
        {
            get => isLoading ? Visibility.Collapsed : Visibility.Visible;
            set
            {
                NotifyOfPropertyChange(() => ShowOptions);
                NotifyOfPropertyChange(() => ShowImage);
            }
        }

        public Visibility ShowImage
        {
            get => isLoading ? Visibility.Visible : Visibility.Collapsed;
            set
            {
                NotifyOfPropertyChange(() => ShowOptions);
                NotifyOfPropertyChange(() => ShowImage);
            }
        }

        

        /// <summary>
        /// Page size of the menu; more tachos than this makes the menu span several pages.
        /// </summary>
        private const int MaxItemsPerPageLandscape = 20;

        private PaginatedObservableCollection<ICustomButton> options;
        private CustomMenuButton selectedOption;

        private readonly ITachoSelectModel tachoSelectModel;
        private readonly ITachoModel tachoModel;
        private readonly ITachoConnectModel tachoConnectModel;

        private ImageSource adImage = null;

        private bool isLoading = false;

        /// <summary>
        /// Written by DoWork on the worker thread and read in WorkerCompleted; AdvanceToNextPage
        /// clears it again.
        /// </summary>
        private ITachoType currentTacho;

        private BackgroundWorker determineTachoType;

        /// <summary>
        /// A new source is made on each Populate; Cancel cancels it and sets it to null, and
        /// WorkerCompleted treats either state as "discard the result".
        /// </summary>
        private CancellationTokenSource cancellationTokentoken;

        public TachoSelectViewModel(ITachoSelectModel tachoSelectModel, ITachoModel tachoModel, ITachoConnectModel tachoConnectModel)
        {
            this.tachoSelectModel = tachoSelectModel ?? throw new ArgumentNullException(nameof(tachoSelectModel));
            this.tachoModel = tachoModel ?? throw new ArgumentNullException(nameof(tachoModel));
            this.tachoConnectModel = tachoConnectModel ?? throw new ArgumentNullException(nameof(tachoConnectModel));

            Description = WPResources.TachographSelection;

            CanPrevious = false;
            CanNext = false;
            HomeButtonAction = EnumHomeButtonAction.Hide;

            // In uidebug mode the worker is never wired up, because Populate skips detection.
            bool.TryParse(ConfigurationManager.AppSettings["uidebug"], out uidebug);
            if (!uidebug)
                ConfigureBackgroundWorkers();
        }

        protected override void OnViewLoaded(object view)
        {
            // Both checks run before the base load, so a failed check stops the page from loading.
            if (!EULAValidation.AllowApplicationStart())
            {
                throw new SyleliaException("EULA validation failed", EnumErrorCode.eEULAValidationFailed, new SyleliaAppExtendedExceptionInfo
                {

                });
            }

            if (RegistrationValidation.IsStandardUser() && !RegistrationValidation.IsRegistered())
            {
                throw new SyleliaException("Device Registration not completed", EnumErrorCode.eDeviceRegistrationNotCompleted, new SyleliaAppExtendedExceptionInfo { });
            }

            base.OnViewLoaded(view);
        }


        public override void Populate()
        {
            AdImage = (ImageSource)SharedResources.TryFindResource("T10smart2", "/Images/T10/T10", "Fenmerex.WP.Themes");

            CanNext = false;
            // The field is set directly, bypassing the setter, so the notification is raised by
            // hand to clear the old menu.
            options = null;

            NotifyOfPropertyChange(() => Options);

            // Clears the tacho type and the L and K factors left by an earlier run, so a new
            // detection or choice starts from empty values.
            tachoConnectModel.ResetTachoType();
            tachoConnectModel.ResetCurrentLFactor();
            IoC.Get<Applications.Programmer.Libraries.DA.Interfaces.DataProviders.IProgrammerDataProvider>().SetCurrentKFactor(null);

            // Needed before detection starts, because DoWork passes this source to GetTachoType.
            cancellationTokentoken = new CancellationTokenSource();

            if (!uidebug)
            {
                RunDetermineTachoTypeThread();
            }
            else
            {
                PopulateTachoMenu();
            }
        }

        public override bool Cancel()
        {
            options = null;

            // Cancelling lets a running GetTachoType stop, and setting the field to null makes
            // WorkerCompleted return before it selects anything.
            cancellationTokentoken.Cancel();
            cancellationTokentoken = null;

            DisposeThread(determineTachoType);
            // Cancel always returns true once the worker is released and the Ixladex XML files are
            // removed.
            tachoSelectModel.FindAndDeleteIxladexXMLFiles();

            return true;
        }

        public override bool CanWizardMoveForward()
        {
            if(Options != null)
            {
                // Next pages forward while pages remain and nothing is chosen. For example, at
                // page 0 of 2 it moves to page 1 and returns false, so the wizard stays here.
                if (((currentPage + 1) < Options.TotalPages) && SelectedOption == null)
                {
                    currentPage++;
                    Options.CurrentPage = currentPage;
                    NotifyOfPropertyChange(() => Options);
                }
            }

            return SelectedOption != null;
        }

        public override bool CanWizardMoveBackwards()
        {
            // Back only steps the menu page down while it is above 0; the method returns false in
            // every case, so Back never leaves this page.
            if ((currentPage - 1) >= 0)
            {
                currentPage--;
                if (Options != null)
                    Options.CurrentPage = currentPage;
                NotifyOfPropertyChange(() => Options);
            }

            return false;
        }

        public void ConfigureBackgroundWorkers()
        {
            ConfigureDetermineTachoType();
        }

        private void ConfigureDetermineTachoType()
        {
            if (determineTachoType == null)
            {
                determineTachoType = new BackgroundWorker();
            }

            // Cancellation support lets DisposeThread and RunDetermineTachoTypeThread call
            // CancelAsync on a busy worker.
            determineTachoType.WorkerSupportsCancellation = true;

            // Handlers are added on every call, so each call attaches another pair to the same
            // worker.
            determineTachoType.DoWork += DoWork;
            determineTachoType.RunWorkerCompleted += WorkerCompleted;
        }

        private void RunDetermineTachoTypeThread()
        {
            if (determineTachoType == null)
            {
                ConfigureDetermineTachoType();
            }
            else if (determineTachoType.IsBusy)
            {
                // A busy worker is only asked to cancel; no new run starts. IsLoading is set and a
                // run begins only when the worker exists and is idle.
                determineTachoType.CancelAsync();
            }
            else
            {
                IsLoading = true;
                determineTachoType.RunWorkerAsync();
            }
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // Cancellation is checked once, before the blocking detection call; after that, only
            // the token can stop it.
            if (determineTachoType.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                // The result goes into the shared field rather than e.Result, and WorkerCompleted
                // reads it from there.
                currentTacho = tachoConnectModel.GetTachoType(cancellationTokentoken);
            }
        }

        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared before the cancel check, so the loading image is hidden even when the result
            // is thrown away.
            IsLoading = false;

            if (cancellationTokentoken == null || cancellationTokentoken.IsCancellationRequested)
                return;

            // An error is only traced, and the flow goes on to close comms and then choose between
            // auto-selection and the menu.
            if (e.Error != null)
            {
                Trace.WriteLine("Unable To Automatically determine Connected Tacho Type. Error Info: " + e.Error.Message);
            }

            // Comms are closed after each uncancelled detection, before anything is selected.
            tachoConnectModel.CloseComms();

            var thread = sender as BackgroundWorker;
            DisposeThread(thread);

            // A detected type is treated as an automatic choice and goes through the same
            // OptionSelected path as a button press.
            if (currentTacho != null)
            {
                tachoModel.TachoSelectedManually = false;
                OptionSelected(new CustomMenuButton { AssociatedText = currentTacho.TachoNameId });
            }
            else
            {
                // With no detected type, the user is shown the full menu.
                PopulateTachoMenu();
            }
        }

        private void DisposeThread(BackgroundWorker workerThread)
        {
            // Null-safe; a busy worker is asked to cancel before it is disposed.
            if (workerThread != null)
            {
                if (workerThread.IsBusy)
                {
                    workerThread.CancelAsync();
                }

                workerThread.Dispose();
            }
        }

        /// <summary>
        /// Called by a menu button press or by WorkerCompleted. Setting SelectedOption is what lets
        /// CanWizardMoveForward return true.
        /// </summary>
        public void OptionSelected(CustomMenuButton selectedOption)
        {
            SelectedOption = selectedOption;
            tachoModel.SelectedMenuAction = selectedOption.AssociatedText;

            // If the lookup or save throws, the exception leaves here and the page does not
            // advance.
            UpdateTachoInDB(selectedOption.AssociatedText);
            // The advance runs on a separate task rather than inside the selection call.
            Task.Factory.StartNew(() => AdvanceToNextPage());
        }

        private void AdvanceToNextPage()
        {
            currentTacho = null;
            // CanNext is set before the message is published, so the wizard can move forward when
            // it handles the auto-advance.
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        private void UpdateTachoInDB(string associatedText)
        {
            try
            {
                // The name id is turned into a type from the database, stored on the tacho model,
                // then saved through the connect model, in that order.
                tachoModel.TachoType = tachoSelectModel.GetTachoTypeFromDB(associatedText);
                tachoConnectModel.SetTachoTypeInDB(tachoModel.TachoType);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // Any lookup or save failure is rethrown as an SyleliaException that carries the name
                // id that was chosen.
                throw new SyleliaException(ex.Message, EnumErrorCode.eChkPhaseOneConnectionToTacho, new SyleliaAppExtendedExceptionInfo { SupportingData = "associatedText = " + associatedText, TachoType = currentTacho.TachoId });
            }
        }

        private void PopulateTachoMenu()
        {
            try
            {
                List<ITachoType> tachoList = tachoSelectModel.GetMenuOptions();
                options = new PaginatedObservableCollection<ICustomButton> { PageSize = MaxItemsPerPageLandscape };

                // Every button takes the size of this one image, scaled to the screen.
                ImageSource p = (ImageSource)SharedResources.TryFindResource("m1n1_btn_up");
                double w = ScreenSize.ScaleWidth(p.Width);
                double h = ScreenSize.ScaleHeight(p.Height);

                foreach (ITachoType model in tachoList)
                {
                    // Any svgimages value other than "off" (or none) adds the svg_ prefix. For
                    // example, image name X becomes the resources svg_X_up and svg_X_down.
                    string imagename = System.Configuration.ConfigurationManager.AppSettings["svgimages"] == "off" ?
                                                                                             model.TachoImageName : $"svg_{model.TachoImageName}";
                    ImageSource imgUnclickedsvg = SharedResources.TryFindSvgImgSrcResource($"{imagename}_up", "/Images/T21/T21", "Fenmerex.WP.Themes");
                    ImageSource imgClickedsvg = SharedResources.TryFindSvgImgSrcResource($"{imagename}_down", "/Images/T21/T21", "Fenmerex.WP.Themes");
                    
                    // The up image is used for both the current and active backgrounds; only the
                    // pressed state shows the down image.
                    options.Add(new CustomMenuButton
                    {
                        AssociatedText = model.TachoNameId,
                        Width = w,
                        Height = h,
                        CurrentBackground = imgUnclickedsvg,
                        ActiveBackground = imgUnclickedsvg,
                        PressedBackground = imgClickedsvg
                    });
                }
                options.CurrentPage = currentPage;
                NotifyOfPropertyChange(() => Options);

                // Next is enabled only when the menu spans more than one page. For example, 25
                // options with a page size of 20 enable Next, and 20 options do not.
                if (Options.Count <= Options.PageSize)
                    CanNext = false;
                else
                    CanNext = true;

                // Marks the choice as manual; the detection path sets this to false instead.
                tachoModel.TachoSelectedManually = true;

                // Turns off the wizard's busy indicator once the menu is ready.
                EA.Publish(new WizardContentBusyIndicatorMessage(false));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // Any failure while building the menu, including a missing button image, is
                // reported as a single SyleliaException.
                throw new SyleliaException("Unable to populate Tacho Menu", ex, EnumErrorCode.eChkPhaseOneConnectionToTacho, new SyleliaAppExtendedExceptionInfo { });
            }
        }
    }
}
