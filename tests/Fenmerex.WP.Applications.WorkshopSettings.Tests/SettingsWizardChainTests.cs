using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;
using Unity;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;

namespace Fenmerex.WP.Applications.WorkshopSettings.Tests
{
    public partial class WorkshopSettingsJobTests : IHandle<WizardInvokedMessage>, IHandle<AutoPreviousWizardMessage>
    {
        private readonly List<Tuple<IWizardDefinition, IPageViewModel>> shown = new List<Tuple<IWizardDefinition, IPageViewModel>>();

        public Task HandleAsync(WizardInvokedMessage message, CancellationToken cancellationToken)
        {
            shown.Add(message.Wizard);
            return Task.CompletedTask;
        }

        /// <summary>As the shell: Previous, forced past a page's disabled Previous by the page it names.</summary>
        public Task HandleAsync(AutoPreviousWizardMessage message, CancellationToken cancellationToken)
        {
            if (shown.Last().Item2.GetType() == message.AllowForcedNavigationFromType)
                shown.Add(shown.Last().Item1.Previous());
            return Task.CompletedTask;
        }

        /// <summary>The host's start with SQL Server replaced; the Ixladex table reads two cells.</summary>
        private IDefaultWizardDefinition StartSettings(out IPinNumberModel pin, out IxladexCorrectionTableModel table, out SqlStandIn sql)
        {
            var unity = HostStart.Run("Fenmerex.WP.Applications.WorkshopSettings.Host", "BuildContainer");
            unity.RegisterInstance<ILanguageDataProvider>(SqlStandIn.Of<LanguageDataProvider>(out var language));
            language.Tables["usp_CurrentLangage_Select"] = a => SqlStandIn.Table(new[] { "LanguageDesc", "LanguageId", "CultureCode", "Keyboard" },
                new object[] { "English", 1, "en-GB", "" });
            unity.RegisterInstance<ISettingsDataProvider>(SqlStandIn.Of<SettingsDataProvider>(out _));
            unity.RegisterInstance<ICountryDataProvider>(SqlStandIn.Of<CountryDataProvider>(out _));
            table = new IxladexCorrectionTableModel(SqlStandIn.Of<IxladexCorrectionTableDataProvider>(out sql));
            unity.RegisterInstance<IIxladexCorrectionTableModel>(table);
            sql.Tables["usp_IxladexCorrectionValues_Select"] = a => SqlStandIn.Table(new[] { "Weight1", "Weight1Slow" }, new object[] { (short)1234, (short)1000 });
            EA.Subscribe(this);
            var main = unity.Resolve<IDefaultWizardDefinition>();
            _ = main.First;
            pin = unity.Resolve<IPinNumberModel>();
            return main;
        }

        /// <summary>The Ixladex table past its PIN page; a cell tapped (the model filled as the table page does) and 1234 entered.</summary>
        private IxladexCorrectionTableViewModel EditIxladexCell(IPinNumberModel pin, IxladexCorrectionTableModel table)
        {
            EA.Publish(new IxladexCorrectionTableWizardMessage(pin));
            var tablePage = (IxladexCorrectionTableViewModel)shown.Last().Item1.Next().Item2;
            table.ClickedColumnHeader = "Weight1";
            table.ClickedRowIndex = 1;
            table.ValueToEdit = 1000;
            EA.Publish(new IxladexCorrectionTableUpdateWizardMessage(table));
            var update = (IxladexCorrectionUpdateViewModel)shown.Last().Item2;
            update.Keyboard.OutputContent = "1234";
            update.Keyboard.Enter();
            return tablePage;
        }

        /// <summary>
        /// From the program's start (HostStart): calibration settings opened from the settings page and left with Next,
        /// then the Ixladex correction table; a cell's new value entered on the update page comes back to the table page,
        /// whose Save writes the table to the interface box. The test plays the shell (it records the pages the wizards
        /// hand it and presses Next); the settings and table pages' buttons are the messages they publish. Windows only:
        /// the host's start and the pages (keypads, brushes) need WPF.
        /// </summary>
        [Test, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
        public void CalibrationSettingsThenIxladexTable_SaveWritesTheTableToTheBox()
        {
            var main = StartSettings(out var pin, out var table, out var sql);
            var box = Box(sent => sent);

            // calibration settings: past its PIN page to the settings page, then Next back to the main wizard
            EA.Publish(new CalibrationSettingsWizardMessage(pin));
            var calibration = shown.Last().Item1;
            calibration.Next();
            Assert.AreSame(main, calibration.Next().Item1);

            var tablePage = EditIxladexCell(pin, table);

            Assert.That(sql.Call("usp_IxladexCorrectionValues_Update")["@correctionValue"], Is.EqualTo(1234));
            Assert.AreSame(tablePage, shown.Last().Item2);
            tablePage.SaveIxladexCalibrationData();
            Assert.That(box.Call("SendMessage")[0], Is.EqualTo(MessageTypes.SetCorrectionTableDataDetails));
            Assert.That(((byte[])box.Call("SendMessage")[2]).Take(8), Is.EqualTo(new byte[] { 0x3A, 0xA9, 0, 0x80, 0x04, 0xD2, 0x03, 0xE8 }));
        }

        /// <summary>
        /// Calibration settings left from its PIN page by Escape (a wrong PIN takes the same way) go back to the main
        /// wizard as Previous from the first page does, and hear no more: the Ixladex cell edit opened next comes back to
        /// its own table page, not to the main wizard. Windows only, as above.
        /// </summary>
        [Test, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
        public void CalibrationSettingsLeftFromItsPinPage_HearNoMore()
        {
            var main = StartSettings(out var pin, out var table, out _);

            EA.Publish(new CalibrationSettingsWizardMessage(pin));
            ((PinNumberViewModel)shown.Last().Item2).Keyboard.Escape();
            Assert.AreSame(main, shown.Last().Item1);

            Assert.AreSame(EditIxladexCell(pin, table), shown.Last().Item2);
        }
    }
}
