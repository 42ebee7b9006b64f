/*
 * Backs a diagnostics page with one action: it unpairs Bluetooth devices through the model,
 * reports the outcome in StatusMessage, then runs a batch script from the application folder that
 * resets COM port numbers. Populate turns off both wizard navigation buttons. After the action,
 * the home button is pointed back at the diagnostics chain.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.PL.ViewModels.Pages
{
    public class BluetoothAndPortResetViewModel : PageViewModel, IBluetoothAndPortResetViewModel
    {
        private string _statusMessage;

        public string ClearBluetoothPairingsButtonText => Resources.Properties.WPResources.UnpairBluetoothDevices;

        private readonly IBluetoothAndPortResetModel _model;

        public string StatusMessage
        {
            get => _statusMessage;
            set
            {
                _statusMessage = value;
                NotifyOfPropertyChange(() => StatusMessage);
            }
        }

        public BluetoothAndPortResetViewModel(IBluetoothAndPortResetModel model)
        {
            _model = model;
            base.Description = Resources.Properties.WPResources.BluetoothAndPortReset;
        }

        public override void Populate()
        {
            CanNext = false;
            CanPrevious = false;
            ParentRefresh();
        }

        /// <summary>
        /// Builds the full path by appending relPath to the application base directory. It launches
        /// that file with no window, under a fixed account and domain, with a SecureString password
        /// filled one character at a time. Process.Start returns once the process is launched;
        /// nothing here waits for it to finish or reads its exit code.
        /// </summary>
        private void RunElevatedProcess(string relPath)
        {
            string executeCommand = AppDomain.CurrentDomain.BaseDirectory + relPath;
            var password = new System.Security.SecureString();
            foreach (char c in "<password>") password.AppendChar(c);
            var startInfo = new ProcessStartInfo
            {
                Verb = "runas",
                UseShellExecute = false,
                FileName = executeCommand,
                UserName = "FENMEREX",
                Password = password,
                Domain = "OPTIMO",
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Normal
            };
            Process.Start(startInfo);
        }

        public void ResetCOMPorts()
        {
            RunElevatedProcess(@"Scripts\ResetComPortNumbers.bat");
        }
        public void ClearBluetoothPairings()
        {
            Trace.WriteLine("ClearBluetoothPairings clicked");
            // Each tuple is one device the model tried to unpair, and Item2 is true when that
            // device was unpaired. Example: three entries flagged true, true, false give 2
            // successes and 1 failure. The last branch then shows the success count 2 and the
            // failure count 1, joined by ". ".
            List<(string, bool)> UnpairedDevices = _model.UnpairBluetoothDevices();
            var numUnpairedDevices = UnpairedDevices.Count();
            var numSuccessMatches = UnpairedDevices.Where(dev => dev.Item2).Count();
            var numFailMatches = UnpairedDevices.Where(dev => !dev.Item2).Count();

            if (numUnpairedDevices == 0)
                StatusMessage = Resources.Properties.WPResources.NoBluetoothUnpairableDevicesFound;
            else if(numUnpairedDevices > 0 && numFailMatches == 0)
                StatusMessage = string.Format(Resources.Properties.WPResources.SuccessfullyUnpairedNDevices, numSuccessMatches);
            else
                StatusMessage = string.Format(Resources.Properties.WPResources.SuccessfullyUnpairedNDevices, numSuccessMatches) + ". " + string.Format(Resources.Properties.WPResources.FailedToUnpairNDevices, numFailMatches);

            // The COM port reset runs after every click, including when the model found no
            // devices.
            ResetCOMPorts();
            HomeButtonAction = EnumHomeButtonAction.DiagnosticsChain;
        }
    }
}
