using System.Threading.Tasks;
using System.Threading;
using System.Windows;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// This class will be the view model point for the fixed distance 2 confirmation
    /// </summary>
    /// <seealso cref="Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic.PageViewModel" />
    public class FixedDistance2ConfirmationViewModel : PageViewModel, IFixedDistance2ConfirmationViewModel
    {

        #region Private Variables

        private IFixedDistance2Model myModel;
        #endregion



        /// <summary>
        /// Initializes a new instance of the <see cref="FixedDistance2ConfirmationViewModel"/> class.
        /// </summary>
        public FixedDistance2ConfirmationViewModel(IFixedDistance2Model model)
        {
            myModel = model;
            CanNext = false;
            CanFinish = true;
            // The track length fills the placeholder in the description resource.
            Description = string.Format(WPResources.WPFixedDistance2ParamM, myModel.TrackLength);
        }

        /// <summary>
        /// Called when deactivated.
        /// </summary>
        /// <param name="close">Indicates whether this instance will be closed.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            //Model should ALWAYS be Disposed when the page is deactivated.
            myModel.Dispose();

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        #region Public Properties

        public string InfoSentText
        {
            get
            {
                // M1N1 units are sent the data as a unit rather than as a tachograph, so the
                // wording differs.
                if (myModel.CurrentTachographIsM1N1)
                {
                    return WPResources.WPInfoSentToUnit;
                }
                else
                {
                    return WPResources.InformationSentToTheTachograph;
                }
            }
        }

        public string WFactorText
        {
            get
            {
                // Read from the model on every binding. The model is disposed on deactivation, so
                // this must not be read afterwards.
                return string.Format(WPResources.WEqualsParam, myModel.GetAveragedWFactor());
            }
        }

        public string KFactorText
        {
            get
            {
                return string.Format(WPResources.KEquals, myModel.GetCalculatedKFactor());
            }
        }

        public Visibility ShowKFactorText
        {
            // The K factor is hidden for M1N1 units, which only show the W factor.
            get { return myModel.CurrentTachographIsM1N1 ? Visibility.Collapsed : Visibility.Visible; }
        }

        #endregion

    }


}
