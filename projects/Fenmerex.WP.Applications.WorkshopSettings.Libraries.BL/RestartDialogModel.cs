/*
 * Restarts the machine by running ShutDown with the /r switch; any exception from starting the
 * process is swallowed, so the caller gets no signal of failure.
 */
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using System.Diagnostics;
using System;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class RestartDialogModel : IRestartDialogModel
    {
        public void RestartDevice()
        {
            try
            {
                Process.Start("ShutDown", "/r");
            }
            catch (Exception) { }
        }
    }
}
