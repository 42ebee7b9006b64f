using System.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;
using IoC = Caliburn.Micro.IoC;

namespace Fenmerex.WP.Applications.WorkshopSettings.Tests
{
    public partial class WorkshopSettingsJobTests
    {
        /// <summary>
        /// The wireless channel as the settings page asks for it (Settings2ViewModel.SetWirelessChanId) and the update page
        /// takes it, down to the interface box. Windows only: the keypad is WPF.
        /// </summary>
        [Test, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
        public void ChannelEnteredOnTheUpdatePageReachesTheBox()
        {
            var box = Box(sent => new byte[] { 0x13, 0x84, 0, 0, sent[4], sent[5], sent[6], 0, 0, 0, 0 });
            var ea = new EventAggregator();
            Common.Helpers.CaliburnMicroExtensions.IoC.GetInstance = (type, key) => type == typeof(IEventAggregator) ? ea : IoC.GetInstance(type, key);
            var model = new WirelessDetailsModel(new WirelessDetailsDataProvider()) { FieldToEdit = EnumWirelessSettingType.WirelessChanID };

            var page = new WirelessDetailsUpdateViewModel(model);
            page.Keyboard.OutputContent = "11";
            page.Keyboard.Enter();

            Assert.That(box.Call("SendMessage")[0], Is.EqualTo(MessageTypes.MSGID_GET_PAN_CHAN));
            Assert.That(box.Call("SendMessage")[2], Is.EqualTo(new byte[] { (byte)'1', (byte)'H', 0, 3, 0, 0, 0x11, 0x8D }));
        }

        /// <summary>
        /// An Ixladex correction value as its update page takes it (IxladexCorrectionUpdateViewModel), down to the
        /// database: the pad refuses one under the page's minimum or past what the table's short cells hold, and
        /// writes the largest. Windows only: the keypad is WPF.
        /// </summary>
        [Test, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
        public void IxladexCorrectionOutsideThePagesLimitsIsRefused()
        {
            var ea = new EventAggregator();
            Common.Helpers.CaliburnMicroExtensions.IoC.GetInstance = (type, key) => ea;
            // the cell the table page opened it on
            var model = new IxladexCorrectionTableModel(SqlStandIn.Of<IxladexCorrectionTableDataProvider>(out var sql)) { ClickedColumnHeader = "10", ClickedRowIndex = 2 };
            var page = new IxladexCorrectionUpdateViewModel(model, new LanguageModel(SqlStandIn.Of<LanguageDataProvider>(out _), null, null, null));

            page.Keyboard.OutputContent = "999";
            page.Keyboard.Enter();
            Assert.AreEqual(string.Format(WPResources.WPInputCannotBeLessThanParam, 1000), page.Keyboard.ErrorMessage);
            page.Keyboard.OutputContent = "32768";
            page.Keyboard.Enter();
            Assert.AreEqual(string.Format(WPResources.WPInputCannotBeMoreThanParam, 32767), page.Keyboard.ErrorMessage);
            Assert.That(sql.Calls, Is.Empty);

            page.Keyboard.OutputContent = "32767";
            page.Keyboard.Enter();
            Assert.That(sql.Call("usp_IxladexCorrectionValues_Update")["@correctionValue"], Is.EqualTo(32767));
        }
    }
}
