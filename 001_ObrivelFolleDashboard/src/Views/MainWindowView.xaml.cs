using System.Windows;

namespace Obrivel.FolleDashboard.Views
{
    /// <summary>
    /// Interaction logic for MainWindowView.xaml
    /// </summary>
    public partial class MainWindowView : Window
    {
        /// <summary>
        /// ActiveItem in the XAML binds by name to the conductor's active screen.
        /// </summary>
        public MainWindowView()
        {
            InitializeComponent();
        }
    }
}
