/*
 * Picks the help PDF bookmark and page description for a help request from localized resources,
 * based on the running application, the connected tachograph model and the requested help section.
 * The constructor logs its inputs, runs the private lookup once, then copies the trimmed bookmark
 * and the description into properties that cannot be set from outside. The lookup reads the
 * EventSourceName app setting first, and only the MKIIIProgrammer branch goes on to switch by
 * model and then by section. The two custom bench test paths read their bookmark from the instance
 * dictionary and set HelpDocument to a fixed prefix; all other paths leave it empty.
 */
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;

    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Resources.Properties;

    /// <summary>
    /// Represents a message to and from a provider of help
    /// </summary>
    public sealed class HelpRequestMessage
    {
        #region Member Variables

        /// <summary>
        /// The help book mark
        /// </summary>
        private string appDefaultPdfBookmark;

        /// <summary>
        /// The page description
        /// </summary>
        private string appDefaultPageDescription;

        #endregion

        /// <summary>
        /// The instance, key value pair dictionary
        /// </summary>
        private readonly Dictionary<EnumHelpFileSection, string> instance = new Dictionary<EnumHelpFileSection, string>
                                                                                {
                                                                                    {
                                                                                        EnumHelpFileSection.CustomBenchTestApplication,
                                                                                        EnumNamedDestinations.MKIII_ProgNTest.ToString()
                                                                                        },
                                                                                    {
                                                                                        EnumHelpFileSection.CDTestTrackMenu,
                                                                                        EnumNamedDestinations.M1N1_ProgNTest.ToString()
                                                                                        },
                                                                                    {
                                                                                        EnumHelpFileSection.OneThouMtrTestHelpRollingRoadMenu,
                                                                                        EnumNamedDestinations.MKIII_ProgNTest.ToString()
                                                                                        }
                                                                                };

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpRequestMessage" /> class.
        /// </summary>
        /// <param name="helpBookmark">The help book mark.</param>
        /// <param name="pageDescription">The page description.</param>
        /// <param name="connectedTachoId">The connected tacho id.</param>
        /// <param name="tachoNameId">The tacho name id.</param>
        /// <param name="helpFileSection">The help file section.</param>
        public HelpRequestMessage(
            string helpBookmark,
            string pageDescription,
            EnumSupportedTachographModel connectedTachoId,
            string tachoNameId,
            EnumHelpFileSection helpFileSection)
        {
            // Logs every argument before any lookup runs, so the trace shows the request even if
            // the lookup later throws. String concatenation writes a null tachoNameId as nothing,
            // and the enum arguments appear by member name. Trace output is compiled in only when
            // the TRACE symbol is defined, and it goes to whatever trace listeners are configured.
            Trace.WriteLine(
                "[HelpRequestMessage]-Constructor entered ----------------------------------------------------- \nHelpBookmark=" + helpBookmark +
                "\npageDescription=" + pageDescription + "\nconnectedTachoId=" + connectedTachoId + "\ntachoNameId=" + tachoNameId + "\nHelpFileSection=" +
                helpFileSection);
            // Must run before the two assignments below, because it is the only place that fills
            // the private bookmark and description fields and sets the HelpDocument property. The
            // instance dictionary it reads is already built here, since field initializers run
            // before the constructor body.
            this.GetApplicationHelpPdfDefaults(connectedTachoId, tachoNameId, helpFileSection);
            // Every branch of the lookup assigns the bookmark field, so it holds a value by the
            // time Trim runs. Trim removes leading and trailing white space from the chosen text,
            // so a resource value with a stray trailing space still produces a clean bookmark; the
            // description below is not trimmed.
            this.HelpBookmark = this.appDefaultPdfBookmark.Trim();
            // Copied as is, including text already formatted with tachoNameId in the nested
            // default cases. Both this property and HelpBookmark have private setters, so after
            // construction their values stay fixed for the life of the message.
            this.PageDescription = this.appDefaultPageDescription;
            // This second trace line records the result, so each construction leaves a pair of
            // entries in the trace: the inputs first, then the chosen bookmark and description.
            Trace.WriteLine("Help File link created \nHelpBookmark(page no)=" + this.HelpBookmark + "\nPageDescription=" + this.PageDescription);
        }

        /// <summary>
        /// Gets the message help book mark.
        /// </summary>
        /// <value>The message help book mark.</value>
        public string HelpBookmark { get; private set; }

        /// <summary>
        /// Gets the message page description.
        /// </summary>
        /// <value>
        /// The message page description.
        /// </value>
        public string PageDescription { get; private set; }

        /// <summary>
        /// Gets or sets the help document.
        /// </summary>
        /// <value>
        /// The help document.
        /// </value>
        public string HelpDocument { get; set; }        

        /// <summary>
        /// Gets the application help help book mark and its related description.
        /// </summary>
        /// <param name="connectedTachoId">The connected tacho id.</param>
        /// <param name="tachoNameId">The tacho name id.</param>
        /// <param name="helpFileSection">The help file section.</param>
        private void GetApplicationHelpPdfDefaults(EnumSupportedTachographModel connectedTachoId, string tachoNameId, EnumHelpFileSection helpFileSection)
        {
            //// * TIICDEV-3682, when the help is called from the current app then there is no helpdocument was created(helpdocument value is String.Empty) 
            this.HelpDocument = string.Empty;
            // Selects the calling application from the EventSourceName key in appSettings.
            // Matching against the literal labels below is exact and case-sensitive; a missing key
            // yields null, and a null or unmatched value goes to the default branch at the end.
            // For every application except WorkshopSettings and MKIIIProgrammer, the tacho model,
            // the tacho name and the help section are all ignored and one fixed pair of resources
            // is used.
            switch (ConfigurationManager.AppSettings["EventSourceName"])
            {
                // Workshop settings: only the help section decides between the custom bench test
                // entry and the general workshop settings page; connectedTachoId and tachoNameId
                // play no part in this branch.
                case "OPTIMO WorkshopSettings":
                    // Custom bench test help requested from workshop settings is the first of the
                    // two paths in this method that give HelpDocument a non-empty value, which is
                    // why the prefix is assigned just below.
                    if (helpFileSection == EnumHelpFileSection.CustomBenchTestApplication)
                    {
                        ////this condition is for CBT help from WS
                        this.HelpDocument = EnumHelpDocumentPrefix.WPHELPPDF.ToString(); 
                        // The guard above makes the key CustomBenchTestApplication, which the
                        // dictionary holds, so the indexer finds it and returns the
                        // MKIII_ProgNTest member name of EnumNamedDestinations as text. Removing
                        // that dictionary entry would make this line throw KeyNotFoundException.
                        this.appDefaultPdfBookmark = this.instance[helpFileSection];
                        // The description comes from the CustomBenchTest resource, the same one
                        // used by the CDTestTrackMenu path under MKIIIProgrammer, although the
                        // bookmarks of those two paths come from different dictionary entries.
                        this.appDefaultPageDescription = WPResources.CustomBenchTest;
                    }
                    else
                    {
                        // Any other section falls here: HelpDocument keeps the empty value set at
                        // the top of the method, and the fixed workshop settings bookmark and
                        // description are used regardless of which section was asked for.
                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo211WorkshopSettings;
                        this.appDefaultPageDescription = WPResources.WorkshopSettings;
                    }

                    // Ends the whole WorkshopSettings branch, covering both the bench test path
                    // and the general path; C# does not allow control to fall through from one
                    // non-empty case into the next.
                    break;
                // SE5000 configuration station: one fixed bookmark and description, whatever
                // section, model or tacho name the caller passed.
                case "OPTIMO SE5000CS":
                    this.appDefaultPdfBookmark = WPResources.WPHelpPgNo5SE5000ConfigurationStation;
                    this.appDefaultPageDescription = WPResources.WPSE5000CS;
                    break;
                // Application sheets use one fixed pair; helpFileSection has no effect, so every
                // request made while this application is running gets the same bookmark and
                // description.
                case "OPTIMO ApplicationSheet":
                    this.appDefaultPdfBookmark = WPResources.WPHelpPgNo6ApplicationSheets;
                    this.appDefaultPageDescription = WPResources.APPLICATIONSHEET;
                    break;
                // Cross reference tables follow the same fixed pattern as the cases above: one
                // bookmark resource and one description resource, with HelpDocument left empty.
                case "OPTIMO CrossReference":
                    this.appDefaultPdfBookmark = WPResources.WPHelpPgNo7CrossReferenceTables;
                    this.appDefaultPageDescription = WPResources.CrossReference;
                    break;
                // Tachograph swap: a fixed pair, with none of the three lookup arguments
                // consulted.
                case "OPTIMO TachographSwap":
                    this.appDefaultPdfBookmark = WPResources.WPHelpPgNo8TachoSwap;
                    this.appDefaultPageDescription = WPResources.TachoSwap;
                    break;
                // This label matches the sensor test application by name; it is unrelated to the
                // SensorTest help section that the per-model switches further down handle.
                case "OPTIMO SensorTest":
                    this.appDefaultPdfBookmark = WPResources.WPHelpPgNo9SenderTestingandCableVerification;
                    this.appDefaultPageDescription = WPResources.SensorAndCableTest;
                    break;
                // Product upgrade: a fixed pair; like every application case here apart from
                // WorkshopSettings and MKIIIProgrammer, HelpDocument stays empty.
                case "OPTIMO ProductUpgrade":
                    this.appDefaultPdfBookmark = WPResources.WPHelpPgNo10ProductUpgrade;
                    this.appDefaultPageDescription = WPResources.ProductUpgrade;
                    break;
                // The programmer application is the only branch that looks at the connected
                // tachograph model; it resolves help in up to three steps: the custom bench test
                // check, then the model, then the section within that model.
                case "OPTIMO MKIIIProgrammer":
                    // CDTestTrackMenu is tested before the model switch, so it takes priority for
                    // every connected model, including models that the inner switch does not list.
                    if (helpFileSection == EnumHelpFileSection.CDTestTrackMenu)
                    {
                        ////* TIICDEV-3682, this if conditions is for CBT help from PT
                        this.HelpDocument = EnumHelpDocumentPrefix.WPHELPPDF.ToString(); 
                        // Same dictionary lookup as the workshop path but keyed by
                        // CDTestTrackMenu, giving the M1N1_ProgNTest member name as the bookmark
                        // text; the guard just above guarantees that the key is present.
                        this.appDefaultPdfBookmark = this.instance[helpFileSection];
                        // Shares the CustomBenchTest description with the workshop path, so the
                        // two bench test paths differ only in their bookmark.
                        this.appDefaultPageDescription = WPResources.CustomBenchTest;
                    }
                    else
                    {
                        // Each listed model has its own nested switch on helpFileSection whose
                        // cases point to that model's resources. A section a model does not list
                        // falls to that model's own default, a programming and testing page
                        // described with the tacho name. A model not listed at all falls to the
                        // outer default at the end of this switch.
                        switch (connectedTachoId)
                        {
                            // DTCO1381 has the widest set of the fourteen listed models: sixteen
                            // sections, including Pin, both the serial and CAN bus data tests, and
                            // both 1000 m menus.
                            case EnumSupportedTachographModel.DTCO1381:
                                // Example: helpFileSection SpeedSimulator gives
                                // WPHelpPgNo115SpeedSimulator with the SpeedSimluator description,
                                // while a section absent from this list, such as TachographReset
                                // or KFactorTest, reaches the default case at the bottom.
                                switch (helpFileSection)
                                {
                                    // ReadAndModifyData is handled by every listed model except
                                    // VR8300TR, Kienzle1318TR and Kienzle1314TR, which send it to
                                    // their default page.
                                    case EnumHelpFileSection.ReadAndModifyData:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo111ReadandModifyData;
                                        this.appDefaultPageDescription = WPResources.READAndMODIFYDATA;
                                        break;
                                    // TachoInformation is listed for DTCO1381, VR2400CD,
                                    // Kienzle1324TCO, KienzleASTRONIC, ActiaSmartach and both
                                    // Efkon models; for the remaining models it falls back.
                                    case EnumHelpFileSection.TachoInformation:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo112TachoInformation;
                                        this.appDefaultPageDescription = WPResources.TACHOINFORMATION;
                                        break;
                                    // BenchTest appears for every listed model except M1N1TR,
                                    // which sends it to its default page.
                                    case EnumHelpFileSection.BenchTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo113BenchTest;
                                        this.appDefaultPageDescription = WPResources.BENCHTEST;
                                        break;
                                    // FixedDistance1 and FixedDistance2 are separate sections with
                                    // separate bookmarks and descriptions in every model that
                                    // lists both.
                                    case EnumHelpFileSection.FixedDistance1:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo114FixedDistance1;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST1;
                                        break;
                                    case EnumHelpFileSection.SpeedSimulator:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo115SpeedSimulator;
                                        this.appDefaultPageDescription = WPResources.SpeedSimluator;
                                        break;
                                    // C3RpmTest is listed for DTCO1381, VR2400CD, VR2400KP,
                                    // VR8300TR, Kienzle1318TR and EGK100 only.
                                    case EnumHelpFileSection.C3RpmTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo116C3RPMTest;
                                        this.appDefaultPageDescription = WPResources.C3RPMTEST;
                                        break;
                                    // DTCs appear for DTCO1381, VR2400CD, Kienzle1324TCO,
                                    // KienzleASTRONIC, ActiaSmartach and both Efkon models.
                                    case EnumHelpFileSection.DTCs:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo117DTCs;
                                        this.appDefaultPageDescription = WPResources.Dtcs;
                                        break;
                                    case EnumHelpFileSection.FixedDistance2:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo118FixedDistance2;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST2;
                                        break;
                                    // FixedDistance2 and WPRollingRoad are the only two sections
                                    // that every listed model handles.
                                    case EnumHelpFileSection.WPRollingRoad:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo119RollingRoad;
                                        this.appDefaultPageDescription = WPResources.WPRollingRoad;
                                        break;
                                    // ClockTest is handled by every listed model except M1N1TR.
                                    case EnumHelpFileSection.ClockTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1110ClockTest;
                                        this.appDefaultPageDescription = WPResources.ClockTest;
                                        break;
                                    // Pin help exists only for this model and Kienzle1324TCO; for
                                    // any other listed model a Pin request lands on that model's
                                    // default page.
                                    case EnumHelpFileSection.Pin:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1111PIN;
                                        this.appDefaultPageDescription = WPResources.PIN;
                                        break;
                                    // DataTestSerial is listed for DTCO1381, VR2400CD, VR2400KP
                                    // and VR8300TR only.
                                    case EnumHelpFileSection.DataTestSerial:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1112DataTestSerial;
                                        this.appDefaultPageDescription = WPResources.SERIALDATA;
                                        break;
                                    // DataTestCanbus is listed for DTCO1381, VR2400CD,
                                    // Kienzle1324TCO, KienzleASTRONIC, ActiaSmartach and both
                                    // Efkon models.
                                    case EnumHelpFileSection.DataTestCanbus:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1113DataTestCANbus;
                                        this.appDefaultPageDescription = WPResources.CANBUSDATA;
                                        break;
                                    // The two 1000 m menus share one bookmark but keep different
                                    // descriptions, so both open the same page while the
                                    // description tells the track menu from the rolling road menu.
                                    case EnumHelpFileSection.OneThouMtrTestTrackMenu:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo11141000mTest;
                                        this.appDefaultPageDescription = WPResources.OneThousandMeterTestTrack;
                                        break;
                                    // Identical bookmark to the case above; only the description
                                    // resource changes, to OneThousandMeterTestRR.
                                    case EnumHelpFileSection.OneThouMtrTestRollingRoadMenu:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo11141000mTest;
                                        this.appDefaultPageDescription = WPResources.OneThousandMeterTestRR;
                                        break;
                                    // SensorTest is listed for DTCO1381, VR2400CD, VR8300TR,
                                    // Kienzle1324TCO, KienzleASTRONIC, ActiaSmartach and both
                                    // Efkon models.
                                    case EnumHelpFileSection.SensorTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1115SensorTest;
                                        this.appDefaultPageDescription = WPResources.SensorTest;
                                        break;
                                    // Reached for every section not matched above, for example
                                    // TachographReset, KFactorTest or DILCalculate.
                                    default:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo11SE5000ProgrammingTesting;
                                        // The TachographProgramming resource is used as a
                                        // composite format string with tachoNameId as argument
                                        // zero, so a {0} placeholder in it receives the tacho
                                        // name. A null tachoNameId formats as empty text, a format
                                        // with no placeholder ignores the argument, and a
                                        // placeholder numbered above zero would throw
                                        // FormatException.
                                        this.appDefaultPageDescription = string.Format(WPResources.TachographProgramming, tachoNameId);
                                        break;
                                }
                                // Leaves the model switch; the break at the end of the
                                // MKIIIProgrammer branch then leaves the application switch.
                                break;
                            // VR2400CD lists fourteen sections; unlike DTCO1381 it has no Pin or
                            // 1000 m menu cases, but it adds TachographReset.
                            case EnumSupportedTachographModel.DTCO1381VR2400CD:
                                // Example: SensorTest gives WPHelpPgNo1213SensorTest with the
                                // SensorTest description, while OneThouMtrTestTrackMenu, which has
                                // no case here, gives WPHelpPgNo12VR2400ProgrammingTesting and the
                                // formatted programming description.
                                switch (helpFileSection)
                                {
                                    case EnumHelpFileSection.ReadAndModifyData:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo121ReadModifyData;
                                        this.appDefaultPageDescription = WPResources.READAndMODIFYDATA;
                                        break;
                                    case EnumHelpFileSection.TachoInformation:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo122TachoInformation;
                                        this.appDefaultPageDescription = WPResources.TACHOINFORMATION;
                                        break;
                                    case EnumHelpFileSection.BenchTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo123BenchTest;
                                        this.appDefaultPageDescription = WPResources.BENCHTEST;
                                        break;
                                    case EnumHelpFileSection.FixedDistance1:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo124FixedDistance1;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST1;
                                        break;
                                    case EnumHelpFileSection.SpeedSimulator:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo125SpeedSimulator;
                                        this.appDefaultPageDescription = WPResources.SpeedSimluator;
                                        break;
                                    case EnumHelpFileSection.C3RpmTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo126C3RPMTest;
                                        this.appDefaultPageDescription = WPResources.C3RPMTEST;
                                        break;
                                    case EnumHelpFileSection.DTCs:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo127DTCs;
                                        this.appDefaultPageDescription = WPResources.Dtcs;
                                        break;
                                    case EnumHelpFileSection.FixedDistance2:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo128FixedDistance2;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST2;
                                        break;
                                    case EnumHelpFileSection.WPRollingRoad:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo129RollingRoad;
                                        this.appDefaultPageDescription = WPResources.WPRollingRoad;
                                        break;
                                    case EnumHelpFileSection.ClockTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1210ClockTest;
                                        this.appDefaultPageDescription = WPResources.ClockTest;
                                        break;
                                    case EnumHelpFileSection.DataTestSerial:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1211DataTestSerial;
                                        this.appDefaultPageDescription = WPResources.SERIALDATA;
                                        break;
                                    case EnumHelpFileSection.DataTestCanbus:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1212DataTestCANbus;
                                        this.appDefaultPageDescription = WPResources.CANBUSDATA;
                                        break;
                                    case EnumHelpFileSection.SensorTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1213SensorTest;
                                        this.appDefaultPageDescription = WPResources.SensorTest;
                                        break;
                                    // TachographReset is handled only for this model; every other
                                    // listed model sends it to its own default page.
                                    case EnumHelpFileSection.TachographReset:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1214TachoReset;
                                        this.appDefaultPageDescription = WPResources.TACHORESET;
                                        break;
                                    default:
                                        // Fallback page for VR2400CD; the description is built the
                                        // same way as in every nested default, with tachoNameId
                                        // formatted in.
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo12VR2400ProgrammingTesting;
                                        this.appDefaultPageDescription = string.Format(WPResources.TachographProgramming, tachoNameId);
                                        break;
                                }

                                break;
                            // VR2400KP lists eleven sections, adding KFactorTest and DILCalculate
                            // but lacking TachoInformation, DTCs, Pin, the CAN bus data test,
                            // SensorTest and the 1000 m menus.
                            case EnumSupportedTachographModel.DTCO1381VR2400KP:
                                // Example: DTCs is not listed here, so it resolves to
                                // WPHelpPgNo13VR8400ProgrammingTesting with the tacho name in the
                                // description.
                                switch (helpFileSection)
                                {
                                    case EnumHelpFileSection.ReadAndModifyData:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo131ReadModifyData;
                                        this.appDefaultPageDescription = WPResources.READAndMODIFYDATA;
                                        break;
                                    // For this model the bench test section points to a speed
                                    // scale selection resource rather than a plain bench test one,
                                    // while the description is still BENCHTEST.
                                    case EnumHelpFileSection.BenchTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo132BenchTestSpeedScaleSelection;
                                        this.appDefaultPageDescription = WPResources.BENCHTEST;
                                        break;
                                    case EnumHelpFileSection.FixedDistance1:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo133FixedDistance1;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST1;
                                        break;
                                    case EnumHelpFileSection.SpeedSimulator:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo134SpeedSimulator;
                                        this.appDefaultPageDescription = WPResources.SpeedSimluator;
                                        break;
                                    case EnumHelpFileSection.C3RpmTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo135C3RPMTest;
                                        this.appDefaultPageDescription = WPResources.C3RPMTEST;
                                        break;
                                    // KFactorTest is handled by three models only: this one,
                                    // Kienzle1318TR and Kienzle1314TR.
                                    case EnumHelpFileSection.KFactorTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo136KFactorTest;
                                        this.appDefaultPageDescription = WPResources.KFactorTest;
                                        break;
                                    // DILCalculate appears for this model, VR8300TR and
                                    // Kienzle1318TR; every other listed model falls back.
                                    case EnumHelpFileSection.DILCalculate:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo137DILCalculate;
                                        this.appDefaultPageDescription = WPResources.DILCalculate;
                                        break;
                                    case EnumHelpFileSection.FixedDistance2:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo138FixedDistance2;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST2;
                                        break;
                                    case EnumHelpFileSection.WPRollingRoad:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo139RollingRoad;
                                        this.appDefaultPageDescription = WPResources.WPRollingRoad;
                                        break;
                                    case EnumHelpFileSection.ClockTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1310ClockTest;
                                        this.appDefaultPageDescription = WPResources.ClockTest;
                                        break;
                                    case EnumHelpFileSection.DataTestSerial:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1311DataTestSerial;
                                        this.appDefaultPageDescription = WPResources.SERIALDATA;
                                        break;
                                    // Covers TachoInformation, DTCs, SensorTest and any other
                                    // section not listed for this model.
                                    default:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo13VR8400ProgrammingTesting;
                                        this.appDefaultPageDescription = string.Format(WPResources.TachographProgramming, tachoNameId);
                                        break;
                                }

                                break;
                            // VR8300TR lists ten sections; it has no ReadAndModifyData or
                            // TachoInformation case, so both reach the default.
                            case EnumSupportedTachographModel.DTCO1381VR8300TR:
                                // Example: DILCalculate gives WPHelpPgNo145DILCalculate with the
                                // DILCalculate description, while DataTestCanbus has no case and
                                // gives the VR8300 programming page.
                                switch (helpFileSection)
                                {
                                    case EnumHelpFileSection.BenchTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo141BenchTestSpeedScaleSelection;
                                        this.appDefaultPageDescription = WPResources.BENCHTEST;
                                        break;
                                    case EnumHelpFileSection.FixedDistance1:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo142FixedDistance1;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST1;
                                        break;
                                    case EnumHelpFileSection.SpeedSimulator:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo143SpeedSimulator;
                                        this.appDefaultPageDescription = WPResources.SpeedSimluator;
                                        break;
                                    case EnumHelpFileSection.C3RpmTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo144C3RPMTest;
                                        this.appDefaultPageDescription = WPResources.C3RPMTEST;
                                        break;
                                    case EnumHelpFileSection.DILCalculate:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo145DILCalculate;
                                        this.appDefaultPageDescription = WPResources.DILCalculate;
                                        break;
                                    case EnumHelpFileSection.FixedDistance2:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo146FixedDistance2;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST2;
                                        break;
                                    case EnumHelpFileSection.WPRollingRoad:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo147RollingRoad;
                                        this.appDefaultPageDescription = WPResources.WPRollingRoad;
                                        break;
                                    case EnumHelpFileSection.ClockTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo148ClockTest;
                                        this.appDefaultPageDescription = WPResources.ClockTest;
                                        break;
                                    case EnumHelpFileSection.DataTestSerial:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo149DataTestSerial;
                                        this.appDefaultPageDescription = WPResources.SERIALDATA;
                                        break;
                                    // SensorTest here uses WPHelpPgNo1410SensorTest; this model
                                    // has a serial data test case but no CAN bus one.
                                    case EnumHelpFileSection.SensorTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1410SensorTest;
                                        this.appDefaultPageDescription = WPResources.SensorTest;
                                        break;
                                    default:
                                        // Fallback page for VR8300TR, reached by every unlisted
                                        // section.
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo14VR8300ProgrammingTesting;
                                        this.appDefaultPageDescription = string.Format(WPResources.TachographProgramming, tachoNameId);
                                        break;
                                }

                                break;
                            // M1N1TR lists only three sections, so most requests for this model,
                            // such as BenchTest or ClockTest, resolve to its programming and
                            // testing page.
                            case EnumSupportedTachographModel.DTCO1381M1N1TR:
                                // Of the two fixed distance sections only FixedDistance2 has a
                                // case here; FixedDistance1 goes to the default.
                                switch (helpFileSection)
                                {
                                    case EnumHelpFileSection.ReadAndModifyData:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo151ReadandModifyData;
                                        this.appDefaultPageDescription = WPResources.READAndMODIFYDATA;
                                        break;
                                    case EnumHelpFileSection.FixedDistance2:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo152FixedDistance2;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST2;
                                        break;
                                    case EnumHelpFileSection.WPRollingRoad:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo153RollingRoad;
                                        this.appDefaultPageDescription = WPResources.WPRollingRoad;
                                        break;
                                    // CDTestTrackMenu never reaches this point, or any other
                                    // nested default, because the check before the model switch
                                    // intercepts it for every model.
                                    default:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo15M1N1ProgrammingTesting;
                                        this.appDefaultPageDescription = string.Format(WPResources.TachographProgramming, tachoNameId);
                                        break;
                                }

                                break;
                            // Kienzle1324TCO lists fourteen sections: the same set as DTCO1381
                            // minus C3RpmTest and DataTestSerial.
                            case EnumSupportedTachographModel.Kienzle1324TCO:
                                // Example: Pin gives WPHelpPgNo1610PIN with the PIN description,
                                // while C3RpmTest has no case and reaches the default.
                                switch (helpFileSection)
                                {
                                    case EnumHelpFileSection.ReadAndModifyData:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo161ReadandModifyData;
                                        this.appDefaultPageDescription = WPResources.READAndMODIFYDATA;
                                        break;
                                    case EnumHelpFileSection.TachoInformation:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo162TachoInformation;
                                        this.appDefaultPageDescription = WPResources.TACHOINFORMATION;
                                        break;
                                    case EnumHelpFileSection.BenchTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo163BenchTest;
                                        this.appDefaultPageDescription = WPResources.BENCHTEST;
                                        break;
                                    case EnumHelpFileSection.FixedDistance1:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo164FixedDistance1;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST1;
                                        break;
                                    case EnumHelpFileSection.SpeedSimulator:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo165SpeedSimulator;
                                        this.appDefaultPageDescription = WPResources.SpeedSimluator;
                                        break;
                                    case EnumHelpFileSection.DTCs:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo166DTCs;
                                        this.appDefaultPageDescription = WPResources.Dtcs;
                                        break;
                                    case EnumHelpFileSection.FixedDistance2:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo167FixedDistance2;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST2;
                                        break;
                                    case EnumHelpFileSection.WPRollingRoad:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo168RollingRoad;
                                        this.appDefaultPageDescription = WPResources.WPRollingRoad;
                                        break;
                                    case EnumHelpFileSection.ClockTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo169ClockTest;
                                        this.appDefaultPageDescription = WPResources.ClockTest;
                                        break;
                                    case EnumHelpFileSection.Pin:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1610PIN;
                                        this.appDefaultPageDescription = WPResources.PIN;
                                        break;
                                    case EnumHelpFileSection.DataTestCanbus:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1611DataTestCANbus;
                                        this.appDefaultPageDescription = WPResources.CANBUSDATA;
                                        break;
                                    // Both 1000 m menus again share WPHelpPgNo16121000mTest and
                                    // differ only in their description.
                                    case EnumHelpFileSection.OneThouMtrTestTrackMenu:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo16121000mTest;
                                        this.appDefaultPageDescription = WPResources.OneThousandMeterTestTrack;
                                        break;
                                    case EnumHelpFileSection.OneThouMtrTestRollingRoadMenu:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo16121000mTest;
                                        this.appDefaultPageDescription = WPResources.OneThousandMeterTestRR;
                                        break;
                                    case EnumHelpFileSection.SensorTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1613SensorTest;
                                        this.appDefaultPageDescription = WPResources.SensorTest;
                                        break;
                                    default:
                                        // Fallback for Kienzle1324TCO; a C3RpmTest or
                                        // DataTestSerial request for this model ends here.
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo16DTCO1381ProgrammingTesting;
                                        this.appDefaultPageDescription = string.Format(WPResources.TachographProgramming, tachoNameId);
                                        break;
                                }

                                break;
                            // KienzleASTRONIC lists eleven sections: the Kienzle1324TCO set
                            // without Pin and the two 1000 m menus.
                            case EnumSupportedTachographModel.KienzleASTRONIC:
                                // Example: DataTestCanbus gives WPHelpPgNo1710DataTestCANbus with
                                // CANBUSDATA, while OneThouMtrTestTrackMenu gives the default
                                // page.
                                switch (helpFileSection)
                                {
                                    case EnumHelpFileSection.ReadAndModifyData:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo171ReadModifyData;
                                        this.appDefaultPageDescription = WPResources.READAndMODIFYDATA;
                                        break;
                                    case EnumHelpFileSection.TachoInformation:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo172TachoInformation;
                                        this.appDefaultPageDescription = WPResources.TACHOINFORMATION;
                                        break;
                                    case EnumHelpFileSection.BenchTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo173BenchTest;
                                        this.appDefaultPageDescription = WPResources.BENCHTEST;
                                        break;
                                    case EnumHelpFileSection.FixedDistance1:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo174FixedDistance1;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST1;
                                        break;
                                    case EnumHelpFileSection.SpeedSimulator:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo175SpeedSimulator;
                                        this.appDefaultPageDescription = WPResources.SpeedSimluator;
                                        break;
                                    case EnumHelpFileSection.DTCs:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo176DTCs;
                                        this.appDefaultPageDescription = WPResources.Dtcs;
                                        break;
                                    case EnumHelpFileSection.FixedDistance2:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo177FixedDistance2;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST2;
                                        break;
                                    case EnumHelpFileSection.WPRollingRoad:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo178RollingRoad;
                                        this.appDefaultPageDescription = WPResources.WPRollingRoad;
                                        break;
                                    case EnumHelpFileSection.ClockTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo179ClockTest;
                                        this.appDefaultPageDescription = WPResources.ClockTest;
                                        break;
                                    case EnumHelpFileSection.DataTestCanbus:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1710DataTestCANbus;
                                        this.appDefaultPageDescription = WPResources.CANBUSDATA;
                                        break;
                                    case EnumHelpFileSection.SensorTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo1711SensorTest;
                                        this.appDefaultPageDescription = WPResources.SensorTest;
                                        break;
                                    // Reached by Pin, both 1000 m menus and every other section
                                    // not listed for KienzleASTRONIC.
                                    default:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo17Kienzle1324ProgrammingTesting;
                                        this.appDefaultPageDescription = string.Format(WPResources.TachographProgramming, tachoNameId);
                                        break;
                                }

                                break;
                            // Kienzle1319TCO lists seven sections; TachoInformation, DTCs,
                            // C3RpmTest and both data tests all fall back.
                            case EnumSupportedTachographModel.Kienzle1319TCO:
                                // Bench test here uses the speed scale selection resource with the
                                // BENCHTEST description.
                                switch (helpFileSection)
                                {
                                    case EnumHelpFileSection.ReadAndModifyData:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo181ReadModifyData;
                                        this.appDefaultPageDescription = WPResources.READAndMODIFYDATA;
                                        break;
                                    case EnumHelpFileSection.BenchTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo182BenchTestSpeedScaleSelection;
                                        this.appDefaultPageDescription = WPResources.BENCHTEST;
                                        break;
                                    case EnumHelpFileSection.FixedDistance1:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo183FixedDistance1;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST1;
                                        break;
                                    case EnumHelpFileSection.SpeedSimulator:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo184SpeedSimulator;
                                        this.appDefaultPageDescription = WPResources.SpeedSimluator;
                                        break;
                                    case EnumHelpFileSection.FixedDistance2:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo185FixedDistance2;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST2;
                                        break;
                                    case EnumHelpFileSection.WPRollingRoad:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo186RollingRoad;
                                        this.appDefaultPageDescription = WPResources.WPRollingRoad;
                                        break;
                                    case EnumHelpFileSection.ClockTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo187ClockTest;
                                        this.appDefaultPageDescription = WPResources.ClockTest;
                                        break;
                                    default:
                                        // Fallback for Kienzle1319TCO, described with the tacho
                                        // name.
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo18Kienzle1319ProgrammingTesting;
                                        this.appDefaultPageDescription = string.Format(WPResources.TachographProgramming, tachoNameId);
                                        break;
                                }

                                break;
                            // Kienzle1318TR lists nine sections, including KFactorTest and
                            // DILCalculate, but has no ReadAndModifyData case.
                            case EnumSupportedTachographModel.Kienzle1318TR:
                                // Example: KFactorTest gives WPHelpPgNo195KFactorTest, while
                                // ReadAndModifyData has no case and gives
                                // WPHelpPgNo19Kienzle1318ProgrammingTesting.
                                switch (helpFileSection)
                                {
                                    case EnumHelpFileSection.BenchTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo191BenchTestSpeedScaleSelection;
                                        this.appDefaultPageDescription = WPResources.BENCHTEST;
                                        break;
                                    case EnumHelpFileSection.FixedDistance1:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo192FixedDistance1;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST1;
                                        break;
                                    case EnumHelpFileSection.SpeedSimulator:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo193SpeedSimulator;
                                        this.appDefaultPageDescription = WPResources.SpeedSimluator;
                                        break;
                                    case EnumHelpFileSection.C3RpmTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo194C3RPMTest;
                                        this.appDefaultPageDescription = WPResources.C3RPMTEST;
                                        break;
                                    case EnumHelpFileSection.KFactorTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo195KFactorTest;
                                        this.appDefaultPageDescription = WPResources.KFactorTest;
                                        break;
                                    case EnumHelpFileSection.DILCalculate:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo196DILCalculate;
                                        this.appDefaultPageDescription = WPResources.DILCalculate;
                                        break;
                                    case EnumHelpFileSection.FixedDistance2:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo197FixedDistance2;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST2;
                                        break;
                                    case EnumHelpFileSection.WPRollingRoad:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo198RollingRoad;
                                        this.appDefaultPageDescription = WPResources.WPRollingRoad;
                                        break;
                                    case EnumHelpFileSection.ClockTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo199ClockTest;
                                        this.appDefaultPageDescription = WPResources.ClockTest;
                                        break;
                                    default:
                                        // Fallback for Kienzle1318TR.
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo19Kienzle1318ProgrammingTesting;
                                        this.appDefaultPageDescription = string.Format(WPResources.TachographProgramming, tachoNameId);
                                        break;
                                }

                                break;
                            // Kienzle1314TR lists seven sections; it keeps KFactorTest but has
                            // neither C3RpmTest nor DILCalculate.
                            case EnumSupportedTachographModel.Kienzle1314TR:
                                // Example: ClockTest gives WPHelpPgNo207ClockTest with the
                                // ClockTest description, and DILCalculate reaches the default.
                                switch (helpFileSection)
                                {
                                    case EnumHelpFileSection.BenchTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo201BenchTestSpeedScaleSelection;
                                        this.appDefaultPageDescription = WPResources.BENCHTEST;
                                        break;
                                    case EnumHelpFileSection.FixedDistance1:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo202FixedDistance1;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST1;
                                        break;
                                    case EnumHelpFileSection.SpeedSimulator:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo203SpeedSimulator;
                                        this.appDefaultPageDescription = WPResources.SpeedSimluator;
                                        break;
                                    case EnumHelpFileSection.KFactorTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo204KFactorTest;
                                        this.appDefaultPageDescription = WPResources.KFactorTest;
                                        break;
                                    case EnumHelpFileSection.FixedDistance2:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo205FixedDistance2;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST2;
                                        break;
                                    case EnumHelpFileSection.WPRollingRoad:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo206RollingRoad;
                                        this.appDefaultPageDescription = WPResources.WPRollingRoad;
                                        break;
                                    case EnumHelpFileSection.ClockTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo207ClockTest;
                                        this.appDefaultPageDescription = WPResources.ClockTest;
                                        break;
                                    default:
                                        // Fallback for Kienzle1314TR.
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo20Kienzle1314ProgrammingTesting;
                                        this.appDefaultPageDescription = string.Format(WPResources.TachographProgramming, tachoNameId);
                                        break;
                                }

                                break;
                            // ActiaSmartach lists thirteen sections: the Kienzle1324TCO set
                            // without Pin.
                            case EnumSupportedTachographModel.ActiaSmartach:
                                // Example: a Pin request, which has no case here, gives
                                // WPHelpPgNo21ActiaSmartachProgrammingTesting and the programming
                                // description formatted with tachoNameId.
                                switch (helpFileSection)
                                {
                                    case EnumHelpFileSection.ReadAndModifyData:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo211ReadandModifyData;
                                        this.appDefaultPageDescription = WPResources.READAndMODIFYDATA;
                                        break;
                                    case EnumHelpFileSection.TachoInformation:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo212TachoInformation;
                                        this.appDefaultPageDescription = WPResources.TACHOINFORMATION;
                                        break;
                                    case EnumHelpFileSection.BenchTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo213BenchTest;
                                        this.appDefaultPageDescription = WPResources.BENCHTEST;
                                        break;
                                    case EnumHelpFileSection.FixedDistance1:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo214FixedDistance1;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST1;
                                        break;
                                    case EnumHelpFileSection.SpeedSimulator:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo215SpeedSimulator;
                                        this.appDefaultPageDescription = WPResources.SpeedSimluator;
                                        break;
                                    case EnumHelpFileSection.DTCs:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo216DTCs;
                                        this.appDefaultPageDescription = WPResources.Dtcs;
                                        break;
                                    case EnumHelpFileSection.FixedDistance2:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo217FixedDistance2;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST2;
                                        break;
                                    case EnumHelpFileSection.WPRollingRoad:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo218RollingRoad;
                                        this.appDefaultPageDescription = WPResources.WPRollingRoad;
                                        break;
                                    case EnumHelpFileSection.ClockTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo219ClockTest;
                                        this.appDefaultPageDescription = WPResources.ClockTest;
                                        break;
                                    case EnumHelpFileSection.DataTestCanbus:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo2110DataTestCANbus;
                                        this.appDefaultPageDescription = WPResources.CANBUSDATA;
                                        break;
                                    // Both 1000 m menus share WPHelpPgNo21111000mTest; the
                                    // description tells them apart.
                                    case EnumHelpFileSection.OneThouMtrTestTrackMenu:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo21111000mTest;
                                        this.appDefaultPageDescription = WPResources.OneThousandMeterTestTrack;
                                        break;
                                    case EnumHelpFileSection.OneThouMtrTestRollingRoadMenu:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo21111000mTest;
                                        this.appDefaultPageDescription = WPResources.OneThousandMeterTestRR;
                                        break;
                                    case EnumHelpFileSection.SensorTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo2112SensorTest;
                                        this.appDefaultPageDescription = WPResources.SensorTest;
                                        break;
                                    default:
                                        // Fallback for ActiaSmartach.
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo21ActiaSmartachProgrammingTesting;
                                        this.appDefaultPageDescription = string.Format(WPResources.TachographProgramming, tachoNameId);
                                        break;
                                }

                                break;
                            // EfkonTacho lists the same thirteen sections as ActiaSmartach, each
                            // pointing to its own set of resources.
                            case EnumSupportedTachographModel.EfkonTacho:
                                // Example: DTCs gives WPHelpPgNo226DTCs with the Dtcs description.
                                switch (helpFileSection)
                                {
                                    case EnumHelpFileSection.ReadAndModifyData:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo221ReadandModifyData;
                                        this.appDefaultPageDescription = WPResources.READAndMODIFYDATA;
                                        break;
                                    case EnumHelpFileSection.TachoInformation:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo222TachoInformation;
                                        this.appDefaultPageDescription = WPResources.TACHOINFORMATION;
                                        break;
                                    case EnumHelpFileSection.BenchTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo223BenchTest;
                                        this.appDefaultPageDescription = WPResources.BENCHTEST;
                                        break;
                                    case EnumHelpFileSection.FixedDistance1:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo224FixedDistance1;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST1;
                                        break;
                                    case EnumHelpFileSection.SpeedSimulator:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo225SpeedSimulator;
                                        this.appDefaultPageDescription = WPResources.SpeedSimluator;
                                        break;
                                    case EnumHelpFileSection.DTCs:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo226DTCs;
                                        this.appDefaultPageDescription = WPResources.Dtcs;
                                        break;
                                    case EnumHelpFileSection.FixedDistance2:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo227FixedDistance2;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST2;
                                        break;
                                    case EnumHelpFileSection.WPRollingRoad:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo228RollingRoad;
                                        this.appDefaultPageDescription = WPResources.WPRollingRoad;
                                        break;
                                    case EnumHelpFileSection.ClockTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo229ClockTest;
                                        this.appDefaultPageDescription = WPResources.ClockTest;
                                        break;
                                    case EnumHelpFileSection.DataTestCanbus:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo2210DataTestCANbus;
                                        this.appDefaultPageDescription = WPResources.CANBUSDATA;
                                        break;
                                    case EnumHelpFileSection.OneThouMtrTestTrackMenu:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo22111000mTest;
                                        this.appDefaultPageDescription = WPResources.OneThousandMeterTestTrack;
                                        break;
                                    case EnumHelpFileSection.OneThouMtrTestRollingRoadMenu:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo22111000mTest;
                                        this.appDefaultPageDescription = WPResources.OneThousandMeterTestRR;
                                        break;
                                    case EnumHelpFileSection.SensorTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo2212SensorTest;
                                        this.appDefaultPageDescription = WPResources.SensorTest;
                                        break;
                                    default:
                                        // Fallback for EfkonTacho; the same resource also serves
                                        // EfkonTacho6 below.
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo22EfkonProgrammingTesting;
                                        this.appDefaultPageDescription = string.Format(WPResources.TachographProgramming, tachoNameId);
                                        break;
                                }

                                break;
                            // EfkonTacho6 repeats the EfkonTacho block case for case with the same
                            // resources, so both models get identical help; a change made to only
                            // one of the two blocks would make their help differ.
                            case EnumSupportedTachographModel.EfkonTacho6:
                                // Example: SensorTest gives WPHelpPgNo2212SensorTest, exactly as
                                // it does for EfkonTacho.
                                switch (helpFileSection)
                                {
                                    case EnumHelpFileSection.ReadAndModifyData:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo221ReadandModifyData;
                                        this.appDefaultPageDescription = WPResources.READAndMODIFYDATA;
                                        break;
                                    case EnumHelpFileSection.TachoInformation:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo222TachoInformation;
                                        this.appDefaultPageDescription = WPResources.TACHOINFORMATION;
                                        break;
                                    case EnumHelpFileSection.BenchTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo223BenchTest;
                                        this.appDefaultPageDescription = WPResources.BENCHTEST;
                                        break;
                                    case EnumHelpFileSection.FixedDistance1:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo224FixedDistance1;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST1;
                                        break;
                                    case EnumHelpFileSection.SpeedSimulator:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo225SpeedSimulator;
                                        this.appDefaultPageDescription = WPResources.SpeedSimluator;
                                        break;
                                    case EnumHelpFileSection.DTCs:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo226DTCs;
                                        this.appDefaultPageDescription = WPResources.Dtcs;
                                        break;
                                    case EnumHelpFileSection.FixedDistance2:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo227FixedDistance2;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST2;
                                        break;
                                    case EnumHelpFileSection.WPRollingRoad:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo228RollingRoad;
                                        this.appDefaultPageDescription = WPResources.WPRollingRoad;
                                        break;
                                    case EnumHelpFileSection.ClockTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo229ClockTest;
                                        this.appDefaultPageDescription = WPResources.ClockTest;
                                        break;
                                    case EnumHelpFileSection.DataTestCanbus:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo2210DataTestCANbus;
                                        this.appDefaultPageDescription = WPResources.CANBUSDATA;
                                        break;
                                    case EnumHelpFileSection.OneThouMtrTestTrackMenu:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo22111000mTest;
                                        this.appDefaultPageDescription = WPResources.OneThousandMeterTestTrack;
                                        break;
                                    case EnumHelpFileSection.OneThouMtrTestRollingRoadMenu:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo22111000mTest;
                                        this.appDefaultPageDescription = WPResources.OneThousandMeterTestRR;
                                        break;
                                    case EnumHelpFileSection.SensorTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo2212SensorTest;
                                        this.appDefaultPageDescription = WPResources.SensorTest;
                                        break;
                                    default:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo22EfkonProgrammingTesting;
                                        this.appDefaultPageDescription = string.Format(WPResources.TachographProgramming, tachoNameId);
                                        break;
                                }
                                // Leaves the model switch for EfkonTacho6.
                                break;
                            // EGK100 lists eight sections; it has C3RpmTest but no
                            // TachoInformation, DTCs or data test cases.
                            case EnumSupportedTachographModel.EGK100:
                                // Example: C3RpmTest gives WPHelpPgNo235C3RPMTest with C3RPMTEST,
                                // while SensorTest has no case and goes to the default.
                                switch (helpFileSection)
                                {
                                    case EnumHelpFileSection.ReadAndModifyData:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo231ReadModifyData;
                                        this.appDefaultPageDescription = WPResources.READAndMODIFYDATA;
                                        break;
                                    case EnumHelpFileSection.BenchTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo232BenchTestSpeedScaleSelection;
                                        this.appDefaultPageDescription = WPResources.BENCHTEST;
                                        break;
                                    case EnumHelpFileSection.FixedDistance1:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo233FixedDistance1;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST1;
                                        break;
                                    case EnumHelpFileSection.SpeedSimulator:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo234SpeedSimulator;
                                        this.appDefaultPageDescription = WPResources.SpeedSimluator;
                                        break;
                                    case EnumHelpFileSection.C3RpmTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo235C3RPMTest;
                                        this.appDefaultPageDescription = WPResources.C3RPMTEST;
                                        break;
                                    case EnumHelpFileSection.FixedDistance2:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo236FixedDistance2;
                                        this.appDefaultPageDescription = WPResources.FIXEDDIST2;
                                        break;
                                    case EnumHelpFileSection.WPRollingRoad:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo237RollingRoad;
                                        this.appDefaultPageDescription = WPResources.WPRollingRoad;
                                        break;
                                    case EnumHelpFileSection.ClockTest:
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo238ClockTest;
                                        this.appDefaultPageDescription = WPResources.ClockTest;
                                        break;
                                    default:
                                        // Fallback for EGK100.
                                        this.appDefaultPdfBookmark = WPResources.WPHelpPgNo23EGK100ProgrammingTesting;
                                        this.appDefaultPageDescription = string.Format(WPResources.TachographProgramming, tachoNameId);
                                        break;
                                }

                                break;
                            // Any connected model without a case above lands here, whatever
                            // section was asked for. Unlike the nested defaults, the description
                            // is the plain WPMKIIIProg resource, so tachoNameId is not used.
                            default:
                                this.appDefaultPdfBookmark = WPResources.WPHelpPgNo4MKlllProgrammingandCalibration;
                                this.appDefaultPageDescription = WPResources.WPMKIIIProg;
                                break;
                        }
                    }
                    
                    // Ends the MKIIIProgrammer branch; every path inside it has assigned both
                    // private fields by now.
                    break;
                // Reached when EventSourceName is absent or names none of the eight applications
                // above.
                default:
                    // A literal bookmark instead of a resource: after the constructor's Trim,
                    // HelpBookmark is "1", PageDescription is "Optimo" and HelpDocument is empty.
                    this.appDefaultPdfBookmark = "1";
                    // Literal text rather than a localized resource, unlike every other
                    // description chosen in this method.
                    this.appDefaultPageDescription = "Optimo";
                    break;
            }
        }
    }
}
