/*
 * Axle-configuration page of a rolling-road sub-wizard that starts with Next enabled. Each of its
 * four public action methods writes one EnumIxladexAxleConfiguration value to the shared model and
 * then publishes SubWizardDoneMessage. Because the model is set before the message is published,
 * the choice is already stored when the sub-wizard is reported done.
 */
using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class RollingRoadIxladexAxleConfigurationViewModel : PageViewModel,  IRollingRoadIxladexAxleConfigurationViewModel
    {
        private IRollingRoadIxladexModel model;

        public string Title { get; set; }

        /// <summary>
        /// A null model is rejected at construction, so the action methods use it without checks.
        /// </summary>
        public RollingRoadIxladexAxleConfigurationViewModel(IRollingRoadIxladexModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this.model = model;
            this.CanNext = true;
            this.Description = "Axle Configuration";
        }

        /// <summary>
        /// The four selection methods differ only in the value they store; for example, FourByTwo
        /// stores FourBy2.
        /// </summary>
        public void FourByTwo()
        {
            this.model.AxleConfig = EnumIxladexAxleConfiguration.FourBy2;
            EA.Publish<SubWizardDoneMessage>(new SubWizardDoneMessage());
        }

        public void FourByFour()
        {
            this.model.AxleConfig = EnumIxladexAxleConfiguration.FourBy4;
            EA.Publish<SubWizardDoneMessage>(new SubWizardDoneMessage());
        }

        public void SixByFour()
        {
            this.model.AxleConfig = EnumIxladexAxleConfiguration.SixBy4;
            EA.Publish<SubWizardDoneMessage>(new SubWizardDoneMessage());
        }

        public void SixBySix()
        {
            this.model.AxleConfig = EnumIxladexAxleConfiguration.SixBy6;
            EA.Publish<SubWizardDoneMessage>(new SubWizardDoneMessage());
        }


    }
}
