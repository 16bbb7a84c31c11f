/*
 * A user control that exposes a measured value, an arrow-fall value and a brush for each as plain
 * CLR properties. Each setter stores its value and then raises PropertyChanged. The constructor
 * makes the control its own DataContext, so its XAML bindings read these properties.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace Obrivel.FolleDashboard.CommonControls
{
    public partial class MeasurementValueAndArrowFallControl : UserControl, INotifyPropertyChanged
    {
        private double m_value;
        private double m_arrowFall;

        private Brush m_valueBrush;
        private Brush m_arrowFallBrush;

        public double Value
        {
            get { return m_value; }
            set
            {
                // Setters do not compare the old and new values, so assigning an unchanged value
                // still raises PropertyChanged.
                m_value = value;
                OnPropertyChanged("Value");
            }
        }

        public double ArrowFall
        {
            get { return m_arrowFall; }
            set
            {
                m_arrowFall = value;
                OnPropertyChanged("ArrowFall");
            }
        }

        public Brush ValueBrush
        {
            get { return m_valueBrush; }
            set
            {
                m_valueBrush = value;
                OnPropertyChanged("ValueBrush");
            }
        }

        public Brush ArrowFallBrush
        {
            get { return m_arrowFallBrush; }
            set
            {
                m_arrowFallBrush = value;
                OnPropertyChanged("ArrowFallBrush");
            }
        }

        public MeasurementValueAndArrowFallControl()
        {
            InitializeComponent();

            // This replaces any DataContext inherited from a parent, so bindings inside the
            // control's XAML resolve only against this instance.
            DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
