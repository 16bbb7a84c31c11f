// Stand-in for Syncfusion's WPF circular gauge, only so that NewFolleDiagnosticView.xaml compiles
// off Windows: the gauge types that the view names, drawing nothing.
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Controls.Gauge")]

namespace Syncfusion.Windows.Controls.Gauge
{
    public class CircularGauge : Control
    {
        public Collection<CircularScale> Scales { get; } = new Collection<CircularScale>();
    }

    public class CircularScale
    {
        public CircularLabelTick LabelTick { get; set; }

        public CircularMarkTick MajorTick { get; set; }

        public CircularMarkTick MinorTick { get; set; }
    }

    public class CircularLabelTick
    {
    }

    public class CircularMarkTick
    {
    }
}
