using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Resources.Properties;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.Tests
{
    /// <summary>
    /// The pads as the pages open them (a KeyboardShellViewModel on the page's parameter), their keys pressed as a
    /// touch presses them: an entry outside the page's limits is refused with the pad's message and nothing reaches
    /// the page; a good one reaches the page's EnterPressed. Windows only: the keys are WPF buttons.
    /// </summary>
    [TestFixture, Category("WindowsOnly"), Apartment(ApartmentState.STA), SetCulture("en-GB")]
    public partial class PadEntryTests
    {
        private string handedOn;
        private string heard;

        [OneTimeSetUp]
        public void KeyImagesAndSets()
        {
            // The application registers pack:// for the key images; the key sets lie beside the test.
            if (Application.Current == null)
                new Application();
            Directory.SetCurrentDirectory(TestContext.CurrentContext.TestDirectory);
        }

        [Test]
        public void NumberPadRefusesATariffDistancePastItsLimit()
        {
            // The taximeter's tariff distance (TaximeterEnterTariffsViewModel).
            var pad = Open(new ParameterEx { DataType = KeyboardDataType.NumericType, MinParamValue = 0, MaxParamValue = 5000,
                MinParamLength = 1, MaxParamLength = 7, KeyboardType = KeyboardInputType.StandardNumpad });
            Assert.IsInstanceOf<NumPadViewModel>(pad);

            Type(pad, "6000.5");
            Press(pad, BtnAction.Enter);
            Assert.AreEqual(string.Format(WPResources.WPInputCannotBeMoreThanParam, 5000), pad.ErrorMessage);
            Assert.IsNull(handedOn);

            for (int i = 0; i < 6; i++)
                Press(pad, BtnAction.Delete);
            Type(pad, "4500.5");
            Press(pad, BtnAction.Enter);
            Assert.AreEqual("4500.5", handedOn);
        }

        [Test]
        public void DatePadRefusesANextCalibrationDateBeforeToday()
        {
            // Calibration's next due date (FrequencyCalibrationResultsViewModel).
            var today = DateTime.Today;
            var pad = Open(new ParameterEx { DataType = KeyboardDataType.AlphaNumNoPunOrSym, MinParamLength = 10, MaxParamLength = 10,
                MinDate = today, KeyboardType = KeyboardInputType.NumericDate });
            Assert.IsInstanceOf<DatePadViewModel>(pad);

            Type(pad, "01012000");
            Press(pad, BtnAction.Enter);
            Assert.AreEqual(string.Format(WPResources.WPDateCannotBeLessThan, string.Format("{0}.{1}.{2}", today.Day, today.Month, today.Year)), pad.ErrorMessage);
            Assert.IsNull(handedOn);

            pad = Open(new ParameterEx { MinDate = today, KeyboardType = KeyboardInputType.NumericDate });
            Type(pad, "0101" + (today.Year + 1));
            Press(pad, BtnAction.Enter);
            Assert.AreEqual("01.01." + (today.Year + 1), handedOn);
        }

        [Test]
        public void DatePadTakesANewDateAfterDeleteClearsTheStoredOne()
        {
            // Read/modify's next calibration date opens on the stored date; Delete clears it all at once.
            var pad = Open(new ParameterEx { DefaultContent = "15.03.2020", KeyboardType = KeyboardInputType.Date });

            Press(pad, BtnAction.Delete);
            Type(pad, "01022030");
            Press(pad, BtnAction.Enter);

            Assert.AreEqual("01.02.2030", handedOn);
        }

        [Test]
        public void KeyboardRefusesASearchShorterThanThePagesMinimum()
        {
            // CrossReference's part search (PageSearchForPartsViewModel).
            var pad = Open(new ParameterEx { MinParamLength = 2, MaxParamLength = 40, KeyboardType = KeyboardInputType.FreeInput });
            Assert.AreEqual(typeof(KeyboardViewModel), pad.GetType());

            Type(pad, "a");
            Press(pad, BtnAction.Enter);
            Assert.AreEqual(string.Format(WPResources.WPInputCannotBeLessThanParam, 2), pad.ErrorMessage);
            Assert.IsNull(handedOn);

            Type(pad, "b");
            Press(pad, BtnAction.Enter);
            Assert.AreEqual("ab", handedOn);
        }

        [Test]
        public void MultiParameterKeysReachTheSelectedFieldAndEnterChecksEachField()
        {
            // WorkshopSettings' card holder: name, then PIN (CardHolderDetailsViewModel).
            var pad = new MultiParameterKeyboardViewModel(new ParameterMultiEx
            {
                ParameterArray = new[] { "Name", "PIN" },
                ParameterMixMaxLengths = new[] { new Tuple<byte, byte>(1, 30), new Tuple<byte, byte>(4, 8) }
            });

            Type(pad, "jo");
            Press(pad, BtnAction.Space);
            Type(pad, "s");
            Press(pad, BtnAction.Enter); // the PIN still empty: refused, and the message stays
            Assert.AreEqual(string.Format(WPResources.WPInputCannotBeLessThanParam, 4), pad.ErrorMessage);
            Press(pad, BtnAction.Tab);
            Type(pad, "1234");

            Assert.AreEqual("jo s", pad.Parameter1Text);
            Assert.AreEqual("1234", pad.Parameter2Text);
        }

        [Test]
        public void KeyboardRefusesACorrectionFactorPastItsLimit()
        {
            // The taximeter's manual L-factor correction (TaximeterCorrectingLFactorViewModel), a Decimal on the keyboard.
            var pad = Open(new ParameterEx { DataType = KeyboardDataType.Decimal, MinParamValue = -5, MaxParamValue = 5,
                MinParamLength = 3, MaxParamLength = 4, KeyboardType = KeyboardInputType.FullKeyboard });

            Press(pad, BtnAction.Toggle);
            Type(pad, "9.5");
            Press(pad, BtnAction.Enter);
            Assert.AreEqual(string.Format(WPResources.WPInputCannotBeMoreThanParam, 5), pad.ErrorMessage);
            Assert.IsNull(handedOn);
        }

        [Test]
        public void DeleteTellsThePageAsAKeyDoes()
        {
            // CrossReference's part search re-checks Next on each key the keyboard tells of (PageSearchForPartsViewModel).
            var pad = Open(new ParameterEx { MinParamLength = 2, MaxParamLength = 40, KeyboardType = KeyboardInputType.FreeInput });

            Type(pad, "a2");
            Assert.AreEqual("a2", heard);
            Press(pad, BtnAction.Delete);

            Assert.AreEqual("a", heard);
        }

        private IKeypadViewModel Open(ParameterEx parameter)
        {
            handedOn = null;
            var shell = new KeyboardShellViewModel(parameter.KeyboardType, parameter, parameter.CultureCode);
            shell.EnterPressed += HandOn;
            shell.KeyPressed += Heard;
            return (IKeypadViewModel)shell.ActiveItem;
        }

        private void HandOn(string content)
        {
            handedOn = content;
        }

        // What the page reads from the keypad when the shell tells it of a key (PageSearchForPartsViewModel.KeyboardKeyPressed).
        private void Heard(object sender, EventArgs e)
        {
            heard = ((IKeypadViewModel)sender).OutputContent;
        }

        // Plain loops, and no WPF type in a signature or lambda: Mono lists the tests without WPF.
        private static void Type(IKeypadViewModel pad, string text)
        {
            foreach (char c in text)
                Assert.IsTrue(Click(pad.VisibleKeyList, c.ToString(), BtnAction.None), "key " + c);
        }

        private static void Press(IKeypadViewModel pad, BtnAction action)
        {
            Assert.IsTrue(Click(pad.LeftButtonList, null, action) || Click(pad.RightButtonList, null, action), "key " + action);
        }

        private static bool Click(IEnumerable keys, string content, BtnAction action)
        {
            foreach (KeypadBtnBase key in keys)
            {
                if (content == null ? key.Action == action : key.CurrentContent == content)
                {
                    key.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent, key));
                    return true;
                }
            }

            return false;
        }
    }
}
