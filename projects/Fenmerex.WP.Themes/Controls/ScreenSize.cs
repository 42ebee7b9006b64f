using System.Windows;

#if THEMES_NET6
namespace Fenmerex.WP.ThemesNet6
#else
namespace Fenmerex.WP.Themes
#endif
{
    /// <summary>
    /// Scales the sizes that views and view models give for the reference screen (1280 x 800, landscape) to the
    /// screen the program runs on; a portrait screen scales by its width.
    /// </summary>
    public static class ScreenSize
    {
        private const double ReferenceWidth = 1280;
        private const double ReferenceHeight = 800;

        public static double CurrentScreenWidth()
        {
            return OrReference(() => SystemParameters.PrimaryScreenWidth, ReferenceWidth);
        }

        public static double CurrentScreenHeight()
        {
            return OrReference(() => SystemParameters.PrimaryScreenHeight, ReferenceHeight);
        }

        public static double GetScreenWorkingAreaHeight()
        {
            return OrReference(() => SystemParameters.WorkArea.Height, ReferenceHeight);
        }

        public static double ScaleWidth(double width)
        {
            return width * CurrentScreenWidth() / (IsPortrait() ? ReferenceHeight : ReferenceWidth);
        }

        public static double ScaleHeight(double height)
        {
            return height * CurrentScreenHeight() / (IsPortrait() ? ReferenceWidth : ReferenceHeight);
        }

        public static double ScaleFontSize(double fontSize)
        {
            return fontSize * System.Math.Min(ScaleWidth(1), ScaleHeight(1));
        }

        public static Thickness ScaleMargin(Thickness margin)
        {
            return new Thickness(ScaleWidth(margin.Left), ScaleHeight(margin.Top), ScaleWidth(margin.Right), ScaleHeight(margin.Bottom));
        }

        /// <summary>Where WPF's screen cannot be had (no PresentationFramework, as under Mono) the reference screen stands in.</summary>
        private static double OrReference(System.Func<double> screen, double reference)
        {
            try
            {
                return screen();
            }
            catch (System.IO.FileNotFoundException)
            {
                return reference;
            }
        }

        private static bool IsPortrait()
        {
            return CurrentScreenHeight() > CurrentScreenWidth();
        }
    }
}
