/*
 * Keypad wizard page for editing one duty step of a custom bench test. The constructor takes the
 * selected step from the IoC-supplied model. If the step has no duty yet, it becomes a zero-second
 * Rest step; otherwise its duration seeds the keypad. Populate builds the three duty choices with
 * their images and selects the one matching the step. Keypad input flows through UpdateValues into
 * Duration, and Enter validates 1–600 seconds, writes the step back to the model and publishes
 * SubWizardDoneMessage.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
   public class SetDutyViewModel : CustomBenchTestKeyPadPageViewModel
   {
      #region Variables
      
      public const string IMG_RES_DICT_T6 = "/Images/T6/T6";

      private ICustomBenchTestModel dutyTestModel;
      private ImageSource workImg;
      private ImageSource availableImg;
      private ImageSource restImg;
      /// <summary>
      /// The step being edited, fetched once in the constructor; Enter fills it and passes it back
      /// through UpdateDutyStep.
      /// </summary>
      private ICustomBenchTestDutyStep updateItem;
      protected ICustomBenchTestModel DutyTestModel
      {
         get => dutyTestModel;
         set => dutyTestModel = value;
      }
      
      public string SelectDuty
      {
         get
         {
            return WPResources.wspPleaseSelectDuty;
         }
      }
      
      public string KmPerHForS
      {
         get
         {
            return WPResources.KmPerHForS;
         }
      }
      
      public string Title
      {
         get
         {
            return WPResources.wspDutyTestEntry;
         }
      }
      
      public string EnterDuration
      {
         get
         {
            return WPResources.wspPleaseEnterDuration;
         }
      }
      
      public string WPSeconds
      {
         get
         {
            return WPResources.WPSeconds;
         }
      }
      
      public string ErrorMessage
      {
         get
         {
            return WPResources.InvalidDuration;
         }
      }
      
      protected ImageSource WorkImg
      {
         get => workImg;
         set => workImg = value;
      }
      
      protected ImageSource AvailableImg
      {
         get => availableImg;
         set => availableImg = value;
      }
      
      protected ImageSource RestImg
      {
         get => restImg;
         set => restImg = value;
      }

      #endregion
      #region Properties

      /// <summary>
      /// Starts hidden and is toggled only by ValidateSuccess.
      /// </summary>
      private Visibility errorVisibility = Visibility.Hidden;
      public Visibility ErrorVisibility
      {
         get
         {
            return errorVisibility;
         }
         set
         {
            errorVisibility = value;
            NotifyOfPropertyChange(() => ErrorVisibility);
         }
      }
      
      private int duration;
      public int Duration
      {
         get
         {
            return duration;
         }
         // DurationDuty is built from Duration, so its change is raised here as well.
         set
         {
            duration = value;
            NotifyOfPropertyChange(() => Duration);
            NotifyOfPropertyChange(() => DurationDuty);
         }
      }
      
      private ICustomBenchTestDutysModesModel selectedDuty;
      public ICustomBenchTestDutysModesModel SelectedDuty
      {
         get
         {
            return selectedDuty;
         }
         // DurationDuty also depends on the selected duty, so it is re-raised together with
         // SelectedDuty.
         set
         {
            selectedDuty = value;
            NotifyOfPropertyChange(() => SelectedDuty);
            NotifyOfPropertyChange(() => DurationDuty);
         }
      }
      
      private string displayDuration = "";
      public string DisplayDuration
      {
         get
         {
            return displayDuration;
         }
         set
         {
            displayDuration = value;
            NotifyOfPropertyChange(() => DisplayDuration);
         }
      }
      
      /// <summary>
      /// Needs SelectedDuty to be set, which happens in Populate when a listed duty's type matches
      /// the step's DutyType; the text combines that duty's name with the seconds.
      /// </summary>
      public string DurationDuty
      {
         get
         {
            return string.Format(WPResources.wspDutyForSecounds, SelectedDuty.CustomDuty, Duration);
         }
      }
      
      /// <summary>
      /// Created lazily on first use so the constructor can fill its contents before MakeKeyPad
      /// receives it. It allows 1 to 3 numeric characters with values 1–600. Its EnterPressed only
      /// runs ValidateSuccess to show or hide the error, without saving.
      /// </summary>
      private CustomBenchTestKeyPadPageViewModel.ValueUpdater pramater;
      private CustomBenchTestKeyPadPageViewModel.ValueUpdater Pramater
      {
         get
         {
            return pramater ??
            (pramater = new CustomBenchTestKeyPadPageViewModel.ValueUpdater
            {
               ParamContent = string.Empty,
               DefaultContent = string.Empty,
               MinParamLength = 1,
               MaxParamLength = 3,
               MaxParamValue = 600,
               MinParamValue = 1,
               EnterPressed = kpvm => ValidateSuccess(),
               DataType = Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Numeric
            });
         }
      }
      
      private ObservableCollection<ICustomBenchTestDutysModesModel> duty;
      public ObservableCollection<ICustomBenchTestDutysModesModel> Duty
      {
         get
         {
            return duty;
         }
         set
         {
            duty = value;
         }
      }
      
      private ICustomBenchTestDutyStep UpdateItem
      {
         get => updateItem;
         set => updateItem = value;
      }
      #endregion
      #region Constructor

      /// <summary>
      /// CanNext is cleared here and set again only by AdvanceWizardMessage. For a new step (Duty
      /// null), Duration stays 0 and the display is empty, so the keypad opens blank. For an
      /// existing step, e.g. duration 120, the parameter content, default and display all become
      /// "120".
      /// </summary>
      public SetDutyViewModel()
      {
         CanPrevious = false;
         CanNext = false;
         DutyTestModel = IoC.Get<ICustomBenchTestModel>();
         UpdateItem = DutyTestModel.GetSelectedDutyStep();
         if (UpdateItem.Duty == null)
         {
            UpdateItem.Duration = 0;
            UpdateItem.Duty = WPResources.Rest;
            UpdateItem.DutyType = EnumBenchTestActivityType.Rest;
            DisplayDuration = "";
         }
         else
         {
            Duration = Convert.ToInt32(UpdateItem.Duration);
            Pramater.ParamContent = Duration.ToString(CultureInfo.InvariantCulture);
            Pramater.DefaultContent = Duration.ToString(CultureInfo.InvariantCulture);
            DisplayDuration = Duration.ToString(CultureInfo.InvariantCulture);
         }
         // Must follow the Pramater setup above, because the keypad is built from the parameter's
         // contents at this point.
         Keypad = MakeKeyPad(Pramater);
         Description = WPResources.wspDutyTestEntry;
      }
      #endregion

      #region Overrides Methods

      /// <summary>
      /// Images are loaded first because each duty model is constructed with its image; a lookup
      /// exception is traced and rethrown.
      /// </summary>
      public override void Populate()
      {
         base.Populate();

         try
         {
            WorkImg = SharedResources.TryFindSvgImgSrcResource("svg_Work", null, "Fenmerex.WP.Themes");
            RestImg = SharedResources.TryFindSvgImgSrcResource("svg_Rest", null, "Fenmerex.WP.Themes");
            AvailableImg = SharedResources.TryFindSvgImgSrcResource("svg_Available", null, "Fenmerex.WP.Themes");
         }
         catch (Exception ex)
         {
            Trace.WriteLine(ex);
            throw;
         }
         // The list is built only once, so calling Populate again keeps the existing choices and
         // selection.
         if (Duty == null)
         {
            var d = new ObservableCollection<ICustomBenchTestDutysModesModel>();
            d.Add(new CustomBenchTestDutysModesModel(EnumBenchTestActivityType.Rest, WPResources.Rest, RestImg));
            d.Add(new CustomBenchTestDutysModesModel(EnumBenchTestActivityType.Available, WPResources.Available, AvailableImg));
            d.Add(new CustomBenchTestDutysModesModel(EnumBenchTestActivityType.Work, WPResources.Work, WorkImg));
            Duty = d;
            foreach (var status in Duty)
            {
               // For a new step this matches Rest, the type assigned in the constructor.
               if (status.DutyType == UpdateItem.DutyType)
               {
                  SelectedDuty = status;
               }
            }
         }

      }

      /// <summary>
      /// Stands for "no value": an empty keypad sets Duration to -1, which ValidateSuccess rejects.
      /// </summary>
      private const int EmptyValue = -1;
      /// <summary>
      /// Values are synced before the base handler runs.
      /// </summary>
      protected override void KeyPressed(object sender, EventArgs e)
      {
         UpdateValues();
         base.KeyPressed(sender, e);
      }
      
      protected void UpdateValues()
      {
         if (Keypad.OutputContent != string.Empty)
         {
            // Removes any "-1" text, then parses the rest; e.g. "045" parses to 45.
            Duration = int.Parse(Keypad.OutputContent.Replace(EmptyValue.ToString(CultureInfo.InvariantCulture), string.Empty));
            // The chained assignment writes the normalized text back to all four targets, so "045"
            // is shown and kept as "45" everywhere.
            Pramater.DefaultContent = Pramater.ParamContent = Keypad.OutputContent = DisplayDuration = Duration.ToString(CultureInfo.InvariantCulture);

         }
         else
         {
            // Empty input clears every text and marks Duration as EmptyValue instead of 0.
            Duration = EmptyValue;
            Pramater.DefaultContent = Pramater.ParamContent = Keypad.OutputContent = string.Empty;
            DisplayDuration = string.Empty;
         }
      }
      
      /// <summary>
      /// Backspace trims one character and resyncs; Enter saves only if valid; Back finishes the
      /// sub-wizard without changing the step. The base handler runs after each case.
      /// </summary>
      protected override void ButtonPressed(object sender, ButtonEventArgs e)
      {
         var b = (ActionButton)sender;
         switch (b.Action)
         {
            case BtnAction.Backspace:
               if (Keypad.OutputContent.Length != 0) 
                  Keypad.OutputContent = Keypad.OutputContent.Remove(Keypad.OutputContent.Length - 1, 1);
               UpdateValues();
               break;
            case BtnAction.Enter:
               Enter();
               break;
            case BtnAction.Back:
               AdvanceWizardMessage();
               break;
         }
         base.ButtonPressed(sender, e);     
      }
        
      /// <summary>
      /// Invalid input leaves the step untouched and shows the error through ValidateSuccess. On
      /// success, Duration, description text, duty name and type are copied into the step, its
      /// button is made visible, and the step goes to the model before the wizard is told to
      /// continue.
      /// </summary>
      private void Enter()
      {
         if (ValidateSuccess())
         {
            UpdateItem.Duration = Duration;
            UpdateItem.StepDescription = DurationDuty;
            UpdateItem.Duty = selectedDuty.CustomDuty;
            UpdateItem.ButtonVisibility = Visibility.Visible;
            UpdateItem.DutyType = SelectedDuty.DutyType;
            DutyTestModel.UpdateDutyStep(UpdateItem);
            AdvanceWizardMessage();
         }
      }
        
      /// <summary>
      /// Accepts 1 to 600 inclusive, matching Pramater's limits; e.g. 600 is valid, while 0, 601 or
      /// EmptyValue (-1) show the error and return false. The result is read back from
      /// ErrorVisibility.
      /// </summary>
      private bool ValidateSuccess()
      {
         if (Duration > 0 && Duration < 601)
         {
            ErrorVisibility = Visibility.Hidden;
         }
         else
         {
            ErrorVisibility = Visibility.Visible;
         }
         return ErrorVisibility == Visibility.Hidden;
      }
      #endregion
      #region Methods

      /// <summary>
      /// Shared by Enter and Back: CanNext is enabled before SubWizardDoneMessage is published on
      /// the event aggregator.
      /// </summary>
      public void AdvanceWizardMessage()
      {
         CanNext = true;
         EA.Publish(new SubWizardDoneMessage());
      }
      #endregion
   }
}
