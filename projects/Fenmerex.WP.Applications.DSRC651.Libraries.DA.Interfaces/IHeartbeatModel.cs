namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces
{
    using System;

    /// <summary>One heartbeat of the RSE651 (implemented by HeartbeatModel).</summary>
    public interface IHeartbeatModel
    {
        int StreamId { get; set; }
        DateTime HeartbeatTime { get; set; }
        string HeartbeatStatus { get; set; }
    }
}
