/*
 * Drives an odometer-accuracy test page: the user starts or stops the run, and the readings come
 * back as two event-aggregator messages rather than from the model calls. The initial-values
 * message supplies the odometer reading before the test. The results message supplies the rest,
 * fills the displayed properties and writes each value into an XML record for the test. The page
 * subscribes in the constructor and unsubscribes in Cancel, and the model is disposed whenever the
 * page deactivates.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Resources.Properties;
using DataCaptureForThirdParty;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
  public sealed class OneThousandMeterTestFranceItalyTrackViewModel : PageViewModel, 
    IHandle<IOneThousandMeterTestInitialValuesMessage>, IHandle<IOneThousandMeterTestResultsMessage>
  {
    #region Constructor

    public OneThousandMeterTestFranceItalyTrackViewModel(IOneThousandMeterTestFranceItalyTrackModel model)
    {
      this.model = model;
      // Subscribing here is what routes both HandleAsync overloads to this instance; Cancel
      // removes the subscription again.
      EA.Subscribe(this);

      // Start is offered first; Stop becomes available only once StartTest runs.
      IsStartEnabled = true;
      CanNext = false;
    }

    #endregion

    #region Overridden methods

    /// <inheritdoc />
    public override bool Cancel()
    {
      // IsStopEnabled is true only between StartTest and either StopTest or a results message, so
      // this stops only a run still in progress.
      if (IsStopEnabled)
        StopTest();

      EA.Unsubscribe(this);

      return true;
    }

    #endregion

    #region Public properties

    public bool IsStartEnabled
    {
      get { return isStartEnabled; }
      set
      {
        isStartEnabled = value; 
        NotifyOfPropertyChange(() => IsStartEnabled);
      }
    }

    public bool IsStopEnabled
    {
      get { return isStopEnabled; }
      set
      {
        isStopEnabled = value; 
        NotifyOfPropertyChange(() => IsStopEnabled);
      }
    }

    public decimal FirstOdometer
    {
      get { return firstOdometer; }
      set
      {
        firstOdometer = value; 
        NotifyOfPropertyChange(() => FirstOdometer);
      }
    }

    public decimal SecondOdometer
    {
      get { return secondOdometer; }
      set
      {
        secondOdometer = value; 
        NotifyOfPropertyChange(() => SecondOdometer);
      }
    }

    public decimal DistanceTravelled
    {
      get { return distanceTravelled; }
      set
      {
        distanceTravelled = value; 
        NotifyOfPropertyChange(() => DistanceTravelled);
      }
    }

    public decimal Accuracy
    {
      get { return accuracy; }
      set
      {
        accuracy = value;
        NotifyOfPropertyChange(() => Accuracy);
      }
    }

    public string Result
    {
      get { return result; }
      set
      {
        result = value;
        NotifyOfPropertyChange(() => Result);
      }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Start is disabled and Stop enabled before the model starts. The outcome arrives later
    /// through the results message, which turns Stop off again.
    /// </summary>
    public void StartTest()
    {
      IsStartEnabled = false;
      IsStopEnabled = true;
      model.StartTestAsync();
    }

    public void StopTest()
    {
      IsStopEnabled = false;
      model.StopTest();
    }

    #endregion

    #region Protected methods

    /// <inheritdoc />
    protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
    {
      // The model is disposed on every deactivation, whether or not a test was run.
      model.Dispose();
      return base.OnDeactivateAsync(close, cancellationToken);
    }

    #endregion

    #region IHandle implementation

    public Task HandleAsync(IOneThousandMeterTestInitialValuesMessage message, CancellationToken cancellationToken)
    {
      // Stored so the results handler can write it as the before-reading; if this message has not
      // arrived, that entry is written as 0.
      FirstOdometer = message.OdometerBeforeTest;
      return Task.CompletedTask;
    }

    public Task HandleAsync(IOneThousandMeterTestResultsMessage message, CancellationToken cancellationToken)
    {
      IsStopEnabled = false;
      // Starts a fresh record for this process each time results arrive, and each value is added
      // right after it is copied into its property. Decimal ToString follows the current culture,
      // so the decimal separators in the record follow it too.
      XmlBuilder.CreateNew(XmlBuilder.ProcessName.Str1000MTest);
      XmlBuilder.AddParameter(XmlBuilder.ProcessName.Str1000MTest, "OdometerBeforeReading", FirstOdometer.ToString()); 
      SecondOdometer = message.OdometerAfterTest;
      XmlBuilder.AddParameter(XmlBuilder.ProcessName.Str1000MTest, "OdometerAfterReading", SecondOdometer.ToString());
      DistanceTravelled = message.DistanceTravelled;
      XmlBuilder.AddParameter(XmlBuilder.ProcessName.Str1000MTest, "DistanceTravelled", DistanceTravelled.ToString());
      Accuracy = message.Accuracy;
      XmlBuilder.AddParameter(XmlBuilder.ProcessName.Str1000MTest, "Accuracy", Accuracy.ToString());
      // The screen shows localized pass/fail text, while the record keeps the fixed strings Passed
      // and Failed.
      Result = message.PassedTest ? WPResources.TestPassed : WPResources.TestFailed;
      XmlBuilder.AddParameter(XmlBuilder.ProcessName.Str1000MTest, "Result", message.PassedTest ? "Passed" : "Failed");

      return Task.CompletedTask;
    }

    #endregion

    #region Private fields

    private readonly IOneThousandMeterTestFranceItalyTrackModel model;

    private bool isStartEnabled;
    private bool isStopEnabled;
    private decimal firstOdometer;
    private decimal secondOdometer;
    private decimal distanceTravelled;
    private decimal accuracy;
    private string result;

    #endregion
  }
}
