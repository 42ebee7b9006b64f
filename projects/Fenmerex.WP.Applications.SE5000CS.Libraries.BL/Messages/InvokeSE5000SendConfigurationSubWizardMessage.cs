/*
 * Message type that hands a model object to its InvokeSubWizardMessage base constructor and adds
 * no fields, properties or methods. What happens to the model is left to the base class. A caller
 * only picks this type and the model instance it passes in.
 */
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages
{
    public class InvokeSE5000SendConfigurationSubWizardMessage : InvokeSubWizardMessage
    {
        public InvokeSE5000SendConfigurationSubWizardMessage(object model)
            : base(model)
        {
        }
    }
}
