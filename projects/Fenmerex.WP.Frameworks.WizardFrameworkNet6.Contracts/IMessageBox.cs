/*
 * Defines a Caliburn.Micro IResult that also exposes a WPF MessageBoxResult.
 */
using Caliburn.Micro;
using System.Windows;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL
{
    public interface IMessageBox : IResult
    {
        MessageBoxResult Result { get; }
    }
}
