/*
 * Code-behind for this diagnostic view; it only loads its XAML-defined layout and adds no logic.
 */
using System.Windows.Controls;

namespace Obrivel.FolleDashboard.Views
{
    /// <summary>
    /// Interaction logic for NewFolleDiagnosticView.xaml
    /// </summary>
    public partial class NewFolleDiagnosticView : UserControl
    {
        public NewFolleDiagnosticView()
        {
            InitializeComponent();
        }
    }
}
