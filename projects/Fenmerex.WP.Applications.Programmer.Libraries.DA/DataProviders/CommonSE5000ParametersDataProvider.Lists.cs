using System.Collections.Generic;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut.DTO;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// The list each Get...Parameters call fills and returns (the base class's r). The pieces of this
    /// partial class name it _readModifyList, parameters, Parameters, _ReadModifyDisplayItems and
    /// ReadModifyParameters; all of them are that one list.
    /// </summary>
    public abstract partial class CommonSE5000ParametersDataProvider
    {
        protected List<ReadModify> _readModifyList { get => r; set => r = value; }
        protected List<ReadModify> parameters => r;
        protected List<ReadModify> Parameters => r;
        protected List<ReadModify> _ReadModifyDisplayItems => r;
        protected List<ReadModify> ReadModifyParameters => r;

        // The reference speed mean filter block (the AdditionalTachoParameters piece names it dafSmfp, the main file symerioSmfp).
        private SpeedMeanFilterParameters dafSmfp => symerioSmfp;
    }
}
