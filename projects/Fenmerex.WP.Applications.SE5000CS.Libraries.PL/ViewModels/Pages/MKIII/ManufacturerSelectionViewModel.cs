/*
 * Wizard page where the user picks a vehicle manufacturer for the current tachograph from a set of
 * image buttons. The constructor checks its three models, shares the current tachograph with the
 * verify model, and decides whether OEM part numbers and CAN filters are offered. Populate and
 * each change of SelectedCANFilter run the model's ProcessConfigs on a background task, with busy
 * messages. They then rebuild the buttons from GetManufacturers on the synchronization context
 * that started them. A click stores the manufacturer on the model, enables Next and auto-advances.
 * The verify and OEM actions instead publish messages that open their own wizards.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Themes;
using Fenmerex.WP.Resources.Properties;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Controls;
using System.Windows;
using Kline.Parameters.Additional.ValueLists;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII
{
    public class ManufacturerSelectionViewModel : PageViewModel, IManufacturerSelectionViewModel
    {
        /// <summary>
        /// Resource dictionary path passed with each SVG key when the button images are looked up.
        /// </summary>
        private const string T20_RESDICT = "/Images/T20/T20";

        private string partNumberAndSerialNumberMessage;

        private readonly ISE5000CSModel model;

        private readonly IVerifyTachoModel verifyTachoModel;

        private readonly IOEMPartNumberModel oemPartNumberModel;

        /// <summary>
        /// Set only by the constructor here, and only for the two QUARIREX models; for every other
        /// tachograph it stays null.
        /// </summary>
        private ObservableCollection<CANFilterValue> canFilters;

        private ObservableCollection<Button> manufacturerOptions = new ObservableCollection<Button>();

        /// <summary>
        /// Hidden, unlike Collapsed, keeps the control's layout space while it is not shown.
        /// </summary>
        private Visibility canClear = Visibility.Hidden;

        private Visibility canFilter = Visibility.Hidden;

        public ManufacturerSelectionViewModel(ISE5000CSModel manufacturerModel, IVerifyTachoModel verifyTachoModel, IOEMPartNumberModel oemPartNumberModel)
        {
            this.model = manufacturerModel ?? throw new SyleliaException("ISE5000CSModel is NULL", new ArgumentNullException(), EnumErrorCode.Unspecified, new SyleliaAppExtendedExceptionInfo());
            this.verifyTachoModel = verifyTachoModel ?? throw new SyleliaException("IVerifyTachoModel is NULL", new ArgumentNullException(), EnumErrorCode.Unspecified, new SyleliaAppExtendedExceptionInfo());
            this.oemPartNumberModel = oemPartNumberModel ?? throw new SyleliaException("IOEMPartNumberModel is NULL", new ArgumentNullException(), EnumErrorCode.Unspecified, new SyleliaAppExtendedExceptionInfo());

            // The OEM launch later copies the tachograph from verifyTachoModel, so both
            // sub-wizards work on the tachograph this page was built for.
            this.verifyTachoModel.CurrentTacho = this.model.CurrentTacho;

            // && binds tighter than ||, so the software version 7.6 check applies only to
            // UNDEFINED tachographs; the two QUARIREX models are enabled for any version.
            if (this.model.CurrentTacho.TachoId == EnumSupportedTachographModel.QUARIREX_DTCO_1X_REV4X ||
                this.model.CurrentTacho.TachoId == EnumSupportedTachographModel.QUARIREX_S2_DTCO_1X_REV5X ||
                this.model.CurrentTacho.TachoId == EnumSupportedTachographModel.UNDEFINED && this.model.CurrentTacho.NormalisedSwVersion == "7.6")
            {
                // This is a plain auto property with no change notification, so the value set here
                // is the one the view binds to.
                this.OemPartNumbersEnabled = true;
            }
            else
            {
                this.OemPartNumbersEnabled = false;
            }

            // Next stays disabled until a manufacturer button is clicked or one of the sub-wizards
            // is launched.
            this.CanNext = false;

            this.Description = WPResources.ChooseManufacturer;
            // Index 0 holds the executable path, so args[1] is the first real argument; "SE5000"
            // must match exactly, including case.
            var args = Environment.GetCommandLineArgs();
            if (args.Length > 1 && args[1].Equals("SE5000"))
            {
                this.HomeButtonAction = EnumHomeButtonAction.Cancel;
            }
            else
            {
                this.HomeButtonAction = EnumHomeButtonAction.Close;
            }

            var parameterValues = new ParameterValues();

            if (this.model.CurrentTacho.TachoId == EnumSupportedTachographModel.QUARIREX_DTCO_1X_REV4X)
            {
                // Each option/value pair from the list becomes a CANFilterValue; Rev4X uses the VW
                // digital list and Rev5X the FD list.
                this.CANFilters = new ObservableCollection<CANFilterValue>(parameterValues.aCanTypeVWDigital.Select(x => new CANFilterValue() { Name = x.Option, Value = x.Value }).ToList());
                this.CanFilter = Visibility.Visible;
            }
            else if (this.model.CurrentTacho.TachoId == EnumSupportedTachographModel.QUARIREX_S2_DTCO_1X_REV5X)
            {
                this.CANFilters = new ObservableCollection<CANFilterValue>(parameterValues.aCanTypeFD.Select(x => new CANFilterValue() { Name = x.Option, Value = x.Value }).ToList());
                this.CanFilter = Visibility.Visible;
            }
        }

        public ObservableCollection<Button> Options
        {
            get => this.manufacturerOptions;
            set
            {
                this.manufacturerOptions = value;
                this.NotifyOfPropertyChange(() => this.Options);
            }
        }

        public ObservableCollection<CANFilterValue> CANFilters
        {
            get => this.canFilters;
            set
            {
                this.canFilters = value;
                this.NotifyOfPropertyChange(() => this.CANFilters);
            }
        }

        public Visibility CanClear
        {
            get => this.canClear;
            set
            {
                this.canClear = value;
                this.NotifyOfPropertyChange(() => this.CanClear);
            }
        }

        public Visibility CanFilter
        {
            get => this.canFilter;
            set
            {
                this.canFilter = value;
                this.NotifyOfPropertyChange(() => this.CanFilter);
            }
        }

        /// <summary>
        /// The selection is stored on the model, not in a field, so the getter always reflects the
        /// model's current filter.
        /// </summary>
        public CANFilterValue SelectedCANFilter
        {
            get => this.model.CANFilter;
            set
            {
                this.model.CANFilter = value;

                // The Clear control is shown only while a filter is set.
                if (this.model.CANFilter != null)
                {
                    this.CanClear = Visibility.Visible;
                }
                else
                {
                    this.CanClear = Visibility.Hidden;
                }

                this.NotifyOfPropertyChange(() => this.SelectedCANFilter);

                // ProcessConfigs runs off the calling thread, and each status string it reports is
                // republished as the busy text. The continuation runs on the context captured
                // here, which matters because the Buttons built by GetManufacturers are WPF
                // objects tied to the thread that creates them.
                _ = Task.Run(() =>
                {
                    EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait));
                    this.model.ProcessConfigs((x) => EA.Publish(new WizardContentBusyIndicatorMessage(true, x)));
                }).ContinueWith(t =>
                {
                    // The busy indicator is cleared before rethrowing, so a failure doesn't leave
                    // the page blocked; the exception is then rethrown on the UI dispatcher.
                    if (t.IsFaulted)
                    {
                        EA.Publish(new WizardContentBusyIndicatorMessage(false));
                        // t.Exception is an AggregateException wrapping the failure; because of
                        // the return, the previous Options stay in place.
                        Application.Current.Dispatcher.BeginInvoke(new System.Action(() => throw t.Exception));
                        return;
                    }

                    this.Options = this.GetManufacturers();
                    EA.Publish(new WizardContentBusyIndicatorMessage(false));
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        public string PartNumberAndSerialNumberMessage
        {
            get => this.partNumberAndSerialNumberMessage;
            set
            {
                this.partNumberAndSerialNumberMessage = value;
                this.NotifyOfPropertyChange(() => this.PartNumberAndSerialNumberMessage);
            }
        }

        public string VerifyTacho
        {
            get { return WPResources.VerifyTachograph; }
        }

        public string OemPartNumbers
        {
            get { return WPResources.WPOEMPartNumbers; }
        }

        public bool OemPartNumbersEnabled { get; set; }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Any manufacturer chosen on an earlier visit is cleared, so returning to the page
            // needs a fresh click.
            this.model.Manufacturers.CurrentManufacturerObject = default;
            this.CanNext = false;

            EA.Subscribe(this);

            return base.OnActivateAsync(cancellationToken);
        }

        protected override void OnViewLoaded(object view)
        {
            this.model.Manufacturers.CurrentManufacturerObject = default;
            this.CanNext = false;

            base.OnViewLoaded(view);
        }

        public override void Populate()
        {
            _ = Task.Run(() =>
            {
                EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait));
                this.model.ProcessConfigs((x) => EA.Publish(new WizardContentBusyIndicatorMessage(true, x)));
            }).ContinueWith(t =>
            {
                // The fault path matches the SelectedCANFilter setter: the busy indicator is
                // cleared, the exception goes to the dispatcher, and Options are not rebuilt.
                if (t.IsFaulted)
                {
                    EA.Publish(new WizardContentBusyIndicatorMessage(false));
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() => throw t.Exception));
                    return;
                }

                this.Options = this.GetManufacturers();
                EA.Publish(new WizardContentBusyIndicatorMessage(false));
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // This runs as soon as the task is started, not after it finishes, so the selection is
            // reset while the configs are still being processed.
            this.model.Manufacturers.CurrentManufacturerObject = default;

            // Builds two lines, such as "<hardware label>: H" and "<serial label>: S"; only the
            // hardware label is trimmed.
            this.PartNumberAndSerialNumberMessage = WPResources.HardwareNumber.Trim() + ": " + this.model.CurrentTacho.SystemSupplierEcuHardwareNumber + Environment.NewLine + WPResources.WPSerialNum + ": " + this.model.CurrentTacho.EcuSerialNumber;

            this.ParentRefresh();
        }

        private ObservableCollection<Button> GetManufacturers()
        {
            var manufacturers = this.model.GetManufacturers();

            var manufacturersResult = new ObservableCollection<Button>();

            // Each manufacturer becomes a Button showing the SVG found under "svg_" + ButtonImage
            // + "_up"; for example, ButtonImage "X" looks up "svg_X_up".
            foreach (IManufacturer item in manufacturers)
            {
                Button btn = new Button
                {
                    Content = new ImageBase
                    {
                        Source = SharedResources.TryFindSvgImgSrcResource("svg_" + item.ButtonImage + "_up", T20_RESDICT, "Fenmerex.WP.Themes"),
                        Stretch = System.Windows.Media.Stretch.Fill
                    }
                };

                // The foreach variable is fresh on each iteration, so each handler captures its
                // own item and records that manufacturer's ID.
                btn.Click += (s, e) =>
                {
                    this.CanNext = true;
                    // Only the ID is carried over into a new Manufacturer object.
                    this.model.Manufacturers.CurrentManufacturerObject = new Manufacturer(item.ManufacturerID);
                    EA.Publish(new AutoAdvanceWizardMessage());
                };

                btn.PreviewTouchDown += (s, e) =>
                {
                    // The preview touch event is left unmarked, so it keeps routing to the button.
                    e.Handled = false;
                };

                manufacturersResult.Add(btn);
            }

            return manufacturersResult;
        }

        public void VerifyTachograph()
        {
            Trace.WriteLine("VerifyTachograph");
            // Next is enabled as soon as verification is requested, even if no manufacturer has
            // been chosen.
            this.CanNext = true;
            EA.Publish(new VerifyTachoWizardMessage(this.verifyTachoModel));
        }

        public void ClearFilter()
        {
            // Going through the setter hides Clear and reprocesses the configs with no filter on
            // the model, which rebuilds the buttons.
            this.SelectedCANFilter = null;
        }

        public void LaunchOEMPartNumbersWizard()
        {
            Trace.WriteLine("OEMPartNumbers");
            this.CanNext = true;

            // The tachograph must be copied before PopulateParameterGroups, so that the OEM wizard
            // receives groups already filled for this device.
            this.oemPartNumberModel.CurrentTacho = this.verifyTachoModel.CurrentTacho;
            this.oemPartNumberModel.PopulateParameterGroups();

            EA.Publish(new OEMPartNumberWizardMessage(this.oemPartNumberModel));
        }
    }
}
