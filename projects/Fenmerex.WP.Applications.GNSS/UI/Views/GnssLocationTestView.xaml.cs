using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Fenmerex.WP.Applications.GNSS.BL;
using Fenmerex.WP.Applications.GNSS.PL.ViewModels;
using Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeolocationAPIData;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.GNSS.UI.Views
{
    /// <summary>
    /// Interaction logic for GnssLocationTestView.xaml (no part holds it; written from GnssLocationTestViewModel).
    /// The map page (UI\WebPages\MapViewer.html beside the program, Google Maps' script with the SetOptimoLocation
    /// and GetMapBounds functions) is not in the source: without it the map is offline.
    /// </summary>
    public partial class GnssLocationTestView : UserControlBase
    {
        public GnssLocationTestView()
        {
            InitializeComponent();
        }

        public void LoadGoogleMapsApi(string apiKey)
        {
            var page = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"UI\WebPages\MapViewer.html");
            if (File.Exists(page)) WfWebBrowser.Navigate(new Uri(page).AbsoluteUri + "?key=" + Uri.EscapeDataString(apiKey));
        }

        /// <summary>Centres the map page on the chosen source's location (the source's number).</summary>
        public void SetOptimoLocation(int locationSource)
        {
            WfWebBrowser.Document?.InvokeScript("SetOptimoLocation", new object[] { locationSource });
        }

        /// <summary>The bounds the map page shows ("swLat,swLng,neLat,neLng"); offline without the page.</summary>
        public MapInfo GetMapInfo()
        {
            var info = new MapInfo { OptimoDeviceScreenDimensions = new DevicePhysicalScreenSize().GetDeviceScreenDimensions() };
            var b = (WfWebBrowser.Document?.InvokeScript("GetMapBounds") as string)?.Split(',');
            info.Offline = b?.Length != 4;
            if (!info.Offline)
            {
                Func<int, decimal> d = i => decimal.Parse(b[i], CultureInfo.InvariantCulture);
                info.LatLngBounds = new GeoLocationBounds { SW = new Location(d(0), d(1)), NE = new Location(d(2), d(3)) };
            }
            return info;
        }

        /// <summary>Whether two circles placed on the map canvas touch or overlap.</summary>
        public bool CheckCircleIntersect(Ellipse first, Ellipse second)
        {
            double r1 = first.Width / 2, r2 = second.Width / 2;
            double dx = Canvas.GetLeft(first) + r1 - Canvas.GetLeft(second) - r2, dy = Canvas.GetTop(first) + r1 - Canvas.GetTop(second) - r2;
            return Math.Sqrt(dx * dx + dy * dy) <= r1 + r2;
        }

        private void LocationOption_Click(object sender, RoutedEventArgs e)
        {
            ((GnssLocationTestViewModel)DataContext).LocationOptionSelected((OptimoLocationSourceOption)((FrameworkElement)sender).DataContext);
        }

        private void UpdateOptimoLocation_Click(object sender, RoutedEventArgs e)
        {
            ((GnssLocationTestViewModel)DataContext).UpdateOptimoLocation((string)((FrameworkElement)sender).Tag);
        }
    }
}
