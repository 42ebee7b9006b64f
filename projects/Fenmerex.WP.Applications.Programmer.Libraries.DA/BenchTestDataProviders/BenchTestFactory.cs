/*
 * Chooses and creates the bench test data provider for a tachograph type and a language tag.
 * BuildDataProvider rejects a null type, then BuildDataProviderTag turns the type into a family
 * prefix and appends the language tag only when that family's list contains it.
 * CreateProviderFromTag switches on the resulting string to create a provider. A language outside
 * the family list leaves the bare prefix, which selects that family's fallback provider. A type
 * matching no family yields an empty tag, which ends in an exception. The tag lists are only read,
 * and every call constructs a new provider instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Digital;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.NonRadio;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Radio;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders
{
    public class BenchTestFactory : IBenchTestFactory
    {
        /// <summary>
        /// The three prefixes differ, so one language gives a distinct tag per family, such as
        /// "D-UK" and "R-UK"; each bare prefix is also a case label in CreateProviderFromTag.
        /// </summary>
        private const string DIGITAL_PREFIX    = "D-";
        private const string RADIO_PREFIX      = "R-";
        private const string NONRADIO_PREFIX   = "NR-";

        /// <summary>
        /// Every entry here has a matching "D-" case in CreateProviderFromTag; an entry without one
        /// would build a tag that reaches the default branch and throws.
        /// </summary>
        private readonly List<string> _digitalAlphaRefTags = new List<string>
                {
                    "UK", "IRL", "F", "I", "E", "B", "P", "S", "DK", "NL", "L", "SRB", "SLO" 
                };

        /// <summary>
        /// Unlike the digital list this includes "PL" and "D" and omits "E", "P", "SRB" and "SLO",
        /// so "E" on a radio-style tachograph gives the bare "R-" tag and the fallback radio
        /// provider.
        /// </summary>
        private readonly List<string> _radioAlphaRefTags = new List<string>
                {
                    "UK", "IRL", "F", "I", "B", "PL", "D", "NL", "S", "DK", "L"
                };

        /// <summary>
        /// Holds the same entries as the radio list, but only the non-radio branch reads it, so
        /// editing one list leaves the other family unchanged.
        /// </summary>
        private readonly List<string> _nonRadioAlphaRefTags = new List<string>
                {
                    "UK", "IRL", "F", "I", "B", "PL", "D", "NL", "S", "DK", "L" 
                };

        /// <summary>
        /// A null tachoType throws ArgumentNullException before any tag is built. A null or
        /// unlisted languageAlphaRefTag is not an error: List.Contains returns false for it, so the
        /// family's fallback provider is used.
        /// </summary>
        public IBenchTestDataProvider BuildDataProvider(ITachoType tachoType, string languageAlphaRefTag)
        {
            if (tachoType == null)
                throw new ArgumentNullException("tachoType");

            string testDataTag = BuildDataProviderTag(tachoType, languageAlphaRefTag);

            return CreateProviderFromTag(testDataTag);
        }

        /// <summary>
        /// The checks run in order, so a type reporting IsDigital gets "D-" even if it also reports
        /// IsAnalogue, and analogue types split on IsRadioStyle. Digital with "SRB" gives "D-SRB";
        /// digital with "PL" gives "D-"; a type neither digital nor analogue gives "", which no
        /// case matches.
        /// </summary>
        private string BuildDataProviderTag(ITachoType tachoType, string languageAlphaRefTag)
        {
            var benchTestDataProviderTag = new System.Text.StringBuilder();

            if (tachoType.IsDigital)
            {
                benchTestDataProviderTag.Append(DIGITAL_PREFIX);

                // Contains uses the default case-sensitive string comparison, so "uk" is not found
                // and only the prefix is kept.
                if (_digitalAlphaRefTags.Contains(languageAlphaRefTag))
                    benchTestDataProviderTag.Append(languageAlphaRefTag);
            }
            else if (tachoType.IsAnalogue && tachoType.IsRadioStyle)
            {
                benchTestDataProviderTag.Append(RADIO_PREFIX);

                if (_radioAlphaRefTags.Contains(languageAlphaRefTag))
                    benchTestDataProviderTag.Append(languageAlphaRefTag);
            }
            else if (tachoType.IsAnalogue && !tachoType.IsRadioStyle)
            {
                benchTestDataProviderTag.Append(NONRADIO_PREFIX);

                if (_nonRadioAlphaRefTags.Contains(languageAlphaRefTag))
                    benchTestDataProviderTag.Append(languageAlphaRefTag);
            }

            return benchTestDataProviderTag.ToString();
        }

        /// <summary>
        /// Several tags share a class: "D-UK" and "D-IRL" both give UKDigitalBenchTestDataProvider,
        /// and "R-DK" gives GermanRadioBenchTestDataProvider.
        /// </summary>
        private IBenchTestDataProvider CreateProviderFromTag(string dataProviderTag)
        {
            IBenchTestDataProvider testProvider = null;
            // The tag is traced before the switch, so an unrecognised tag is still written out
            // before the exception.
            Trace.WriteLine("********* :" + dataProviderTag);

            switch (dataProviderTag)
            {

                // Bare-prefix cases are reached when the language tag was not in the family's
                // list, and select that family's UKMKII provider.
                case DIGITAL_PREFIX:
                    testProvider = new UKMKIIDigitalBenchTestDataProvider();
                    break;
                case RADIO_PREFIX:
                    testProvider = new UKMKIIRadioBenchTestDataProvider();
                    break;
                case NONRADIO_PREFIX:
                    testProvider = new UKMKIINonRadioBenchTestDataProvider();
                    break;
                #region Digital

                case "D-UK":
                    testProvider = new UKDigitalBenchTestDataProvider();
                    break;
                case "D-IRL":
                    testProvider = new UKDigitalBenchTestDataProvider();
                    break;
                case "D-F":
                    testProvider = new FrenchDigitalBenchTestDataProvider();
                    break;
                case "D-I":
                    testProvider = new FrenchDigitalBenchTestDataProvider();
                    break;
                case "D-E":
                    testProvider = new SpanishDigitalBenchTestDataProvider();
                    break;
                case "D-B":
                    testProvider = new IxladexDigitalBenchTestDataProvider();
                    break;
                case "D-P":
                    testProvider = new PortugueseDigitalBenchTestDataProvider();
                    break;
                case "D-S":
                    testProvider = new SwedishDigitalBenchTestDataProvider();
                    break;
                case "D-DK":
                    testProvider = new DanishDigitalBenchTestDataProvider();
                    break;
                case "D-NL":
                    testProvider = new DutchDigitalBenchTestDataProvider();
                    break;
                case "D-L":
                    testProvider = new IxladexDigitalBenchTestDataProvider();
                    break;
                case "D-SRB":
                    testProvider = new SerbianDigitalBenchTestDataProvider();
                    break;
                case "D-SLO":
                    testProvider = new SlovenianDigitalBenchTestDataProvider();
                    break;
                #endregion Digital

                #region Radio

                case "R-UK":
                    testProvider = new UKRadioBenchTestDataProvider();
                    break;
                case "R-IRL":
                    testProvider = new UKRadioBenchTestDataProvider();
                    break;
                case "R-F":
                    testProvider = new FrenchRadioBenchTestDataProvider();
                    break;
                case "R-I":
                    testProvider = new FrenchRadioBenchTestDataProvider();
                    break;
                case "R-B":
                    testProvider = new IxladexRadioBenchTestDataProvider();
                    break;
                case "R-PL":
                    testProvider = new BelgianRadioBenchTestDataProvider();
                    break;
                case "R-D":
                    testProvider = new GermanRadioBenchTestDataProvider();
                    break;
                case "R-NL":
                    testProvider = new DutchRadioBenchTestDataProvider();
                    break;
                case "R-S":
                    testProvider = new SwedishRadioBenchTestDataProvider();
                    break;
                case "R-DK":
                    testProvider = new GermanRadioBenchTestDataProvider();
                    break;
                case "R-L":
                    testProvider = new IxladexRadioBenchTestDataProvider();
                    break;
                #endregion Radio
                #region NonRadio

                case "NR-UK":
                    testProvider = new UKNonRadioBenchTestDataProvider();
                    break;
                case "NR-IRL":
                    testProvider = new UKNonRadioBenchTestDataProvider();
                    break;
                case "NR-F":
                    testProvider = new FrenchNonRadioBenchTestDataProvider();
                    break;
                case "NR-I":
                    testProvider = new FrenchNonRadioBenchTestDataProvider();
                    break;
                case "NR-B":
                    testProvider = new IxladexNonRadioBenchTestDataProvider();
                    break;
                case "NR-PL":
                    testProvider = new BelgianNonRadioBenchTestDataProvider();
                    break;
                case "NR-D":
                    testProvider = new GermanNonRadioBenchTestDataProvider();
                    break;
                case "NR-NL":
                    testProvider = new DutchNonRadioBenchTestDataProvider();
                    break;
                case "NR-S":
                    testProvider = new SwedishNonRadioBenchTestDataProvider();
                    break;
                case "NR-DK":
                    testProvider = new GermanNonRadioBenchTestDataProvider();
                    break;
                case "NR-L":
                    testProvider = new IxladexNonRadioBenchTestDataProvider();
                    break;
                #endregion NonRadio
                // Any other tag, including the empty one from an unmatched tachograph type, throws
                // SyleliaException with LANGUAGE_002_PROVIDER_NOT_FOUND and the tag in
                // SupportingData. Because every case creates a new provider, the method never
                // returns null.
                default:
                    throw new SyleliaException("Unrecognised bench test data provider tag",
                        EnumErrorCode.LANGUAGE_002_PROVIDER_NOT_FOUND,
                        new SyleliaAppExtendedExceptionInfo { SupportingData = "Tag = " + dataProviderTag });
            }

            return testProvider;
        }
    }
}
