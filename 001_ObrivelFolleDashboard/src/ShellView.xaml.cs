using System.Windows;

namespace Obrivel.FolleDashboard
{
    /// <summary>
    /// Interaction logic for ShellView.xaml
    /// </summary>
    public partial class ShellView : Window
    {
        /// <summary>
        /// The window's grid is empty, so nothing is shown here.
        /// </summary>
        public ShellView()
        {
            InitializeComponent();
        }
    }
}
