/*
 * Code-behind for the calibration view; it only loads the layout defined in XAML and holds no
 * logic of its own.
 */
using System.Windows.Controls;

namespace Obrivel.FolleDashboard.Views
{
    /// <summary>
    /// Interaction logic for Kano3DeviceCalibrationView.xaml
    /// </summary>
    public partial class Kano3DeviceCalibrationView : UserControl
    {
        public Kano3DeviceCalibrationView()
        {
            InitializeComponent();
        }
    }
}
