/*
 * Runs the tacho identification paths over TachoOnTheBox, a box whose K-line records are set as
 * strings keyed by RDI. One test drives the connect model through a real TachoDataProvider whose
 * stored-procedure calls go to SqlStandIn, where each procedure name maps to a function that
 * builds the returned table from the call's parameters. The other builds a TachoKLineProvider with
 * doubles for everything except the box and the message routines, and checks that a name and
 * serial agreeing with the records are accepted.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Models;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Messages;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Common.XCut.Enum;
using NUnit.Framework;
using Unity;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using Double = Fenmerex.WP.Tests.Shared.Double;
using TachoOnTheBox = Fenmerex.WP.Tests.Shared.TachoOnTheBox;
using SqlStandIn = Fenmerex.WP.Tests.Shared.SqlStandIn;

namespace Fenmerex.WP.Applications.TachographSwap.Tests
{
    /// <summary>
    /// Each test builds its own box through SE5000, so nothing is carried between them beyond what
    /// IoC.GetInstance holds once the second test sets it.
    /// </summary>
    [TestFixture]
    public class TachographSwapJobTests
    {
        /// <summary>An SE5000 on the stand-in box, as the identify job reads it.</summary>
        private static TachoOnTheBox SE5000()
        {
            // Name, version and serial records keyed by RDI; the name and serial are the values
            // the tests look up and match.
            var box = new TachoOnTheBox();
            box.Records[0xF197] = "SE5000";
            box.Records[0xF195] = "07.06.08";
            box.Records[0xF18C] = "ECU-1";
            return box;
        }

        [Test]
        public void IdentifiesTheConnectedTachoOverTheKLine()
        {
            var tachoDb = SqlStandIn.Of<TachoDataProvider>(out var sql, null, "server", "database");
            // The returned row echoes the @TachoNameId the call passed and gives the tacho id the
            // test expects; the flags are strings and the factor limits are zero.
            sql.Tables["usp_TachoTypeByTachoNameId_Select"] = a => SqlStandIn.Table(new[] { "TachoNameId", "TachoId", "EnumName", "TachoTypeImageFilePath",
                "IsDigital", "IsAnalogue", "IsRadioStyle", "HasDilSwitches", "KFactorMin", "KFactorMax", "LFactorMin", "LFactorMax", "WFactorMin", "WFactorMax" },
                new object[] { a["@TachoNameId"], (int)EnumSupportedTachographModel.SE5000, "SE5000", "", "True", "False", "False", "False", 0, 0, 0, 0, 0, 0 });

            // The connect model reads through the box and the K-line provider, then looks the name
            // up through the database provider.
            ITachoConnectModel connect = new TachoConnectModel(SE5000(), new TachoConnectKLineProvider(Double.Of<IKLineFingerprint>(out _)), tachoDb);

            Assert.AreEqual(EnumSupportedTachographModel.SE5000, connect.GetTachoType(new CancellationTokenSource()).TachoId);
            // The procedure received the name read from the 0xF197 record as its @TachoNameId.
            Assert.AreEqual("SE5000", sql.Call("usp_TachoTypeByTachoNameId_Select")["@TachoNameId"]);
        }

        [Test]
        public void TheConnectedTachoMatchesWhenNameAndSerialAgree()
        {
            IUnityContainer container = new UnityContainer();
            container.RegisterType<ITachographInformation, TachographInformation>();
            // TachographInformation is registered as a type, so each resolve through IoC gives a
            // new instance.
            IoC.GetInstance = (type, key) => container.Resolve(type, key);
            var line = new TachoKLineProvider(SE5000(), Double.Of<ITachoDataProvider>(out _), new KLineMessageRoutines(),
                Double.Of<ITachoParametersKLineProvider>(out _), Double.Of<ITachoInformationKLineProvider>(out _), Double.Of<IKLineFingerprint>(out _));

            // Both arguments match the records set in SE5000, so identification succeeds.
            Assert.IsTrue(line.IdentifyConnectedTacho("SE5000", "ECU-1"));
        }
    }
}
