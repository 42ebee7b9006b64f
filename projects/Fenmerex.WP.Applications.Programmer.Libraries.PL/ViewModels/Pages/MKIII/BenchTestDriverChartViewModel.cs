/*
 * Shows the driver chart image for a bench test page, chosen once from the current country when
 * the page model is built. The constructor validates its dependencies and sets the description
 * from the bench test model's tacho type and the driver-chart label. It then sets navigation so
 * the page can go forward but not back, and resolves the image through DetermineCurrentChart. The
 * country-to-chart mapping matches the crew chart page, using _Driver keys in place of _Crew ones.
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
    public class BenchTestDriverChartViewModel : PageViewModel, IBenchTestDriverChartViewModel
    {
        /// <summary>
        /// Null until DetermineCurrentChart finds a matching country; an unlisted country leaves it
        /// null.
        /// </summary>
        private ImageSource _chartSource;
        /// <summary>
        /// Read only in the constructor, to get the tacho type for the description.
        /// </summary>
        private readonly IBenchTestModel _model;

        public ImageSource ChartSource
        {
            get { return _chartSource; }
            // Raises change notification so a view bound to ChartSource refreshes; the constructor
            // path bypasses this by writing the field.
            set
            {
                _chartSource = value;
                NotifyOfPropertyChange(() => ChartSource);
            }
        }

        public BenchTestDriverChartViewModel(IBenchTestModel model, ISettingsDataProvider dataProvider)
        {
            if (model == null) throw new ArgumentNullException("model");
            // Unlike the model, the data provider is not stored; only its current country is used,
            // just below.
            if (dataProvider == null) throw new ArgumentNullException("dataProvider");

            _model = model;

            Description = string.Format(WPResources.BenchTestCountryTacho, _model.TachoType().TachoNameId, WPResources.DriverChart);

            // The reverse of the crew page: forward is allowed, back is blocked.
            CanNext = true;
            CanPrevious = false;

            DetermineCurrentChart(dataProvider.CurrentCountry);
        }

        /// <summary>
        /// Groups countries onto six driver chart keys: UK_Driver for the first group (GB and UK
        /// both included), French_Driver for FR and PT, German_Driver for DE and AT, and
        /// single-country keys for SE, BE and NL. Each key is looked up in the Fenmerex.WP.Themes
        /// shared resources and cast to ImageSource. For example, a current country of AT yields
        /// German_Driver. There is no default case, so any other country keeps a null chart.
        /// </summary>
        private void DetermineCurrentChart(Applications.Programmer.Libraries.DA.Interfaces.DataModels.ICountryType currentCountry)
        {
            switch (currentCountry.CountryId)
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
                    _chartSource = (ImageSource)SharedResources.TryFindResource("UK_Driver",
                        null, "Fenmerex.WP.Themes");
                    break;
                case Common.XCut.Enum.EnumSupportedCountry.FR:
                case Common.XCut.Enum.EnumSupportedCountry.PT:
                    _chartSource = (ImageSource)SharedResources.TryFindResource("French_Driver",
                        null, "Fenmerex.WP.Themes");
                    break;
                case Common.XCut.Enum.EnumSupportedCountry.DE:
                case Common.XCut.Enum.EnumSupportedCountry.AT:
                    _chartSource = (ImageSource)SharedResources.TryFindResource("German_Driver",
                        null, "Fenmerex.WP.Themes");
                    break;
                case Common.XCut.Enum.EnumSupportedCountry.SE:
                    _chartSource = (ImageSource)SharedResources.TryFindResource("Swedish_Driver",
                        null, "Fenmerex.WP.Themes");
                    break;
                case Common.XCut.Enum.EnumSupportedCountry.BE:
                    _chartSource = (ImageSource)SharedResources.TryFindResource("Belgian_Driver",
                        null, "Fenmerex.WP.Themes");
                    break;
                case Common.XCut.Enum.EnumSupportedCountry.NL:
                    _chartSource = (ImageSource)SharedResources.TryFindResource("Dutch_Driver",
                        null, "Fenmerex.WP.Themes");
                    break;
            }
            // Written after the switch for every country, matched or not.
            Trace.WriteLine("Driver Chart for Country: " + currentCountry.AlphaRefTag);
        }
    }
}
