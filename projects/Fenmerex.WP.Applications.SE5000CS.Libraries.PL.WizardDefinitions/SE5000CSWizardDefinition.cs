/*
 * Defines the top-level SE5000 wizard and routes five launch messages to their sub-wizards. The
 * page list is chosen when pages are initialised, from the command line. One fixed first argument
 * selects a longer sequence that starts with product key and cable pages; anything else starts at
 * tacho selection and the SE5000 menu. Both sequences share an ISE5000CSModel and end on
 * ConfigureTachoViewModel. The definition subscribes to the event aggregator while building pages
 * and again after each Home.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.WizardDefinitions.MK
{
    public class SE5000CSWizardDefinition : WizardDefinitionBase, IDefaultWizardDefinition,
        IHandle<VerifyTachoWizardMessage>,
        IHandle<OEMPartNumberWizardMessage>,        
        IHandle<InvokeSE5000UserConfigsSubWizardMessage>,
        IHandle<InvokeSE5000CreateNewConfigurationSubWizardMessage>,
        IHandle<InvokeSE5000SendConfigurationSubWizardMessage>        
    {
        /// <summary>
        /// Passes a null model to the base; both page sequences supply the model through
        /// WithModelOfType&lt;ISE5000CSModel&gt;() instead.
        /// </summary>
        public SE5000CSWizardDefinition()
            : base(null)
        {
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            CaliburnMicroExtensions.EA.Subscribe(this);
            // GetCommandLineArgs puts the executable path at index 0, so user arguments start at
            // index 1 and a length under 2 means none were given.
            string[] args = Environment.GetCommandLineArgs();
            if (args.Length < 2)
            {
                Trace.WriteLine("Application launched with no argument");
            }           

            // Only the first user argument is compared, ordinally and case-sensitively. For
            // example, "app.exe 1381" gives args of length 2 with args[1] equal to 1381 and takes
            // this branch, as does "app.exe 1381 x". "app.exe" or "app.exe 1381x" fall to the else
            // branch.
            if (args.Length >= 2 && args[1].Equals("1381"))
            {  
                // Compared with the default sequence, this one adds the product key, insert cable
                // and tacho-not-supported pages and has no SE5000 menu page, making seven pages in
                // all.
                return
                    MakeWizard().WithModelOfType<ISE5000CSModel>()
                    .AddPageOfType<ProductKeyViewModel>()
                    .WithDescription(WPResources.NoResource)
                    .AddPageOfType<InsertCableViewModel>()
                    .WithDescription(WPResources.NoResource)
                    .AddPageOfType<TachoSelectViewModel>()
                    .WithDescription(WPResources.ChooseManufacturer)                    
                    .AddPageOfType<TachoNotSupportedViewModel>()
                    .WithDescription(WPResources.ChooseManufacturer)
                    .AddPageOfType<ManufacturerSelectionViewModel>()
                    .WithDescription(WPResources.ChooseManufacturer)
                    .AddPageOfType<VehicleSelectionViewModel>()
                    .WithDescription(WPResources.ChooseManufacturer)
                    .EndsWithPageOfType<ConfigureTachoViewModel>()
                    .WithDescription(WPResources.ChooseManufacturer);
            }
            else
            {
                // Default sequence of five pages, used with no argument or any other first
                // argument. Tacho selection comes first and the SE5000 menu second.
                return
                    MakeWizard().WithModelOfType<ISE5000CSModel>()
                     .AddPageOfType<TachoSelectViewModel>()
                     .WithDescription(WPResources.ChooseManufacturer)
                     .AddPageOfType<SE5000MenuViewModel>()
                     .WithDescription(WPResources.NoResource)                        
                     .AddPageOfType<ManufacturerSelectionViewModel>()
                    .WithDescription(WPResources.ChooseManufacturer)
                    .AddPageOfType<VehicleSelectionViewModel>()
                    .WithDescription(WPResources.ChooseManufacturer)
                    .EndsWithPageOfType<ConfigureTachoViewModel>()
                    .WithDescription(WPResources.ChooseManufacturer);
            }           
        }

        /// <summary>
        /// Runs the base Home logic first and keeps its result, then subscribes this definition
        /// before returning. This way the launch handlers below are live once the user is back at
        /// the start of this wizard.
        /// </summary>
        public override Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            Tuple<IWizardDefinition, IPageViewModel> ret = base.Home(homeButtonActionIsLastPageOfPreviousWizard, enumWizardHomeChnAct);                  

            //Subscribe again
            CaliburnMicroExtensions.EA.Subscribe(this);
            return ret;
        }

        /// <summary>
        /// Each of the five handlers follows the same pattern: trace the message type, call
        /// InvokeSubWizard with this definition as parent and the received message, and complete
        /// synchronously.
        /// </summary>
        public Task HandleAsync(VerifyTachoWizardMessage message, System.Threading.CancellationToken cancellationToken)
        {
         Trace.WriteLine("In handle VerifyTachoWizardMessage");
            InvokeSubWizard<VerifyTachoWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(OEMPartNumberWizardMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("In handle OEMPartNumberWizardMessage");
            InvokeSubWizard<OEMPartNumberWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(InvokeSE5000UserConfigsSubWizardMessage message, CancellationToken cancellationToken)
        {
         Trace.WriteLine("In handle InvokeSE5000UserConfigsSubWizardMessage");
            InvokeSubWizard<SE5000UserConfigsWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(InvokeSE5000CreateNewConfigurationSubWizardMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("In handle InvokeSE5000CreateNewConfigurationSubWizardMessage");
            InvokeSubWizard<SE5000CreateNewConfigurationWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(InvokeSE5000SendConfigurationSubWizardMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("In handle InvokeSE5000SendConfigurationSubWizardMessage");
            InvokeSubWizard<SE5000SendUserConfigurationWizardDefinition>(this, message);
            return Task.CompletedTask;
        }
    }
}
