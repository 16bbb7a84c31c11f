using System.ComponentModel.Composition;
using System.Reactive.Linq;
using System.Reactive.PlatformServices;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Media.Animation;
using Caliburn.Micro;
using Obrivel.Model;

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
