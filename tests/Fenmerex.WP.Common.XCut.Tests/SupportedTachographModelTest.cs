/*
 * Drives the classification methods of SupportedTachographModel from a table of models, with one
 * NUnit test each for IsDigital, IsRadioStyle, IsAnalogue and HasDilSwitches. Each TestCase row
 * runs its test once, passing a model and the expected flag. Every run first checks that the enum
 * still has exactly 493 values, and only then calls the method under test. All four tables list
 * the same fourteen models in the same order, so a model's row can be read across the tests. In
 * these rows, IsDigital and IsAnalogue always give opposite results for the same model.
 */
using System;

using NUnit.Framework;

using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.XCut.Test {
    [ TestFixture ]
    public class SupportedTachographModelTest {

        [SetUp]
        public void ClassSetUp() {
        }

        [TestFixtureSetUp]
        public void TestSetUp() {
        }

        [TestFixtureTearDown]
        public void TestTearDown() {
        }

        [TearDown]
        public void ClassTearDown() {
        }

        /// <summary>
        /// True is expected only for Quarirex1381, Quarirex1381_1C, Actia and Efkon; every other
        /// model listed here is expected to be non-digital.
        /// </summary>
        [ Test ]
        [ TestCase( EnumSupportedTachographModel.Sylelia2400, false )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1318, false )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1324, false )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1381,       true  )]
        [ TestCase( EnumSupportedTachographModel.Sylelia2200,        false )]
        [ TestCase( EnumSupportedTachographModel.Sylelia8400,        false )]
        [ TestCase( EnumSupportedTachographModel.SyleliaM1N1,        false )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1381_1C,  true  )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1319, false )]
        [ TestCase( EnumSupportedTachographModel.Sylelia8300,      false )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1314,      false )]
        [ TestCase( EnumSupportedTachographModel.EGK100,     false )]
        [ TestCase( EnumSupportedTachographModel.Actia,               true  )]
        [ TestCase( EnumSupportedTachographModel.Efkon,               true  )]
        public void IsDigitalTest( EnumSupportedTachographModel model, bool expectedResult ) {
            // The enum must declare exactly 493 values, or every row of this test fails before
            // IsDigital is called.
            Assert.AreEqual( 493, System.Enum.GetValues( typeof( EnumSupportedTachographModel ) ).Length, "A supported Tachograph Model has been added to EnumSupportedTachographModel, but a corresponding TestCase has not been added to IsDigitalTest." );

            // Each row checks one model, so a change to one model's classification fails only that
            // row.
            Assert.AreEqual( expectedResult, SupportedTachographModel.IsDigital( model ) );
        }

        /// <summary>
        /// Radio style is expected for the four digital models and also for three analogue ones,
        /// Sylelia2400, Quarirex1324 and Sylelia2200, so this flag is not simply IsDigital again.
        /// </summary>
        [ Test ]
        [ TestCase( EnumSupportedTachographModel.Sylelia2400, true )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1318, false )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1324, true )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1381,       true  )]
        [ TestCase( EnumSupportedTachographModel.Sylelia2200,        true )]
        [ TestCase( EnumSupportedTachographModel.Sylelia8400,        false )]
        [ TestCase( EnumSupportedTachographModel.SyleliaM1N1,        false )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1381_1C,  true  )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1319, false )]
        [ TestCase( EnumSupportedTachographModel.Sylelia8300,      false )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1314,      false )]
        [ TestCase( EnumSupportedTachographModel.EGK100,     false )]
        [ TestCase( EnumSupportedTachographModel.Actia,       true  )]
        [ TestCase( EnumSupportedTachographModel.Efkon,               true  )]
        public void IsRadioStyleTest( EnumSupportedTachographModel model, bool expectedResult ) {
            // Same 493-value guard as in IsDigitalTest, with a message that names this test.
            Assert.AreEqual( 493, System.Enum.GetValues( typeof( EnumSupportedTachographModel ) ).Length, "A supported Tachograph Model has been added to EnumSupportedTachographModel, but a corresponding TestCase has not been added to IsRadioStyleTest." );

            Assert.AreEqual( expectedResult, SupportedTachographModel.IsRadioStyle( model ) );
        }

        /// <summary>
        /// Row by row this table is the exact opposite of the IsDigital table: each model expected
        /// to be digital there is expected to be non-analogue here, and the reverse.
        /// </summary>
        [ Test ]
        [ TestCase( EnumSupportedTachographModel.Sylelia2400, true )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1318, true )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1324, true )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1381,       false  )]
        [ TestCase( EnumSupportedTachographModel.Sylelia2200,        true )]
        [ TestCase( EnumSupportedTachographModel.Sylelia8400,        true )]
        [ TestCase( EnumSupportedTachographModel.SyleliaM1N1,        true )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1381_1C,  false  )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1319, true )]
        [ TestCase( EnumSupportedTachographModel.Sylelia8300,      true )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1314,      true )]
        [ TestCase( EnumSupportedTachographModel.EGK100,     true )]
        [ TestCase( EnumSupportedTachographModel.Actia,       false  )]
        [ TestCase( EnumSupportedTachographModel.Efkon,               false  )]
        public void IsAnalogueTest( EnumSupportedTachographModel model, bool expectedResult ) {
            // Same 493-value guard, so a change to the enum fails this table as well.
            Assert.AreEqual( 493, System.Enum.GetValues( typeof( EnumSupportedTachographModel ) ).Length, "A supported Tachograph Model has been added to EnumSupportedTachographModel, but a corresponding TestCase has not been added to IsAnalogueTest." );

            Assert.AreEqual( expectedResult, SupportedTachographModel.IsAnalogue( model ) );
        }

        /// <summary>
        /// DIL switches are expected only for Quarirex1318, Sylelia8400 and Sylelia8300. All three
        /// are analogue and non-radio-style in the other tables, so in these rows DIL switches
        /// never go with a digital or radio-style model.
        /// </summary>
        [ Test ]
        [ TestCase( EnumSupportedTachographModel.Sylelia2400, false )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1318, true )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1324, false )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1381,       false )]
        [ TestCase( EnumSupportedTachographModel.Sylelia2200,        false )]
        [ TestCase( EnumSupportedTachographModel.Sylelia8400,        true  )]
        [ TestCase( EnumSupportedTachographModel.SyleliaM1N1,        false )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1381_1C,  false )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1319, false )]
        [ TestCase( EnumSupportedTachographModel.Sylelia8300,      true )]
        [ TestCase( EnumSupportedTachographModel.Quarirex1314,      false )]
        [ TestCase( EnumSupportedTachographModel.EGK100,     false )]
        [ TestCase( EnumSupportedTachographModel.Actia,       false  )]
        [ TestCase( EnumSupportedTachographModel.Efkon,               false  )]
        public void HasDilSwitches( EnumSupportedTachographModel model, bool expectedResult ) {
            // The guard runs before the call, so a change in the enum's size shows up as a count
            // failure and not as a wrong flag.
            Assert.AreEqual( 493, System.Enum.GetValues( typeof( EnumSupportedTachographModel ) ).Length, "A supported Tachograph Model has been added to EnumSupportedTachographModel, but a corresponding TestCase has not been added to HasDilSwitches." );

            Assert.AreEqual( expectedResult, SupportedTachographModel.HasDilSwitches( model ) );
        }
    }
}
