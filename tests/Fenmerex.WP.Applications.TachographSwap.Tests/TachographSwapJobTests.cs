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
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using NUnit.Framework;
using Unity;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using Double = Fenmerex.WP.Tests.Shared.Double;

namespace Fenmerex.WP.Applications.TachographSwap.Tests
{
    [TestFixture]
    public class TachographSwapJobTests
    {
        [Test]
        public void IdentifiesTheConnectedTacho()
        {
            var tachoType = Double.Of<ITachoType>(out _, ("TachoNameId", "SE5000"));
            var comms = Double.Of<IInterfaceComms>(out _);
            var line = Double.Of<ITachoConnectKLineProvider>(out Double k);
            k.Returns["DetermineConnectedTachoType"] = a => "SE5000";
            var tachoDb = Double.Of<ITachoDataProvider>(out Double d);
            d.Returns["GetTachoTypeFromDB"] = a => a.Length == 1 && (string)a[0] == "SE5000" ? tachoType : null;

            ITachoConnectModel connect = new TachoConnectModel(comms, line, tachoDb);

            Assert.AreSame(tachoType, connect.GetTachoType(new CancellationTokenSource()));
            Assert.AreSame(comms, k.Call("DetermineConnectedTachoType")[0]);
        }
    }
}
