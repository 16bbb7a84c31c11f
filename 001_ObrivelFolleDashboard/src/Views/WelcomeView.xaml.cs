using System.Windows.Controls;

namespace Obrivel.FolleDashboard.Views
{
    /// <summary>
    /// Interaction logic for WelcomeView.xaml
    /// </summary>
    public partial class WelcomeView : UserControl
    {
        /// <summary>
        /// The NewDiagnostic button binds by name to the view-model method.
        /// </summary>
        public WelcomeView()
        {
            InitializeComponent();
        }
    }
}
