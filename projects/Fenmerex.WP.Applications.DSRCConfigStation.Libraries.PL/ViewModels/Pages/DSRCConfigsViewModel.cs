// Declared in no part: the last page of DSRCConfigStationWizardDefinition (part 194), registered by the host (part 168)
// with the model. It lists the variant configurations the model finds for the unit (for the update's target when an
// update was asked for on the previous page), preloads the chosen one and then updates (ProcessFlashRequest) or
// configures (ConfigureDSRC) the unit, with the progress in the busy indicator and the wizard's Cancel stopping it.
using System.ComponentModel;
using Caliburn.Micro;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.DSRCConfigStation.Libraries.PL.ViewModels.Pages
{
    public class DSRCConfigsViewModel : PageViewModel
    {
        private readonly IDSRCConfigStationModel model;
        private CancellationTokenSource cancellation;
        private IDSRCVariantConfig selectedConfig;

        public DSRCConfigsViewModel(IDSRCConfigStationModel model)
        {
            this.model = model;
            HomeButtonAction = EnumHomeButtonAction.HOME;
            Description = WPResources.FenmerexConfigurations;
            CanPrevious = false;
            CanNext = false;
        }

        public BindableCollection<IDSRCVariantConfig> Configs { get; } = new();

        /// <summary>The parameters of the chosen configuration that the model marks for display.</summary>
        public BindableCollection<IDSRCParameter> Parameters { get; } = new();

        public IDSRCVariantConfig SelectedConfig
        {
            get => selectedConfig;
            set
            {
                selectedConfig = value;
                NotifyOfPropertyChange(() => SelectedConfig);
                NotifyOfPropertyChange(() => CanLoadConfig);
                if (value != null)
                {
                    Run(WPResources.ReadingParameters, () =>
                    {
                        model.SelectedConfig = model.PreloadSelectedConfig(value);
                        Parameters.Clear();
                        Parameters.AddRange(model.SelectedConfig.Parameters.Where(p => p.Display));
                    });
                }
            }
        }

        /// <summary>An update may go without a configuration; a configuration needs one chosen.</summary>
        public bool CanLoadConfig => cancellation == null && (model.FlashRequested() || SelectedConfig != null);

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            Run(WPResources.ReadingParameters, () =>
            {
                Configs.Clear();
                Configs.AddRange(model.GetConfigsList(model.FlashRequested()));
            });
        }

        public void LoadConfig()
        {
            cancellation = new CancellationTokenSource();
            NotifyOfPropertyChange(() => CanLoadConfig);
            var token = cancellation.Token;
            Run(WPResources.Starting, () =>
            {
                if (model.FlashRequested())
                {
                    model.ProcessFlashRequest(ProgressChanged, token);
                }
                else
                {
                    model.ConfigureDSRC(ProgressChanged, token);
                }

                CanFinish = true;
            }, () =>
            {
                cancellation = null;
                NotifyOfPropertyChange(() => CanLoadConfig);
            });
        }

        /// <summary>Stops a running update or configuration; the model logs it as cancelled.</summary>
        public override bool Cancel()
        {
            cancellation?.Cancel();
            return base.Cancel();
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs args)
        {
            string text = (UpgradeState)args.UserState switch
            {
                UpgradeState.UPLOADING_FILE => $"{WPResources.UploadingFile} - {args.ProgressPercentage}%",
                UpgradeState.CREATING_BACKUP => WPResources.CreatingBackup,
                UpgradeState.RESTARTING => WPResources.Restarting,
                UpgradeState.CONFIGURING => WPResources.Configuring,
                _ => WPResources.Starting,
            };
            CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true, text));
        }

        /// <summary>Runs the work off the UI thread behind the busy indicator; a failure goes to the thread exception handler.</summary>
        private void Run(string busyText, System.Action work, System.Action done = null)
        {
            CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true, busyText));
            Task.Run(work).ContinueWith(task =>
            {
                done?.Invoke();
                CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(false));
                if (task.Exception != null)
                {
                    CaliburnMicroExtensions.EA.Publish(new ThreadingExceptionMessage(this, task.Exception.InnerException));
                }
            });
        }
    }
}
