/*
 * Holds one heartbeat for a stream: its stream id, when it occurred and a text status.
 */
using System;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataModels
{
  public class HeartbeatModel: IHeartbeatModel
  {
    public int StreamId { get; set; }

    public DateTime HeartbeatTime { get; set; }

    public string HeartbeatStatus { get; set; }
  }
}
