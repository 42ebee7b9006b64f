namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    using System;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.EventArgs;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

    /// <summary>
    /// Sent globally, to attempt to navigate forward within the wizard, if it's possible.
    /// </summary>
    public sealed class AutoAdvanceWizardMessage { }

    /// <summary>
    /// Allows control on whether or not forced navigation is allowed on or off (does not change value set from AutoPreviousWizardMessage).
    /// </summary>
    public sealed class AutoNavigateWizardMessage
    {
        /// <summary>
        /// Null when the parameterless constructor is used.
        /// </summary>
        public Type NextPageType { get; private set; }

        /// <summary>
        /// Creates a new <see cref="AutoNavigateWizardMessage"/> instance.
        /// </summary>
        /// <param name="_nextPageType">The type of the page to navigate to.</param>
        public AutoNavigateWizardMessage(Type _nextPageType)
        {
            NextPageType = _nextPageType;
        }

        /// <summary>
        /// Creates a new <see cref="AutoNavigateWizardMessage"/> instance.
        /// </summary>
        public AutoNavigateWizardMessage() { }
    }

    /// <summary>
    /// Sent globally, to attempt to navigate backward within the wizard, if it's possible.
    /// </summary>
    public sealed class AutoPreviousWizardMessage
    {
        /// <summary>
        /// The page in which the message was sent from.
        /// Used to bypassing any previously set forced navigation stops.
        /// </summary>
        public Type AllowForcedNavigationFromType;
    }

	/// <summary>
    /// Additional Bench Test Functionality
    /// </summary>
    public sealed class BenchTestNextStepMessage
    {
        /// <summary>
        /// Both values default to 0 when omitted, so a receiver cannot tell an omitted value from
        /// an explicit 0.
        /// </summary>
        public BenchTestNextStepMessage(int btnPressed = 0, int stepId = 0)
        {
            ButtonPressed = btnPressed;
            StepId = stepId;
        }

        public int ButtonPressed { get; private set; }

        public int StepId { get; private set; }
    }

    /// <summary>
    /// AutoAdvance defaults to false, so the chained wizard opens without moving past its first
    /// page unless asked to.
    /// </summary>
    public class ChainNextWizardMessage : IChainNextWizardMessage
    {
        public ChainNextWizardMessage(Type nextWizardType, bool autoAdvance = false)
        {
            NextWizardType = nextWizardType;
            AutoAdvance = autoAdvance;
        }

        public Type NextWizardType { get; private set; }

        public bool AutoAdvance { get; private set; }
    }

    public class ClockTestPulseRecMessage
    {
        public ClockPulseEventArgs PulseData
        {
            get { return _pulseData; }
        }

        private ClockPulseEventArgs _pulseData;

        /// <summary>
        /// Keeps the supplied event args as they are. The message exposes them read-only.
        /// </summary>
        public ClockTestPulseRecMessage(ClockPulseEventArgs args)
        {
            _pulseData = args;
        }
    }

    public sealed class ApplicationShutDownMessage
    {
        public Type Sender { get; private set; }
        
        public ApplicationShutDownMessage(Type sender)
        {
            Sender = sender;
        }
    }

	/// <summary>
	/// Sent globally, if the home button is pressed in the WindowsPortal in the Shell while a wizard is open (May only be in DEBUG build)!
	/// Inform the host, that this is, why naviagtion is cancelled, when the window closes due to the internally send CloseWizardMessage.
	/// </summary>
	public sealed class WizardSimulatedHomePressedMessage { }
	
	public class DigiPrintEnableMessage : IDigiPrintEnableMessage
    {
        private bool digiPrintEnable;

        public bool DigiPrintEnable { get { return digiPrintEnable;  } }

        public DigiPrintEnableMessage(bool enable)
        {
            digiPrintEnable = enable;
        }
    }

    /// <summary>
    /// Processes the DigiPrint button being pushed.
    /// </summary>
    public sealed class DigiPrintPressedMessage { }

    public class ForceRenesasResetMessage : IForceRenesasResetMessage
    {
        private string _caller;
        public string Caller { get { return _caller; } }

        public ForceRenesasResetMessage(string caller)
        {
            _caller = caller;
        }
    }

    /// <summary>
    /// Carries no data. Its type alone is the signal.
    /// </summary>
    public class InvokeChainedWizardMessage : IInvokeChainedWizardMessage
    {
        public InvokeChainedWizardMessage()
        {
        }
    }

    /// <summary>
    /// The model is passed on as a plain object, so the receiver must cast it to the type it
    /// expects.
    /// </summary>
    public class InvokeChainedWizardWithModelMessage : IInvokeChainedWizardWithModelMessage
    {
        public InvokeChainedWizardWithModelMessage(object model)
        {
            ChainedModel = model;
        }

        public object ChainedModel { get; private set; }
    }

    public class InvokeSubWizardMessage : IInvokeSubWizardMessage
    {
        public InvokeSubWizardMessage(object model)
        {
            Model = model;
        }

        public object Model { get; private set; }
    }

    public class NestedSubWizardDoneMessage : INestedSubWizardDoneMessage { }

    public sealed class SetHelpFileSectionMessage
    {
        public readonly EnumHelpFileSection HelpFileSection;

        public SetHelpFileSectionMessage(EnumHelpFileSection helpFileSection)
        {
            HelpFileSection = helpFileSection;
        }
    }

    public class ShrinkDescriptionMessage : IShrinkDescriptionMessage
    {
        private double _fontSize;
        public double FontSize { get { return _fontSize; } }

        public ShrinkDescriptionMessage(double fontSize)
        {
            _fontSize = fontSize;
        }
    }

    public class SubCbtWizardDoneMessage : ISubCbtWizardDoneMessage { }
    
    public class SubWizardDoneMessage : ISubWizardDoneMessage { }

    public class TachoSpeedMessage
    {
        public double RecordedSpeed { get; private set; }

        /// <summary>
        /// Creates a new <see cref="TachoSpeedMessage"/> instance.
        /// </summary>
        /// <param name="recordedSpeed">The current speed..</param>
        public TachoSpeedMessage(double recordedSpeed)
        {
            RecordedSpeed = recordedSpeed;
        }
    }

    /// <summary>
    /// The token identifies which page made the registration, and the receiver matches on it.
    /// </summary>
    public class UnregisterWizardFromEA : IUnregisterWizardFromEA
    {
        public UnregisterWizardFromEA(object idToken)
        {
            InvokingPage = idToken;
        }

        public object InvokingPage { get; private set; }
    }

    public class UpdateTimeMessage
    {
        public int SecondsPassed { get; private set; }

        /// <summary>
        /// Creates a new <see cref="UpdateTimeMessage"/> instance.
        /// </summary>
        /// <param name="secondsPassed">The amount of seconds time has passed..</param>
        public UpdateTimeMessage(int secondsPassed)
        {
            SecondsPassed = secondsPassed;
        }
    }

    public sealed class WizardContentBusyIndicatorMessage
    {
        /// <summary>
        /// Only the busy flag is required. The text defaults to null, and by default only the
        /// content area is marked busy rather than the whole window.
        /// </summary>
        public WizardContentBusyIndicatorMessage(bool isBusy, string message = null, bool isWholeWindowBusy = false)
        {
            IsBusy = isBusy;
            Message = message;
            IsWholeWindowBusy = isWholeWindowBusy;
        }

        public bool IsBusy { get; private set; }

        public string Message { get; private set; }
      
        public bool IsWholeWindowBusy { get; private set; }
      
        /// <summary>
        /// Unlike the other properties, this one stays settable after construction and is not set
        /// by the constructor, so it is 0 unless a sender assigns it.
        /// </summary>
        public int ActiveItemZIndex { get; set; }
    }
  
    /// <summary>
    /// This message signals the wizard window to update the current busy indicator text to the passed message value.
    /// </summary>
    public class WizardContentBusyIndicatorUpdateMessage
    {
        public WizardContentBusyIndicatorUpdateMessage(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    /// <summary>
    /// Message class to indicate to the Wizard Window that a new wizard has been invoked, and the running wizard has been registered.
    /// </summary>
    public sealed class WizardInvokedMessage
    {
        /// <summary>
        /// Item1 is the wizard definition and Item2 is the page view model that was registered for
        /// it.
        /// </summary>
        public WizardInvokedMessage(
            Tuple<Contracts.PL.WizardDefinitions.IWizardDefinition, Contracts.PL.Pages.Generic.IPageViewModel> wizard)
        {
            Wizard = wizard;
        }

        public Tuple<Contracts.PL.WizardDefinitions.IWizardDefinition, Contracts.PL.Pages.Generic.IPageViewModel>
            Wizard { get; private set; }
    }
}
