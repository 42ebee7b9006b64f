// Stand-in for the Telerik gauge controls (Telerik UI for WPF, not served here): only the types the DSRC622 signal
// page declares in XAML. The gauge draws nothing of its own; the needle carries the value it is given.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.Gauge")]

namespace Telerik.Windows.Controls
{
    /// <summary>Radial gauge: a content control holding one scale.</summary>
    public class RadRadialGauge : ContentControl
    {
    }
}

namespace Telerik.Windows.Controls.Gauge
{
    /// <summary>Radial scale with its indicators.</summary>
    [ContentProperty(nameof(Indicators))]
    public class RadialScale : ItemsControl
    {
        public Collection<UIElement> Indicators { get { return indicators; } }

        private readonly Collection<UIElement> indicators = new Collection<UIElement>();
    }

    /// <summary>Needle indicator holding the value it points to.</summary>
    public class Needle : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(double), typeof(Needle), new PropertyMetadata(0d));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
