/*
 * Resolves, for a given tacho type and help-file section, the help bookmark and description
 * strings, with a per-type default when a section has no entry. The abstract base carries a
 * description table whose entries are the same for every type, plus an abstract bookmark table and
 * default bookmark that each subclass supplies. Each subclass fills its bookmark table in its
 * constructor and its default bookmark through a property initializer. The static helpers take an
 * instance and a section, try the matching table, and fall back to the default on a miss. Every
 * string is read from the resources class when an instance is constructed.
 */
using System.Collections.Generic;
using static Fenmerex.WP.Common.XCut.Enum.EnumHelpFileSection;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.BL.Models
{
    /// <summary>
    /// Stateless lookup helpers. Both methods read only the tables of the instance passed in. The
    /// result therefore depends on which subclass is given, and on whether a caller has replaced
    /// that instance's tables through their public setters.
    /// </summary>
    public static class HelpFileSection
    {
        /// <summary>
        /// The tachoType argument and its TachoBookmarks must be non-null, or the member access
        /// throws NullReferenceException. Example: M1N1Tacho with BenchTest, which its three-entry
        /// table lacks, misses and returns that instance's DefaultBookmark.
        /// </summary>
        public static string GetBookmark(HelpFileTacho tachoType, Common.XCut.Enum.EnumHelpFileSection helpFileSection)
        {
            // TryGetValue returns false for a missing key, and the negation then selects the
            // default. On a hit, the stored bookmark string is returned as is.
            return!tachoType.TachoBookmarks.TryGetValue(helpFileSection, out string? bookmark) ? tachoType.DefaultBookmark : bookmark;
        }

        /// <summary>
        /// Same lookup as GetBookmark but against TachoDescription. That table holds all 19 listed
        /// sections unless replaced, so DefaultDescription only appears for a section value outside
        /// that list or after a caller swaps or edits the table.
        /// </summary>
        public static string GetDescription(HelpFileTacho tachoType, Common.XCut.Enum.EnumHelpFileSection helpFileSection)
        {
            // A section a subclass leaves out of its bookmark table still gets its own description
            // here, since descriptions never depend on the subclass's bookmark entries.
            return !tachoType.TachoDescription.TryGetValue(helpFileSection, out string? description) ? tachoType.DefaultDescription : description;
        }
    }

    /// <summary>
    /// Base for the per-type tables. Subclasses must provide TachoBookmarks and DefaultBookmark,
    /// while TachoDescription and DefaultDescription are inherited with the same contents for every
    /// subclass unless a caller sets them.
    /// </summary>
    public abstract class HelpFileTacho
    {
        /// <summary>
        /// Abstract so each subclass declares its own storage. Every subclass below assigns it in
        /// its constructor body, so it is null until that body runs and non-null once construction
        /// finishes.
        /// </summary>
        public abstract Dictionary<Common.XCut.Enum.EnumHelpFileSection, string> TachoBookmarks { get; set; }

        /// <summary>
        /// Returned by GetBookmark for any section the subclass's table does not contain.
        /// </summary>
        public abstract string DefaultBookmark { get; set; }

        /// <summary>
        /// The property initializer runs once per instance, so each object gets its own dictionary
        /// with these 19 entries, and changing one instance's table leaves the others alone. Keys
        /// must be distinct: a repeated key would make the initializer's Add throw
        /// ArgumentException while constructing any subclass.
        /// </summary>
        public Dictionary<Common.XCut.Enum.EnumHelpFileSection, string> TachoDescription { get; set; } =
            new()
            {
                { ReadModify, Resources.Properties.WPResources.READAndMODIFYDATA },
                { TachoInformation, Resources.Properties.WPResources.TACHOINFORMATION },
                { BenchTest, Resources.Properties.WPResources.BENCHTEST },
                { FixedDistance1, Resources.Properties.WPResources.FIXEDDIST1 },
                { SpeedSimulator, Resources.Properties.WPResources.SpeedSimluator },
                { C3Rpm, Resources.Properties.WPResources.C3RPMTEST },
                { DiagnosticTroubleCodes, Resources.Properties.WPResources.Dtcs },
                { FixedDistance2, Resources.Properties.WPResources.FIXEDDIST2 },
                { RollingRoad, Resources.Properties.WPResources.WPRollingRoad },
                { ClockTest, Resources.Properties.WPResources.ClockTest },
                { PinTest, Resources.Properties.WPResources.PIN },
                { Canbus, Resources.Properties.WPResources.CANBUSDATA },
                { Serial, Resources.Properties.WPResources.SERIALDATA },
                { OneKmActual, Resources.Properties.WPResources.OneThousandMeterTestTrack },
                { OneKmRoller, Resources.Properties.WPResources.OneThousandMeterTestRR },
                { SensorTest, Resources.Properties.WPResources.SensorTest },
                { TachoReset, Resources.Properties.WPResources.TACHORESET },
                { CalculateDil, Resources.Properties.WPResources.DILCalculate },
                { KFactor, Resources.Properties.WPResources.KFactorTest }
            };

        /// <summary>
        /// Fallback for GetDescription when the requested section has no entry in TachoDescription.
        /// </summary>
        public string DefaultDescription { get; set; } = Resources.Properties.WPResources.TachographProgramming;
    }

    /// <summary>
    /// Maps 13 sections. C3Rpm, PinTest, Serial, TachoReset, CalculateDil and KFactor are absent,
    /// so for those GetBookmark returns DefaultBookmark while GetDescription still returns the
    /// section's own description.
    /// </summary>
    public class ActiaTacho : HelpFileTacho
    {
        public ActiaTacho()
        {
            // OneKmActual and OneKmRoller map to the same bookmark value, which a dictionary
            // allows because only keys must be unique.
            TachoBookmarks = new Dictionary<Common.XCut.Enum.EnumHelpFileSection, string>
            {
                { ReadModify, Resources.Properties.WPResources.WPHelpPgNo211ReadandModifyData },
                { TachoInformation, Resources.Properties.WPResources.WPHelpPgNo212TachoInformation },
                { BenchTest, Resources.Properties.WPResources.WPHelpPgNo213BenchTest },
                { FixedDistance1, Resources.Properties.WPResources.WPHelpPgNo214FixedDistance1 },
                { SpeedSimulator, Resources.Properties.WPResources.WPHelpPgNo215SpeedSimulator },
                { DiagnosticTroubleCodes, Resources.Properties.WPResources.WPHelpPgNo216DTCs },
                { FixedDistance2, Resources.Properties.WPResources.WPHelpPgNo217FixedDistance2 },
                { RollingRoad, Resources.Properties.WPResources.WPHelpPgNo218RollingRoad },
                { ClockTest, Resources.Properties.WPResources.WPHelpPgNo219ClockTest },
                { Canbus, Resources.Properties.WPResources.WPHelpPgNo2110DataTestCANbus },
                { OneKmActual, Resources.Properties.WPResources.WPHelpPgNo21111000mTest },
                { OneKmRoller, Resources.Properties.WPResources.WPHelpPgNo21111000mTest },
                { SensorTest, Resources.Properties.WPResources.WPHelpPgNo2112SensorTest }
            };
        }

        /// <summary>
        /// Plain auto-property overriding the abstract one, with no initializer; the constructor
        /// above gives it its value.
        /// </summary>
        public override Dictionary<Common.XCut.Enum.EnumHelpFileSection, string> TachoBookmarks { get; set; }

        /// <summary>
        /// Returned for each of the six sections missing from this type's table.
        /// </summary>
        public override string DefaultBookmark { get; set; } =
            Resources.Properties.WPResources.WPHelpPgNo21ActiaSmartachProgrammingTesting;
    }

    /// <summary>
    /// Uses the same 13 keys as the subclass above, with its own bookmark strings. OneKmActual and
    /// OneKmRoller again share a single value.
    /// </summary>
    public class EfkonIntellicTacho : HelpFileTacho
    {
        public EfkonIntellicTacho()
        {
            TachoBookmarks = new Dictionary<Common.XCut.Enum.EnumHelpFileSection, string>
            {
                { ReadModify, Resources.Properties.WPResources.WPHelpPgNo221ReadandModifyData },
                { TachoInformation, Resources.Properties.WPResources.WPHelpPgNo222TachoInformation },
                { BenchTest, Resources.Properties.WPResources.WPHelpPgNo223BenchTest },
                { FixedDistance1, Resources.Properties.WPResources.WPHelpPgNo224FixedDistance1 },
                { SpeedSimulator, Resources.Properties.WPResources.WPHelpPgNo225SpeedSimulator },
                { DiagnosticTroubleCodes, Resources.Properties.WPResources.WPHelpPgNo226DTCs },
                { FixedDistance2, Resources.Properties.WPResources.WPHelpPgNo227FixedDistance2 },
                { RollingRoad, Resources.Properties.WPResources.WPHelpPgNo228RollingRoad },
                { ClockTest, Resources.Properties.WPResources.WPHelpPgNo229ClockTest },
                { Canbus, Resources.Properties.WPResources.WPHelpPgNo2210DataTestCANbus },
                { OneKmActual, Resources.Properties.WPResources.WPHelpPgNo22111000mTest },
                { OneKmRoller, Resources.Properties.WPResources.WPHelpPgNo22111000mTest },
                { SensorTest, Resources.Properties.WPResources.WPHelpPgNo2212SensorTest }
            };
        }

        /// <summary>
        /// Filled only by this subclass's constructor.
        /// </summary>
        public override Dictionary<Common.XCut.Enum.EnumHelpFileSection, string> TachoBookmarks { get; set; }

        /// <summary>
        /// Fallback for the same six unmapped sections as the subclass above.
        /// </summary>
        public override string DefaultBookmark { get; set; } =
            Resources.Properties.WPResources.WPHelpPgNo22EfkonProgrammingTesting;
    }

    /// <summary>
    /// Maps only 8 sections. TachoInformation, DiagnosticTroubleCodes, Canbus, Serial, SensorTest
    /// and the other unmapped sections all resolve to DefaultBookmark.
    /// </summary>
    public class Egk100Tacho : HelpFileTacho
    {
        public Egk100Tacho()
        {
            TachoBookmarks = new Dictionary<Common.XCut.Enum.EnumHelpFileSection, string>
            {
                { ReadModify, Resources.Properties.WPResources.WPHelpPgNo231ReadModifyData },
                { BenchTest, Resources.Properties.WPResources.WPHelpPgNo232BenchTestSpeedScaleSelection },
                { FixedDistance1, Resources.Properties.WPResources.WPHelpPgNo233FixedDistance1 },
                { SpeedSimulator, Resources.Properties.WPResources.WPHelpPgNo234SpeedSimulator },
                { C3Rpm, Resources.Properties.WPResources.WPHelpPgNo235C3RPMTest },
                { FixedDistance2, Resources.Properties.WPResources.WPHelpPgNo236FixedDistance2 },
                { RollingRoad, Resources.Properties.WPResources.WPHelpPgNo237RollingRoad },
                { ClockTest, Resources.Properties.WPResources.WPHelpPgNo238ClockTest }
            };
        }

        public override Dictionary<Common.XCut.Enum.EnumHelpFileSection, string> TachoBookmarks { get; set; }

        /// <summary>
        /// Returned for the 11 of the 19 described sections this table leaves out.
        /// </summary>
        public override string DefaultBookmark { get; set; } =
            Resources.Properties.WPResources.WPHelpPgNo23EGK100ProgrammingTesting;
    }

    /// <summary>
    /// Smallest table, with 3 sections, so most lookups fall back. For example, SpeedSimulator
    /// misses and GetBookmark returns the DefaultBookmark set below.
    /// </summary>
    public class M1N1Tacho : HelpFileTacho
    {
        public M1N1Tacho()
        {
            TachoBookmarks = new Dictionary<Common.XCut.Enum.EnumHelpFileSection, string>
            {
                { ReadModify, Resources.Properties.WPResources.WPHelpPgNo151ReadandModifyData },
                { FixedDistance2, Resources.Properties.WPResources.WPHelpPgNo152FixedDistance2 },
                { RollingRoad, Resources.Properties.WPResources.WPHelpPgNo153RollingRoad }
            };
        }

        public override Dictionary<Common.XCut.Enum.EnumHelpFileSection, string> TachoBookmarks { get; set; }

        /// <summary>
        /// Serves every section except ReadModify, FixedDistance2 and RollingRoad.
        /// </summary>
        public override string DefaultBookmark { get; set; } =
            Resources.Properties.WPResources.WPHelpPgNo15M1N1ProgrammingTesting;
    }

    /// <summary>
    /// Maps 14 sections and is the only subclass mapping TachoReset. It has Serial and Canbus but
    /// no OneKmActual, OneKmRoller, PinTest, CalculateDil or KFactor.
    /// </summary>
    public class Sre2400Tacho : HelpFileTacho
    {
        public Sre2400Tacho()
        {
            TachoBookmarks = new Dictionary<Common.XCut.Enum.EnumHelpFileSection, string>
            {
                { ReadModify, Resources.Properties.WPResources.WPHelpPgNo121ReadModifyData },
                { TachoInformation, Resources.Properties.WPResources.WPHelpPgNo122TachoInformation },
                { BenchTest, Resources.Properties.WPResources.WPHelpPgNo123BenchTest },
                { FixedDistance1, Resources.Properties.WPResources.WPHelpPgNo124FixedDistance1 },
                { SpeedSimulator, Resources.Properties.WPResources.WPHelpPgNo125SpeedSimulator },
                { C3Rpm, Resources.Properties.WPResources.WPHelpPgNo126C3RPMTest },
                { DiagnosticTroubleCodes, Resources.Properties.WPResources.WPHelpPgNo127DTCs },
                { FixedDistance2, Resources.Properties.WPResources.WPHelpPgNo128FixedDistance2 },
                { RollingRoad, Resources.Properties.WPResources.WPHelpPgNo129RollingRoad },
                { ClockTest, Resources.Properties.WPResources.WPHelpPgNo1210ClockTest },
                { Serial, Resources.Properties.WPResources.WPHelpPgNo1211DataTestSerial },
                { Canbus, Resources.Properties.WPResources.WPHelpPgNo1212DataTestCANbus },
                { SensorTest, Resources.Properties.WPResources.WPHelpPgNo1213SensorTest },
                { TachoReset, Resources.Properties.WPResources.WPHelpPgNo1214TachoReset }
            };
        }

        public override Dictionary<Common.XCut.Enum.EnumHelpFileSection, string> TachoBookmarks { get; set; }

        /// <summary>
        /// Returned for the five sections absent from this table.
        /// </summary>
        public override string DefaultBookmark { get; set; } =
            Resources.Properties.WPResources.WPHelpPgNo12VR2400ProgrammingTesting;
    }

    /// <summary>
    /// Maps 10 sections with no ReadModify or TachoInformation entry, so a ReadModify lookup
    /// returns DefaultBookmark.
    /// </summary>
    public class Sre8300Tacho : HelpFileTacho
    {
        public Sre8300Tacho()
        {
            TachoBookmarks = new Dictionary<Common.XCut.Enum.EnumHelpFileSection, string>
            {
                { BenchTest, Resources.Properties.WPResources.WPHelpPgNo141BenchTestSpeedScaleSelection },
                { FixedDistance1, Resources.Properties.WPResources.WPHelpPgNo142FixedDistance1 },
                { SpeedSimulator, Resources.Properties.WPResources.WPHelpPgNo143SpeedSimulator },
                { C3Rpm, Resources.Properties.WPResources.WPHelpPgNo144C3RPMTest },
                { CalculateDil, Resources.Properties.WPResources.WPHelpPgNo145DILCalculate },
                { FixedDistance2, Resources.Properties.WPResources.WPHelpPgNo146FixedDistance2 },
                { RollingRoad, Resources.Properties.WPResources.WPHelpPgNo147RollingRoad },
                { ClockTest, Resources.Properties.WPResources.WPHelpPgNo148ClockTest },
                { Serial, Resources.Properties.WPResources.WPHelpPgNo149DataTestSerial },
                { SensorTest, Resources.Properties.WPResources.WPHelpPgNo1410SensorTest }
            };
        }

        public override Dictionary<Common.XCut.Enum.EnumHelpFileSection, string> TachoBookmarks { get; set; }

        /// <summary>
        /// Fallback for ReadModify, TachoInformation and the other unmapped sections.
        /// </summary>
        public override string DefaultBookmark { get; set; } =
            Resources.Properties.WPResources.WPHelpPgNo14VR8300ProgrammingTesting;
    }

    /// <summary>
    /// Maps 11 sections, including both KFactor and CalculateDil. There is no SensorTest,
    /// TachoInformation or Canbus entry, so those sections fall back to the default bookmark.
    /// </summary>
    public class Sre8400Tacho : HelpFileTacho
    {
        public Sre8400Tacho()
        {
            TachoBookmarks = new Dictionary<Common.XCut.Enum.EnumHelpFileSection, string>
            {
                { ReadModify, Resources.Properties.WPResources.WPHelpPgNo131ReadModifyData },
                { BenchTest, Resources.Properties.WPResources.WPHelpPgNo132BenchTestSpeedScaleSelection },
                { FixedDistance1, Resources.Properties.WPResources.WPHelpPgNo133FixedDistance1 },
                { SpeedSimulator, Resources.Properties.WPResources.WPHelpPgNo134SpeedSimulator },
                { C3Rpm, Resources.Properties.WPResources.WPHelpPgNo135C3RPMTest },
                { KFactor, Resources.Properties.WPResources.WPHelpPgNo136KFactorTest },
                { CalculateDil, Resources.Properties.WPResources.WPHelpPgNo137DILCalculate },
                { FixedDistance2, Resources.Properties.WPResources.WPHelpPgNo138FixedDistance2 },
                { RollingRoad, Resources.Properties.WPResources.WPHelpPgNo139RollingRoad },
                { ClockTest, Resources.Properties.WPResources.WPHelpPgNo1310ClockTest },
                { Serial, Resources.Properties.WPResources.WPHelpPgNo1311DataTestSerial }
            };
        }

        public override Dictionary<Common.XCut.Enum.EnumHelpFileSection, string> TachoBookmarks { get; set; }

        /// <summary>
        /// Returned for the eight sections missing from this table.
        /// </summary>
        public override string DefaultBookmark { get; set; } =
            Resources.Properties.WPResources.WPHelpPgNo13VR8400ProgrammingTesting;
    }

    /// <summary>
    /// Largest table, with 16 sections, and the only subclass mapping PinTest. It still lacks
    /// TachoReset, CalculateDil and KFactor, so only those three reach DefaultBookmark.
    /// </summary>
    public class SreSe5000Tacho : HelpFileTacho
    {
        public SreSe5000Tacho()
        {
            TachoBookmarks = new Dictionary<Common.XCut.Enum.EnumHelpFileSection, string>
            {
                { ReadModify, Resources.Properties.WPResources.WPHelpPgNo111ReadandModifyData },
                { TachoInformation, Resources.Properties.WPResources.WPHelpPgNo112TachoInformation },
                { BenchTest, Resources.Properties.WPResources.WPHelpPgNo113BenchTest },
                { FixedDistance1, Resources.Properties.WPResources.WPHelpPgNo114FixedDistance1 },
                { SpeedSimulator, Resources.Properties.WPResources.WPHelpPgNo115SpeedSimulator },
                { C3Rpm, Resources.Properties.WPResources.WPHelpPgNo116C3RPMTest },
                { DiagnosticTroubleCodes, Resources.Properties.WPResources.WPHelpPgNo117DTCs },
                { FixedDistance2, Resources.Properties.WPResources.WPHelpPgNo118FixedDistance2 },
                { RollingRoad, Resources.Properties.WPResources.WPHelpPgNo119RollingRoad },
                { ClockTest, Resources.Properties.WPResources.WPHelpPgNo1110ClockTest },
                { PinTest, Resources.Properties.WPResources.WPHelpPgNo1111PIN },
                { Serial, Resources.Properties.WPResources.WPHelpPgNo1112DataTestSerial },
                { Canbus, Resources.Properties.WPResources.WPHelpPgNo1113DataTestCANbus },
                { OneKmActual, Resources.Properties.WPResources.WPHelpPgNo11141000mTest },
                { OneKmRoller, Resources.Properties.WPResources.WPHelpPgNo11141000mTest },
                { SensorTest, Resources.Properties.WPResources.WPHelpPgNo1115SensorTest }
            };
        }

        public override Dictionary<Common.XCut.Enum.EnumHelpFileSection, string> TachoBookmarks { get; set; }

        public override string DefaultBookmark { get; set; } =
            Resources.Properties.WPResources.WPHelpPgNo11SE5000ProgrammingTesting;
    }

    /// <summary>
    /// Maps 7 sections. It has KFactor but not C3Rpm or CalculateDil, so those two, along with
    /// ReadModify and the data-test sections, return DefaultBookmark.
    /// </summary>
    public class Quarirex1314Tacho : HelpFileTacho
    {
        public Quarirex1314Tacho()
        {
            TachoBookmarks = new Dictionary<Common.XCut.Enum.EnumHelpFileSection, string>
            {
                { BenchTest, Resources.Properties.WPResources.WPHelpPgNo201BenchTestSpeedScaleSelection },
                { FixedDistance1, Resources.Properties.WPResources.WPHelpPgNo202FixedDistance1 },
                { SpeedSimulator, Resources.Properties.WPResources.WPHelpPgNo203SpeedSimulator },
                { KFactor, Resources.Properties.WPResources.WPHelpPgNo204KFactorTest },
                { FixedDistance2, Resources.Properties.WPResources.WPHelpPgNo205FixedDistance2 },
                { RollingRoad, Resources.Properties.WPResources.WPHelpPgNo206RollingRoad },
                { ClockTest, Resources.Properties.WPResources.WPHelpPgNo207ClockTest }
            };
        }

        public override Dictionary<Common.XCut.Enum.EnumHelpFileSection, string> TachoBookmarks { get; set; }

        /// <summary>
        /// Fallback for the 12 described sections this table omits.
        /// </summary>
        public override string DefaultBookmark { get; set; } =
            Resources.Properties.WPResources.WPHelpPgNo20Kienzle1314ProgrammingTesting;
    }

    /// <summary>
    /// Maps 9 sections: the previous subclass's seven plus C3Rpm and CalculateDil. ReadModify,
    /// Serial and Canbus still fall back to the default.
    /// </summary>
    public class Quarirex1318Tacho : HelpFileTacho
    {
        public Quarirex1318Tacho()
        {
            TachoBookmarks = new Dictionary<Common.XCut.Enum.EnumHelpFileSection, string>
            {
                { BenchTest, Resources.Properties.WPResources.WPHelpPgNo191BenchTestSpeedScaleSelection },
                { FixedDistance1, Resources.Properties.WPResources.WPHelpPgNo192FixedDistance1 },
                { SpeedSimulator, Resources.Properties.WPResources.WPHelpPgNo193SpeedSimulator },
                { C3Rpm, Resources.Properties.WPResources.WPHelpPgNo194C3RPMTest },
                { KFactor, Resources.Properties.WPResources.WPHelpPgNo195KFactorTest },
                { CalculateDil, Resources.Properties.WPResources.WPHelpPgNo196DILCalculate },
                { FixedDistance2, Resources.Properties.WPResources.WPHelpPgNo197FixedDistance2 },
                { RollingRoad, Resources.Properties.WPResources.WPHelpPgNo198RollingRoad },
                { ClockTest, Resources.Properties.WPResources.WPHelpPgNo199ClockTest }
            };
        }

        public override Dictionary<Common.XCut.Enum.EnumHelpFileSection, string> TachoBookmarks { get; set; }

        /// <summary>
        /// Returned for every section outside the nine mapped above.
        /// </summary>
        public override string DefaultBookmark { get; set; } =
            Resources.Properties.WPResources.WPHelpPgNo19Kienzle1318ProgrammingTesting;
    }
}
