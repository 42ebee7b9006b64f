/*
 * Collects download settings for the IVUDownloadModel: which TREP options are selected, the Slow
 * and SuperSlow flags, and a start and an end date. The constructor fills a fixed table of
 * options. Each option has a TREP byte and display text for each generation, and both dates
 * default to now. Dates are shown and edited as text with a separator; editing goes through a
 * keyboard sub-wizard whose Enter callback writes the text back into StartDate or EndDate by
 * reflection. The model is not written until the page is deactivated, when the selected bytes, the
 * dates and the flags are copied over.
 */
namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.ViewModels.Pages
{
    using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.DataTypes;
    using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Messages;
    using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.Interfaces;
    using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
    using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Resources.Properties;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;
    using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
    using System.Windows.Controls;
    using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
    using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
    using paramType = Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType;

    public class TachoDownloadConfigViewModel : PageViewModel, ITachoDownloadConfigViewModel
    {
        private IVUDownloadModel model;

        public double LatestScrollVerticalOffset { get; set; }

        /// <summary>
        /// Order matters: OnDeactivateAsync treats the last two entries as the Slow and SuperSlow
        /// switches and every entry before them as a TREP.
        /// </summary>
        private ObservableCollection<TREPOption> options = new ObservableCollection<TREPOption>();
        private string trepNameColHeading = string.Empty;
        private string trepGen1ColHeading = string.Empty;
        private string trepGen2v1ColHeading = string.Empty;
        private string trepGen2v2ColHeading = string.Empty;

        private string startDateLabel = string.Empty;
        private string endDateLabel = string.Empty;

        /// <summary>
        /// Both dates start at the current local date and time; the getters do not show the time,
        /// and parsed text sets it to midnight.
        /// </summary>
        private DateTime startDate = DateTime.Now;
        private DateTime endDate = DateTime.Now;

        /// <summary>
        /// Read once in the constructor; the date getters put it in place of the dots, and the
        /// setters turn it back into dots.
        /// </summary>
        private string separator;
        /// <summary>
        /// Names the property, StartDate or EndDate, that KeyboardEnterPressed sets; SetStartDate
        /// or SetEndDate fills it before the keyboard opens.
        /// </summary>
        private string propertyToUpdateByVirtualKeyboard;

        public ObservableCollection<TREPOption> Options
        {
            get => options;
            set
            {
                options = value;
                NotifyOfPropertyChange(() => Options);
            }
        }

        public string TREPNameColHeading
        {
            get => trepNameColHeading;
            set
            {
                trepNameColHeading = value;
                NotifyOfPropertyChange(() => TREPNameColHeading);
            }
        }

        public string TREPGen1ColHeading
        {
            get => trepGen1ColHeading;
            set
            {
                trepGen1ColHeading = value;
                NotifyOfPropertyChange(() => TREPGen1ColHeading);
            }
        }

        public string TREPGen2v1ColHeading
        {
            get => trepGen2v1ColHeading;
            set
            {
                trepGen2v1ColHeading = value;
                NotifyOfPropertyChange(() => TREPGen2v1ColHeading);
            }
        }

        public string TREPGen2v2ColHeading
        {
            get => trepGen2v2ColHeading;
            set
            {
                trepGen2v2ColHeading = value;
                NotifyOfPropertyChange(() => TREPGen2v2ColHeading);
            }
        }

        public string StartDateLabel
        {
            get => startDateLabel;
            set
            {
                startDateLabel = value;
                NotifyOfPropertyChange(() => StartDateLabel);
            }
        }

        public string EndDateLabel
        {
            get => endDateLabel;
            set
            {
                endDateLabel = value;
                NotifyOfPropertyChange(() => EndDateLabel);
            }
        }

        public string StartDate
        {
            // Formats the date as day, month and year with dots, then swaps each dot for the
            // separator; with a separator of "/" the text reads dd/MM/yyyy.
            get => startDate.ToString("dd.MM.yyyy").Replace(".", separator);

            
            set
            {
                // The separator is turned back into dots before parsing, and the text is read
                // day-first (en-GB), as the getter shows it; text it cannot read throws a
                // FormatException.
                startDate = DateTime.Parse(value.Replace(separator, "."), new CultureInfo("en-GB"));
                NotifyOfPropertyChange(() => StartDate);
            }
        }

        public string EndDate
        {
            // Uses the same format as StartDate, so the shown text can be read back by the EndDate
            // setter.
            get => endDate.ToString("dd.MM.yyyy").Replace(".", separator);

            set
            {
                endDate = DateTime.Parse(value.Replace(separator, "."), new CultureInfo("en-GB"));
                NotifyOfPropertyChange(() => EndDate);
            }
        }

        public TachoDownloadConfigViewModel(IVUDownloadModel model)
            : base()
        {
            this.model = model;
            // Initialize is called on the model before this page reads or writes any setting.
            model.Initialize();

            separator = new DateTimeConversion().GetValueForCulture("S");
            
            TREPNameColHeading = "TREP";
            TREPGen1ColHeading = "Gen 1";
            TREPGen2v1ColHeading = "Gen 2v1";
            TREPGen2v2ColHeading = "Gen 2v2";
            StartDateLabel = WPResources.ActivitiesFrom;
            EndDateLabel = WPResources.ActivitiesUntil;

            // The Gen columns are display text only: each byte is written as two upper-case hex
            // digits, so (byte)0x21 shows as "21", and "-" marks no value for that generation. The
            // option's TREP property, not these columns, is what OnDeactivateAsync sends to the
            // model.
            options.Add(new TREPOption(0x00) { Name = WPResources.InterfaceVersion, Gen1 = "-", Gen2v1 = "-", Gen2v2 = $"{(byte)0x00:X2}" });
            // Only this option is selected by default, so leaving the page unchanged sends a TREPs
            // array that holds just this option's TREP.
            options.Add(new TREPOption(0x01) { Name = WPResources.Overview, Gen1 = $"{(byte)0x01:X2}", Gen2v1 = $"{(byte)0x21:X2}", Gen2v2 = $"{(byte)0x31:X2}", IsSelected = true });
            options.Add(new TREPOption(0x02) { Name = WPResources.ActivitiesTREP, Gen1 = $"{(byte)0x02:X2}", Gen2v1 = $"{(byte)0x22:X2}", Gen2v2 = $"{(byte)0x32:X2}" });
            options.Add(new TREPOption(0x03) { Name = WPResources.EventsAndFaultsTREP, Gen1 = $"{(byte)0x03:X2}", Gen2v1 = $"{(byte)0x23:X2}", Gen2v2 = $"{(byte)0x33:X2}" });
            options.Add(new TREPOption(0x04) { Name = WPResources.DetailedSpeedTREP, Gen1 = $"{(byte)0x04:X2}", Gen2v1 = $"{(byte)0x24:X2}", Gen2v2 = $"{(byte)0x24:X2}" });
            options.Add(new TREPOption(0x05) { Name = WPResources.TechnicalData, Gen1 = $"{(byte)0x05:X2}", Gen2v1 = $"{(byte)0x25:X2}", Gen2v2 = $"{(byte)0x35:X2}" });
            options.Add(new TREPOption(0x15) { Name = WPResources.SreDiagnostics, Gen1 = $"{(byte)0x15:X2}", Gen2v1 = $"{(byte)0x15:X2}", Gen2v2 = $"{(byte)0x15:X2}" });
            // The last two rows carry no TREP to send; their position alone makes them the model's
            // Slow and SuperSlow flags.
            options.Add(new TREPOption(0xFF) { Name = WPResources.Slow, Gen1 = "-", Gen2v1 = "-", Gen2v2 = "-" });
            options.Add(new TREPOption(0xFF) { Name = WPResources.SuperSlow, Gen1 = "-", Gen2v1 = "-", Gen2v2 = "-" });

            // Assigning the same collection raises the change notification for Options.
            Options = options;

            this.HomeButtonAction = EnumHomeButtonAction.GotoMainScreen;
            CanNext = true;
            Description = WPResources.TachoDownloadConfig;
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Selections reach the model only here, when the page is left, not when a box is
            // ticked.
            var listTREPs = new List<byte>();

            // The constructor builds nine rows, so Count - 2 is 7: rows 0 to 6 are TREP options,
            // and rows 7 and 8 are Slow and SuperSlow.
            for (int i = 0; i < options.Count - 2; i++) //Exclude Slow and Super Slow
                if (options[i].IsSelected)
                    listTREPs.Add(options[i].TREP);

            model.TREPs = listTREPs.ToArray();
            model.StartDate = startDate;
            model.EndDate = endDate;
            model.Slow = options[options.Count - 2].IsSelected;
            model.SuperSlow = options[options.Count - 1].IsSelected;

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        public void SetStartDate()
        {
            // Must be set before the keyboard opens, because KeyboardEnterPressed uses this name
            // to find the property to write.
            propertyToUpdateByVirtualKeyboard = "StartDate";
            // Opens a date keyboard seeded with the current StartDate text; 0 and 25 are passed as
            // the text length limits and -1, -1 as the minimum and maximum values.
            ParameterTextBoxSelected(WPResources.ActivitiesFrom, StartDate, 0, 25, -1, -1, KeyboardInputType.Qwerty, KeyboardDataType.Date);
        }

        public void SetEndDate()
        {
            propertyToUpdateByVirtualKeyboard = "EndDate";
            ParameterTextBoxSelected(WPResources.ActivitiesUntil, EndDate, 0, 25, -1, -1, KeyboardInputType.Qwerty, KeyboardDataType.Date);
        }
        /// <summary>
        /// parameterType is separate from keyboardType and defaults to Keypad; the callers here
        /// pass only keyboardType.
        /// </summary>
        public void ParameterTextBoxSelected(string labelText, string text, int minParamLength, int maxParamLength, double minValue, double maxValue, KeyboardInputType keyboardType, KeyboardDataType paramDataType, KeyboardInputType parameterType = paramType.Keypad)
        {
            string content = "";
            bool isCaps = false;

            content = text;
            // The current text goes in as DefaultContent while ParamContent stays empty; Enter
            // hands the typed text to KeyboardEnterPressed.
            var params1 = new ParameterEx
            {
                MinParamLength = minParamLength,
                MaxParamLength = maxParamLength,
                ParameterType = parameterType,
                ParamIdentifier = labelText,
                ParamContent = string.Empty,
                MinParamValue = minValue,
                MaxParamValue = maxValue,
                DataType = paramDataType,
                CultureCode = CultureInfo.CurrentCulture.Name,
                EnterPressed = KeyboardEnterPressed,
                ValidationCallback = null,
                KeyboardType = keyboardType,
                DefaultContent = content,
                IsCaps = isCaps
            };

            // The date property changes only when the keyboard later reports Enter.
            EA.Publish(new InvokeKeyboardSubWizardMessage(params1));
        }

        public void ScrollChanged(ScrollChangedEventArgs e)
        {
            // As on the file page, only nonzero offsets are kept, so scrolling back to the top
            // leaves the last value.
            if (e.VerticalOffset != 0)
            {
                LatestScrollVerticalOffset = e.VerticalOffset;
            }
        }

        public void KeyboardEnterPressed(string newPropertyValue)
        {
            // Finds the property by name on the runtime type and sets it through its setter, so
            // StartDate or EndDate parse the text and raise their change. A name that matches no
            // property is ignored. Text the setter cannot parse comes out of SetValue as a
            // TargetInvocationException.
            var prop = GetType().GetProperty(propertyToUpdateByVirtualKeyboard);
            if (prop == null)
                return;
            prop.SetValue(this, newPropertyValue, null);
        }
    }
}
