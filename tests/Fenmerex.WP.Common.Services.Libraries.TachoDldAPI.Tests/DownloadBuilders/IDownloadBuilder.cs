/*
 * Contract for test builders that produce a download as a list of strings.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Test.DownloadBuilders 
{
    interface IDownloadBuilder
    {
        List<string> BuildDownload();
    }
}
