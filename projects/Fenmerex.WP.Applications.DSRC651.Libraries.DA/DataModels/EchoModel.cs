/*
 * Holds one echo test result for a stream: minimum, maximum and average signal noise, echoes sent
 * and received, the test time and a no-signal flag, any of which may be null.
 */
using System;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataModels
{
  public class EchoModel: IEchoModel
  {
    public int? StreamId { get; set; }
    public int? MinimumSignalNoise { get; set; }
    public int? MaximumSignalNoise { get; set; }
    public int? AverageSignalNoise { get; set; }
    public int? EchoSent { get; set; }
    public int? EchoReceived { get; set; }

    public DateTime? EchoTestTime { get; set; }

    public bool? NoSignal { get; set; }
  }
}
