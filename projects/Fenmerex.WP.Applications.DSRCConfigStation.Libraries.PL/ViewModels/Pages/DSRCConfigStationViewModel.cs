using System;
using System.Collections.ObjectModel;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataProviders;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System.ComponentModel;

namespace Fenmerex.WP.Applications.DSRCConfigStation.Libraries.PL.ViewModels.Pages
{
  /// <summary>
  /// View Model that will be used in all of the DSRC Configuration Pages
  /// </summary>
  public class DSRCConfigStationViewModel : PageViewModel
  {
    /// <summary>
    /// Events used to update the progress/busy indicator
    /// </summary>
    private event ProgressChangedEventHandler progressHandler;

    /// <summary>
    /// Class to define list box items and their respective colors
    /// </summary>
    public class ListBoxColoredItem
    {
      /// <summary>
      /// Name of the item to be displayed
      /// </summary>
      public string Name { get; set; } = string.Empty;

      /// <summary>
      /// Color of the text
      /// </summary>
      public Brush FontColor { get; set; } = Brushes.Black;
    }

    /// <summary>
    /// Readonly instance of a IDSRCConfigStationModel model used to retrieve associated data
    /// </summary>
    private readonly IDSRCConfigStationModel model;

    /// <summary>
    /// List of labels for the first column of DSRC strings
    /// </summary>
    public ObservableCollection<ListBoxColoredItem> Col1RowParams { get; set; } = new();

    /// <summary>
    /// List of parameter values for the first column of DSRC strings
    /// </summary>
    public ObservableCollection<ListBoxColoredItem> Col1RowValues { get; set; } = new();

    /// <summary>
    /// List of labels for the second column of DSRC strings
    /// </summary>
    public ObservableCollection<ListBoxColoredItem> Col2RowParams { get; set; } = new();

    /// <summary>
    /// List of parameter values for the second column of DSRC strings
    /// </summary>
    public ObservableCollection<ListBoxColoredItem> Col2RowValues { get; set; } = new();

    /// <summary>
    /// Determines if the flash button is enabled on the GUI
    /// </summary>
    private bool flashButtonEnabled = true;

    /// <summary>
    /// Determines if the flash button is available on the GUI
    /// </summary>
    public bool FlashButtonEnabled
    {
      // Bound by the view to enable the flash button.
      get
      {
        return this.flashButtonEnabled;
      }
      set
      {
        this.flashButtonEnabled = value;
        NotifyOfPropertyChange(() => FlashButtonEnabled);
      }
    }

    /// <summary>
    /// Determines if a DSRC update is available for flash
    /// </summary>
    private string availableVersion = string.Empty;

    /// <summary>
    /// Determines if a DSRC update is available for flash
    /// </summary>
    public string AvailableVersion
    {
      get
      {
        // Always prefixed with the software status label and a line break, so even an empty value
        // shows the label on its own.
        return $"{WPResources.SoftwareStatus}:\n{this.availableVersion}";
      }
      set
      {
        this.availableVersion = value;
        NotifyOfPropertyChange(() => AvailableVersion);
      }
    }

    /// <summary>
    /// Disclaimer
    /// </summary>
    private string disclaimer = string.Empty;

    /// <summary>
    /// Disclaimer
    /// </summary>
    public string Disclaimer
    {
      get
      {
        return this.disclaimer;
      }
      set
      {
        this.disclaimer = value;
        NotifyOfPropertyChange(() => Disclaimer);
      }
    }

    /// <summary>
    /// Cancelation Token used for async operations
    /// </summary>
    private readonly CancellationTokenSource cancellationTokenSource = new();

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="model"> Model for DSRC data </param>
    public DSRCConfigStationViewModel(IDSRCConfigStationModel model)
    {
      this.model = model;

      // The home button returns to the home screen from this page.
      HomeButtonAction = EnumHomeButtonAction.HOME;

      //show page title name in help file at start
      Description = WPResources.DSRCConfigStation;

      //disables page navigation buttons if we haven't loaded yet
      CanPrevious = false;
      // Navigation stays off until the read finishes and EvaluateRead enables Next.
      CanNext = false;

      //clears flash available message
      AvailableVersion = string.Empty;

      //clears the disclaimer, if we need it, it will be overwritten anyway
      Disclaimer = string.Empty;
    }

    /// <summary>
    /// Called when the view is loaded. This allows us access to the view content
    /// </summary>
    /// <param name="view"> view that has been loaded </param>
    protected override void OnViewLoaded(object view)
    {
      //if we don't have the data, read it
      if (!this.model.Connected)
      {
        // Licence acceptance is checked before any device access; the throw stops the page from
        // loading at all.
        if (!EULAValidation.AllowApplicationStart())
        {
          // If EULA validation fails throw a soft exception which will close the application.
          throw new SyleliaException("EULA validation failed", EnumErrorCode.DSRC_CONFIG_EU_EULA_VALIDATION, new SyleliaAppExtendedExceptionInfo());
        }

        //if the user doesn't have registered device, display that to the user
        if (RegistrationValidation.IsStandardUser() && !RegistrationValidation.IsRegistered())
        {
          // Only standard users need a registered device; other user kinds skip this check.
          throw new SyleliaException("Device Registration not completed", EnumErrorCode.DSRC_CONFIG_EU_REGISTRATION_VALIDATION, new SyleliaAppExtendedExceptionInfo());
        }

        //update the protected fields
        base.OnViewLoaded(view);

        //send a message to the UI to make the busy indicator visible
        CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.ReadingParameters));

        //run task on a different thread
        Task.Run((async () => await this.ReadDSRC())).ContinueWith(this.EvaluateRead);
      }
      else //if we do that, evaluate the findings and update the UI accordingly
      {
        //disable the next button by default
        this.CanNext = false;

        //if we have the data, check for available software
        if (this.model.DSRCData != null)
        {
          // Fills the two columns before the online check, so values show even when the check
          // fails or is skipped.
          this.AssignData();

          // An empty string means no software check has been made yet; once the model holds a
          // value, revisiting the page does not query again.
          if (this.model.AvailableSW == string.Empty)
          {
            //run task on a different thread
            Task.Run(this.GetAvailableSoftware).ContinueWith(this.EvaluateCloudResponse);
          }
        }
        else //something bad happened on the BL
        {
          //invoke thread exception handler (soft)
          CaliburnMicroExtensions.EA.Publish(new ThreadingExceptionMessage(this.model, this.model.Exception));
        }
      }
    }

    /// <summary>
    /// Assigns the data to the collection used to display parameters on the UI
    /// </summary>
    private void AssignData()
    {
      // Guards direct calls; OnViewLoaded already checks for null before calling this.
      if (this.model.DSRCData == null)
      {
        throw new SyleliaException("DSRC data is null", EnumErrorCode.DSRC_CONFIG_EU_NOT_INITIALIZED);
      }

      // Labels are built before values so both columns line up row for row, with seven rows in
      // each.
      this.ConfigureRowParams();
      // The collections may be replaced with new instances, so the view is told to rebind them.
      NotifyOfPropertyChange<ObservableCollection<ListBoxColoredItem>>(() => this.Col1RowParams);
      NotifyOfPropertyChange<ObservableCollection<ListBoxColoredItem>>(() => this.Col2RowParams);

      this.ConfigureRowValues(this.model.DSRCData);
      NotifyOfPropertyChange<ObservableCollection<ListBoxColoredItem>>(() => this.Col1RowValues);
      NotifyOfPropertyChange<ObservableCollection<ListBoxColoredItem>>(() => this.Col2RowValues);
    }

    /// <summary>
    /// Evaluates DSRC Read Task and updates messages accodingly
    /// </summary>
    /// <param name="task"> DSRC Read Task </param>
    private void EvaluateRead(Task task)
    {
      //stop the busy indicator
      CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(false));

      //allow user to press next when done
      this.CanNext = true;

      // Moves the wizard on to the next page whether the read succeeded or failed; the failure is
      // handled on the next page, where DSRCData is null.
      CaliburnMicroExtensions.EA.Publish(new AutoAdvanceWizardMessage());
    }

    /// <summary>
    /// Method called when the flash button has been pressed
    /// </summary>
    public void FlashButtonPressed()
    {
      //if there is available software
      if (this.model.AvailableSW != string.Empty)
      {
        //updates DSRC with available software
        this.model.RequestFlash();
      }

      // Next is enabled and the wizard advances even when nothing was flashed.
      this.CanNext = true;

      //auto advances the wizard to the send DSRC data page
      CaliburnMicroExtensions.EA.Publish(new AutoAdvanceWizardMessage());
    }

    /// <summary>
    /// Evaluates Flash Request and updates messages accodingly
    /// </summary>
    public void EvaluateCloudResponse(Task task)
    {
      // A disabled button means GetAvailableSoftware found no network and has already set the
      // status text, so that message is kept.
      if (!this.FlashButtonEnabled)
      {
        return;
      }

      //stop the busy indicator
      CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(false));

      //if the task exception is not empty
      if (task.Exception != null && task.Exception.InnerException != null)
      {
        // Only a network error response counts as soft; any other error goes to the thread
        // exception handler.
        var soft = this.GetSoftException(task.Exception.InnerException);

        //if the soft exception is empty
        if (soft == null)
        {
          CaliburnMicroExtensions.EA.Publish(new ThreadingExceptionMessage(this, task.Exception.InnerException));
        }
        else
        {
          // A soft network error is shown to the user as the status text, with no payment
          // disclaimer.
          this.AvailableVersion = soft.FriendlyDescription;
          this.Disclaimer = string.Empty;

          // Flash stays enabled only for an aftermarket unit whose error is not the unknown DSRC
          // error, and never after a too-many-requests reply.
          if (!(this.model.IsDSRCAftermarket() && soft.FriendlyDescription != WPResources.UnknownDSRC) ||
              (soft.FriendlyDescription == WPResources.TooManyRequests))
          {
            this.FlashButtonEnabled = false;
          }
        }

        return;
      }

      // No exception, so the model's software string is shown with the payment warning.
      this.AvailableVersion = this.model.AvailableSW;
      this.Disclaimer = WPResources.DSRCPaymentWarning.Replace("’", ""); //the ’ character gets substituted with another one on display, so it is removed
    }

    /// <summary>
    /// Configures the rows to display DSRC parameters
    /// </summary>
    private void ConfigureRowParams()
    {
      // Labels are built only on the first load; later loads keep the existing label collections.
      if (this.Col1RowParams.Count == 0 && this.Col2RowParams.Count == 0)
      {
        this.Col1RowParams = new ObservableCollection<ListBoxColoredItem>
        {
          new() { Name = WPResources.SystemSupplier },
          new() { Name = WPResources.ManufacturingDate },
          new() { Name = WPResources.WPSerialNum },
          new() { Name = WPResources.WPVehicleManufacturerHardwareNumber },
          new() { Name = WPResources.WPVMSparePartNum, FontColor = Brushes.Crimson },
          new() { Name = WPResources.HardwareNumber },
          new() { Name = WPResources.HardwareVersion }
        };

        this.Col2RowParams = new ObservableCollection<ListBoxColoredItem>
        {
          new() { Name = WPResources.ExtendedSerialNumber },
          new() { Name = WPResources.WPDsrcTypeApprovalNumber },
          new() { Name = WPResources.InstallDate },
          new() { Name = WPResources.WPDSRCCANAddress },
          new() { Name = WPResources.WPDSRCParameterGroupNumber },
          new() { Name = WPResources.DSRCCANType },
          new() { Name = WPResources.SoftwareNumber }
        };
      }
    }

    /// <summary>
    /// Configures the rows to display DSRC parameters
    /// </summary>
    private void ConfigureRowValues(IDSRCData dsrcData)
    {
      // Row order must match ConfigureRowParams one for one; the spare part number row shares the
      // Crimson colour with its label.
      this.Col1RowValues = new ObservableCollection<ListBoxColoredItem>
      {
        new() { Name = dsrcData.SystemSupplier ?? WPResources.WPNA}, //always leave system supplier as the first value
        new() { Name = dsrcData.ManufacturingDate.ToString("MM/yyyy") ?? WPResources.WPNA}, //format MM/yyyy
        new() { Name = dsrcData.SerialNumber ?? WPResources.WPNA },
        new() { Name = dsrcData.VehicleManufacturerHWNumber ?? WPResources.WPNA },
        new() { Name = dsrcData.VehicleManufacturerSparePartNumber ?? WPResources.WPNA, FontColor = Brushes.Crimson },
        new() { Name = dsrcData.HWNumber ?? WPResources.WPNA },
        new() { Name = dsrcData.HWVersion ?? WPResources.WPNA }
      };

      // CAN selection 1 shows fast extended; any other non-null value shows standard.
      this.Col2RowValues = new ObservableCollection<ListBoxColoredItem>
      {
        new() { Name = dsrcData.DSRCSerialNumber ?? WPResources.WPNA},
        new() { Name = dsrcData.DSRCCertID ?? WPResources.WPNA },
        new() { Name = dsrcData.InstallationDate.ToString("dd/MM/yyyy") ?? WPResources.WPNA }, //full date format
        new() { Name = dsrcData.DSRCCANAddress?.ToString("X2") ?? WPResources.WPNA }, //only has 1's and 0's, so Hex display can be more readable
        new() { Name = dsrcData.RTMPGN ?? WPResources.WPNA },
        new() { Name = dsrcData.DSRCCANSelection == null ? WPResources.WPNA : dsrcData.DSRCCANSelection is 1 ? WPResources.FastExtended : WPResources.STANDARD },
        new() { Name = dsrcData.SWNumber != null && dsrcData.SWVersion != null ? dsrcData.SWNumber + dsrcData.SWVersion : WPResources.WPNA},
      };
    }

    /// <summary>
    /// Event for flash upgrades
    /// </summary>
    /// <param name="sender"> Object sending message </param>
    /// <param name="args"> Event Arguments </param>
    private void ProgressChanged(object sender, ProgressChangedEventArgs args)
    {
      // The upgrade state is carried in UserState, so a null state cannot be mapped to a message.
      if (args.UserState == null)
      {
        throw new SyleliaException(EnumErrorCode.DSRC_CONFIG_EU_NOT_INITIALIZED);
      }

      // States not listed here leave the busy indicator as it was.
      switch ((UpgradeState)args.UserState)
      {
        case UpgradeState.UPLOADING_FILE:
          // Only the upload state shows a percentage, for example "Uploading file - 40%".
          CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true, $"{WPResources.UploadingFile} - {args.ProgressPercentage}%"));
          break;
        case UpgradeState.STARTING:
          CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.Starting));
          break;
        case UpgradeState.RESTARTING:
          CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.Restarting));
          break;
        case UpgradeState.CREATING_BACKUP:
          CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.CreatingBackup));
          break;
        case UpgradeState.CONFIGURING:
          CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.Configuring));
          break;
      }
    }

    /// <summary>
    /// Finds soft exception, if any in inner exceptions
    /// </summary>
    /// <param name="ex"> Exception callstack </param>
    /// <returns> callstack soft exception, if any </returns>
    private SyleliaException GetSoftException(Exception ex)
    {
      // Walks the inner exception chain and returns the first SyleliaException with a network response
      // error code.
      if (ex is SyleliaException soft && soft.ErrorCode == EnumErrorCode.BL_NETWORK_ERROR_RESPONSE_NOT_OK)  //trying to find out if this exception is soft
      {
        return soft;
      }
      else if (ex.InnerException != null)
      {
        return this.GetSoftException(ex.InnerException);
      }

      // Reached when the chain ends without a matching exception.
      return null; //if we got here, we didn't find any soft exceptions in the call-stack
    }

    /// <summary>
    /// Read DSRC function
    /// </summary>
    /// <returns></returns>
    private async Task ReadDSRC()
    {
      // The read runs on a separate worker even though the caller is already inside Task.Run.
      await Task.Run(() =>
      {
        //this is threaded unfortunately due to limitations of the libusb library
        this.model.ReadDSRCData();
      });
    }

    /// <summary>
    /// Get available software
    /// </summary>
    private void GetAvailableSoftware()
    {
      //if network is available, evaluate software
      if (NetworkInterface.GetIsNetworkAvailable())
      {
        // The busy indicator is cleared in EvaluateCloudResponse once the update query completes.
        CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.GettingUpgrade));

        this.FlashButtonEnabled = true;

        // Errors thrown here reach EvaluateCloudResponse through the task's Exception.
        this.model.GetUpdateInfo();
      }
      else //otherwise prompt the user to configure their internet connection
      {
        // Disabling the button also tells EvaluateCloudResponse to return early and keep this
        // message.
        this.FlashButtonEnabled = false;

        this.AvailableVersion = WPResources.CheckInternetConnection;

        return;
      }
    }
  }
}
