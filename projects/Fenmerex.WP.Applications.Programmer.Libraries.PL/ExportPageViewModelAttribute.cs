using System;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Enums;

namespace Fenmerex.WP.Common.Attributes.Attributes
{
    /// <summary>
    /// Names the page a view model stands for (BenchTestCrewChartViewModel, BenchTestDriverChartViewModel,
    /// OneThousandMeterTestAcceptLFactorViewModel). No part holds it and nothing reads it; internal, so it
    /// does not clash with an assembly that may hold it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class ExportPageViewModelAttribute : Attribute
    {
        public ExportPageViewModelAttribute(PageIdentifier pageIdentifier) => PageIdentifier = pageIdentifier;

        public PageIdentifier PageIdentifier { get; }
    }
}

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Enums
{
    /// <summary>The pages named by <see cref="Common.Attributes.Attributes.ExportPageViewModelAttribute"/>.</summary>
    public enum PageIdentifier
    {
        Page_MkIII_BenchTestSelectCrewOrDriverChart,
        Page_MkIII_ConfirmLFactorCancelTest,
    }
}
