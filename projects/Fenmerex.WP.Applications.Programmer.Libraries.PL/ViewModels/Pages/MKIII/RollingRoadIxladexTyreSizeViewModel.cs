/*
 * Tyre size selection sub-wizard page. It shows the currently chosen size through a resource
 * lookup, and each of the seven button methods writes the matching enum value into the shared
 * model, then publishes SubWizardDoneMessage. Cancel publishes the same message but leaves the
 * model's tyre size unchanged.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModelHelpers;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class RollingRoadIxladexTyreSizeViewModel :
        PageViewModel,
        Interfaces.IRollingRoadIxladexTyreSizeViewModel
    {
        public string Title { get; set; }

        IRollingRoadIxladexModel model;

        IxladexRollingRoadResourceHelper stringFinder;

        public RollingRoadIxladexTyreSizeViewModel(IRollingRoadIxladexModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this.model = model;
            stringFinder = new IxladexRollingRoadResourceHelper();
            // Next is enabled from construction, unlike the other rolling road pages, which turn
            // it off on activation.
            CanNext = true;
            Description = Resources.Properties.WPResources.WPIxladexSelectTyreSize;
        }

        public string TyreSize
        {
            get
            {
                // Looks up the display string for the model's current value, which may be
                // NotSelected before any choice is made.
                return Resources.Properties.WPResources.WPIxladexValueSelected + " : " + stringFinder.TyreSizeResources[model.TyreSize];
            }
        }

        public void TyreSize1()
        {
            // The selection is stored before the done message is published, so the model already
            // holds the new value when the message is handled.
            model.TyreSize = EnumIxladexSelectedTyreSize.TyreSize1;
            EA.Publish(new Frameworks.WizardFramework.Libraries.Messages.SubWizardDoneMessage());
        }

        public void TyreSize2()
        {
            model.TyreSize = EnumIxladexSelectedTyreSize.TyreSize2;
            EA.Publish(new Frameworks.WizardFramework.Libraries.Messages.SubWizardDoneMessage());
        }

        public void TyreSize3()
        {
            model.TyreSize = EnumIxladexSelectedTyreSize.TyreSize3;
            EA.Publish(new Frameworks.WizardFramework.Libraries.Messages.SubWizardDoneMessage());
        }

        public void TyreSize4()
        {
            model.TyreSize = EnumIxladexSelectedTyreSize.TyreSize4;
            EA.Publish(new Frameworks.WizardFramework.Libraries.Messages.SubWizardDoneMessage());
        }

        public void TyreSize5()
        {
            model.TyreSize = EnumIxladexSelectedTyreSize.TyreSize5;
            EA.Publish(new Frameworks.WizardFramework.Libraries.Messages.SubWizardDoneMessage());
        }

        public void TyreSize6()
        {
            model.TyreSize = EnumIxladexSelectedTyreSize.TyreSize6;
            EA.Publish(new Frameworks.WizardFramework.Libraries.Messages.SubWizardDoneMessage());
        }

        public void TyreSize7()
        {
            model.TyreSize = EnumIxladexSelectedTyreSize.TyreSize7;
            EA.Publish(new Frameworks.WizardFramework.Libraries.Messages.SubWizardDoneMessage());
        }


        public override bool Cancel()
        {
            // Publishes the same done message as a selection without touching model.TyreSize, so
            // the previous choice is kept.
            EA.Publish(new SubWizardDoneMessage());
            return false; // completely overload the base Cancel() so a cancel isn't run.
        }

    }
}
