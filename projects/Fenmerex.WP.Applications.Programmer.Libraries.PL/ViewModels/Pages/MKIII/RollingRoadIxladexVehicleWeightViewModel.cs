/*
 * Lets the user pick one of four vehicle weights in a rolling-road sub-wizard and stores the
 * choice on the shared model. Each public button method passes its own enum value to
 * SaveSelectedVehicleWeight, which writes the model and publishes SubWizardDoneMessage to close
 * the sub-wizard. Cancel publishes the same message without touching the model. VehicleWeight
 * reads the model's current weight and looks up its display text in the resource helper's table.
 */
using System;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModelHelpers;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class RollingRoadIxladexVehicleWeightViewModel : PageViewModel, IRollingRoadIxladexVehicleWeightViewModel
    {
        private IRollingRoadIxladexModel model;
        private IxladexRollingRoadResourceHelper stringFinder;


        public string Title { get; set; }

        public RollingRoadIxladexVehicleWeightViewModel(IRollingRoadIxladexModel model)
        {
            // A null model is rejected here, so later reads of model.VehicleWeight need no null
            // check.
            if (model == null)
                throw new ArgumentNullException("model");
            this.model = model;

            stringFinder = new IxladexRollingRoadResourceHelper();

            CanNext = true;

            Description = WPResources.WPIxladexSelectVehicleWeight;
        }

        public string VehicleWeight
        {
            // Produces "<selected label> : <weight text>" by indexing the helper's table with the
            // model's current enum value.
            get { return WPResources.WPIxladexValueSelected + " : " + stringFinder.VehicleWeightResources[model.VehicleWeight]; }
        }

        /// <summary>
        /// Closes the sub-wizard the same way a selection does, but leaves model.VehicleWeight as
        /// it was.
        /// </summary>
        public override bool Cancel()
        {
            EA.Publish(new SubWizardDoneMessage());
            return false;
        }

        public void VehicleWeight1()
        {
            SaveSelectedVehicleWeight(EnumIxladexVehicleWeight.EnumIxladexVehicleWeight1);
        }

        public void VehicleWeight2()
        {
            SaveSelectedVehicleWeight(EnumIxladexVehicleWeight.EnumIxladexVehicleWeight2);
        }

        public void VehicleWeight3()
        {
            SaveSelectedVehicleWeight(EnumIxladexVehicleWeight.EnumIxladexVehicleWeight3);
        }

        public void VehicleWeight4()
        {
            SaveSelectedVehicleWeight(EnumIxladexVehicleWeight.EnumIxladexVehicleWeight4);
        }

        /// <summary>
        /// Writes the model before publishing, so the weight is already stored when the done
        /// message goes out.
        /// </summary>
        private void SaveSelectedVehicleWeight(EnumIxladexVehicleWeight vehicleWeight)
        {
            model.VehicleWeight = vehicleWeight;
            EA.Publish(new SubWizardDoneMessage());
        }

    }
}
