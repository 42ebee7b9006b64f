/*
 * Shows the crew chart image for a bench test page, choosing it from the current country when the
 * page model is built. The constructor checks its two dependencies and builds the page description
 * from the bench test model's tacho type. It then sets the wizard navigation flags and calls
 * DetermineCurrentChart, which maps the country to a chart key in the shared theme resources. The
 * chosen image is exposed through ChartSource for the view to bind to.
 */
using System;
using System.Diagnostics;
using System.Windows.Media;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Enums;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Attributes.Attributes;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    [ExportPageViewModel(PageIdentifier.Page_MkIII_BenchTestSelectCrewOrDriverChart)]
    public class BenchTestCrewChartViewModel : PageViewModel, IBenchTestCrewChartViewModel
    {
        /// <summary>
        /// Holds the chart image. DetermineCurrentChart writes it directly, and it stays null for
        /// any country the switch does not list.
        /// </summary>
        private ImageSource _chartSource;
        private readonly IBenchTestModel _model;
        /// <summary>
        /// Stored alongside the model; the constructor reads the current country from it once.
        /// </summary>
        private readonly ISettingsDataProvider _dataProvider;

        public ImageSource ChartSource
        {
            get { return _chartSource; }
            // Setting through the property raises change notification, so a bound view picks up a
            // new image; writing the field directly does not.
            set
            {
                _chartSource = value;
                NotifyOfPropertyChange(() => ChartSource);
            }
        }

        public BenchTestCrewChartViewModel(IBenchTestModel model, ISettingsDataProvider dataProvider)
        {
            if (model == null) throw new ArgumentNullException("model");
            if (dataProvider == null) throw new ArgumentNullException("dataProvider");

            _model = model;
            _dataProvider = dataProvider;

            // Fills the BenchTestCountryTacho format with the model's tacho name id and the
            // crew-chart label.
            Description = string.Format(WPResources.BenchTestCountryTacho, _model.TachoType().TachoNameId, WPResources.CrewChart);


            // This page permits going back but not forward.
            CanNext = false;
            CanPrevious = true;

            // Runs after the description and flags are set. It assigns the field directly, so no
            // property-change notification is raised for the initial chart.
            DetermineCurrentChart(_dataProvider.CurrentCountry);

        }

        /// <summary>
        /// Maps the country to one of six crew chart keys: one shared chart for the long first
        /// group, which holds both GB and UK, and separate charts for FR/PT, DE/AT, SE, BE and NL.
        /// A country with no case leaves the field unchanged. The lookup result is cast directly,
        /// so a resource of another type would throw InvalidCastException.
        /// </summary>
        private void DetermineCurrentChart(Applications.Programmer.Libraries.DA.Interfaces.DataModels.ICountryType countryType)
        {
            switch (countryType.CountryId)
            {
                case Common.XCut.Enum.EnumSupportedCountry.BiH:
                case Common.XCut.Enum.EnumSupportedCountry.CZ:
                case Common.XCut.Enum.EnumSupportedCountry.ES:
                case Common.XCut.Enum.EnumSupportedCountry.FI:
                case Common.XCut.Enum.EnumSupportedCountry.GB:
                case Common.XCut.Enum.EnumSupportedCountry.GR:
                case Common.XCut.Enum.EnumSupportedCountry.HR:
                case Common.XCut.Enum.EnumSupportedCountry.HU:
                case Common.XCut.Enum.EnumSupportedCountry.IE:
                case Common.XCut.Enum.EnumSupportedCountry.IS:
                case Common.XCut.Enum.EnumSupportedCountry.IT:
                case Common.XCut.Enum.EnumSupportedCountry.KZ:
                case Common.XCut.Enum.EnumSupportedCountry.ME:
                case Common.XCut.Enum.EnumSupportedCountry.MT:
                case Common.XCut.Enum.EnumSupportedCountry.NO:
                case Common.XCut.Enum.EnumSupportedCountry.PL:
                case Common.XCut.Enum.EnumSupportedCountry.SI:
                case Common.XCut.Enum.EnumSupportedCountry.SK:
                case Common.XCut.Enum.EnumSupportedCountry.SM:
                case Common.XCut.Enum.EnumSupportedCountry.TR:
                case Common.XCut.Enum.EnumSupportedCountry.UK:
                case Common.XCut.Enum.EnumSupportedCountry.XK:
                    _chartSource = (ImageSource)SharedResources.TryFindResource("UK_Crew",
                        null, "Fenmerex.WP.Themes");
                    break;
                case Common.XCut.Enum.EnumSupportedCountry.FR:
                case Common.XCut.Enum.EnumSupportedCountry.PT:
                    _chartSource = (ImageSource)SharedResources.TryFindResource("French_Crew",
                        null, "Fenmerex.WP.Themes");
                    break;
                case Common.XCut.Enum.EnumSupportedCountry.DE:
                case Common.XCut.Enum.EnumSupportedCountry.AT:
                    _chartSource = (ImageSource)SharedResources.TryFindResource("German_Crew",
                        null, "Fenmerex.WP.Themes");
                    break;
                case Common.XCut.Enum.EnumSupportedCountry.SE:
                    _chartSource = (ImageSource)SharedResources.TryFindResource("Swedish_Crew",
                        null, "Fenmerex.WP.Themes");
                    break;
                case Common.XCut.Enum.EnumSupportedCountry.BE:
                    _chartSource = (ImageSource)SharedResources.TryFindResource("Belgian_Crew",
                        null, "Fenmerex.WP.Themes");
                    break;
                case Common.XCut.Enum.EnumSupportedCountry.NL:
                    _chartSource = (ImageSource)SharedResources.TryFindResource("Dutch_Crew",
                        null, "Fenmerex.WP.Themes");
                    break;
            }
            // Logged for every country, including one with no matching case, using the country's
            // AlphaRefTag.
            Trace.WriteLine("Crew Chart for Country: " + countryType.AlphaRefTag);
        }
    }
}
