/*
 * Adds an integer order and a wizard Type to ICustomButton.
 */
using System;

namespace Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Interfaces
{
    public interface IWizardMenuButton : ICustomButton
    {
        int Order { get; set; }

        Type WizardType { get; set; }
    }
}
