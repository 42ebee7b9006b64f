/*
 * Shows tachograph configuration parameters as a paged list of name and value pairs, filled from
 * messages on the event aggregator. The constructor subscribes and turns off Next and Previous.
 * Each SE5000ConfigurationParameterMessage builds a fresh collection, sets it through the property
 * so the view is told, and then copies every incoming parameter into a TachoParameter.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Messages;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SE5000ParametersViewModel : PageViewModel, ISE5000ParametersViewModel, IHandle<SE5000ConfigurationParameterMessage>
    {
        #region Properties

        private PaginatedObservableCollection<TachoParameter> _tachoParameters;
        public PaginatedObservableCollection<TachoParameter> TachoParameters
        {
            get => _tachoParameters;
            // Only HandleAsync sets this, so the view never gets a collection from outside this
            // class.
            private set
            {
                _tachoParameters = value;
                NotifyOfPropertyChange(() => TachoParameters);
            }
        }

        #endregion Properties

        #region Constructors

        public SE5000ParametersViewModel()
        {
            // Subscribing in the constructor lets this page get parameters read earlier, even
            // before it is shown.
            EA.Subscribe(this);
            // Nothing in this class turns these back on, so the page stays without Next or
            // Previous.
            this.CanPrevious = false;
            this.CanNext = false;
            this.Description = WPResources.WPParameters;
        }

        #endregion Constructors

        public Task HandleAsync(SE5000ConfigurationParameterMessage message, CancellationToken cancellationToken)
        {
            // Each message replaces the whole collection, 500 items per page, so earlier
            // parameters are dropped, not merged.
            TachoParameters = new PaginatedObservableCollection<TachoParameter>() { PageSize = 500 }; //change this number to change amount of results per PaginatedObservableCollection, https://codereview.stackexchange.com/questions/193340/paginatedobservablecollectiont
            var configParameters = message.ConfigParams;
            // An empty parameter list still replaces the old collection, leaving the page empty.
            foreach (var configParameter in configParameters)
            {
                // This adds through the field, which already holds the collection assigned just
                // above, so the items reach the one the view was told about.
                _tachoParameters.Add(new TachoParameter()
                {
                    Name = configParameter.Name,
                    Value = configParameter.Value
                });
            }
            return Task.CompletedTask;
        }
    }
}
