/*
 * Picks the rolling road wizard for the current settings and moves the wizard chain to it.
 * DetermineRollingRoadTypeAndLaunchWizard derives a wizard name from the current country, then the
 * rolling road name, then the rolling road type. It finds the first located wizard whose
 * RollingRoadAttribute carries that name and hands its type to NextWizard. NextWizard resolves the
 * concrete wizard for the current tachograph and country, then publishes it as a
 * RollingRoadMenuChainNextWizardMessage.
 */
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class RollingRoadControllerModel : CommsDisposableObject, IRollingRoadControllerModel
    {
        #region Local Variables
        private ISettingsDataProvider myDataProvider;

        #endregion

        #region Constuctor and Initialisation
        /// <summary>
        /// Null is rejected here because both the wizard choice and the wizard lookup read current
        /// settings from this provider.
        /// </summary>
        public RollingRoadControllerModel(ISettingsDataProvider dataProvider)
        {
            if (dataProvider == null)
            {
                throw new ArgumentNullException("dataProvider");
            }

            myDataProvider = dataProvider;
        }

        #endregion
        #region IRollingRoadControllerModel Implementation

        public IEnumerable<ITypeAttributePair<RollingRoadAttribute>> GetWizards()
        {
            return WizardLocater.GetWizardsWithAttribute<RollingRoadAttribute>();
        }

        /// <summary>
        /// The checks are ordered and the first match wins: the four listed countries, then France,
        /// then the rolling road name, then the type. For example, Portugal with rolling road name
        /// SYLELIA 9600 gives FenmerexRRSRE9600. Portugal with another name and a FenmerexRR type
        /// gives FenmerexRRPt. An unsupported type throws InvalidOperationException, and if no
        /// wizard carries the chosen name nothing is published.
        /// </summary>
        public void DetermineRollingRoadTypeAndLaunchWizard()
        {
            var wizards = GetWizards();
            string rollingRoadString = string.Empty;
            // Country similarities - Italy, Australasia and India
            if (myDataProvider.CurrentCountryId == EnumSupportedCountry.Italy || myDataProvider.CurrentCountryId == EnumSupportedCountry.NewZealand || myDataProvider.CurrentCountryId == EnumSupportedCountry.Australia || myDataProvider.CurrentCountryId == EnumSupportedCountry.India)
            {
                rollingRoadString = "FrenchRR";
            }
            else if(myDataProvider.CurrentCountryId == EnumSupportedCountry.France )
            {
                 rollingRoadString = "IxladexRR";
            }
            else if (myDataProvider.CurrentRollingRoadDetails.RollingRoadName == @"SYLELIA 9600")
            {
                rollingRoadString = "FenmerexRRSRE9600";
            }
            else
            {
                switch (myDataProvider.CurrentRollingRoadTypeId)
                {
                    case EnumRollingRoadType.FenmerexRR:
                        switch (myDataProvider.CurrentCountryId)
                        {
                            case EnumSupportedCountry.Portugal:
                                rollingRoadString = "FenmerexRRPt";
                                break;
                            default:
                                rollingRoadString = "FenmerexRR";
                                break;
                        }
                        break;
                    case EnumRollingRoadType.HartridgeRR:
                        rollingRoadString = "HartridgeRR";
                        break;
                    default:
                        throw new InvalidOperationException("Unsupported EnumRollingRoadType.");
                }
            }

            if (rollingRoadString != string.Empty)
            {
                // Only the first wizard whose name matches is launched; the comparison is exact
                // and case-sensitive.
                foreach (var wizard in wizards)
                {
                    if (wizard.Attribute.Name == rollingRoadString)
                    {
                        NextWizard(rollingRoadString, wizard.TargetType);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// A null wizard type returns without publishing anything. Otherwise the type located for
        /// the current tachograph and country description is published with true as the message's
        /// second argument.
        /// </summary>
        public void NextWizard(string wizardText, Type wizardType)
        {
            if (wizardType == null)
            {
                return;
            }
            var instanceType = WizardLocater.LocateFor(wizardType, myDataProvider.CurrentTacograph, myDataProvider.CurrentCountry.Description);
            EA.Publish(new RollingRoadMenuChainNextWizardMessage(instanceType, true));
        }
        #endregion
    }
}
