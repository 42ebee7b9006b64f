using System;

namespace Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface
{
    /// <summary>
    /// A menu button that starts a wizard: adds Order and WizardType to the common button members.
    /// </summary>
    public interface IWizardMenuButton : ICustomButton
    {
        int Order { get; set; }

        Type WizardType { get; set; }
    }
}
