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
            return SystemParameters.PrimaryScreenWidth;
        }

        public static double CurrentScreenHeight()
        {
            return SystemParameters.PrimaryScreenHeight;
        }

        public static double GetScreenWorkingAreaHeight()
        {
            return SystemParameters.WorkArea.Height;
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

        private static bool IsPortrait()
        {
            return CurrentScreenHeight() > CurrentScreenWidth();
        }
    }
}
