/*
 * Backs the welcome screen; its NewDiagnostic action asks the shared shell to replace this screen
 * with the calibration screen.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;

namespace Obrivel.FolleDashboard.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class WelcomeViewModel : Screen
    {
        [TraceWithNLog]
        public async void NewDiagnostic()
        {
            var shell = IoC.Get<IShell>();

            shell.ShowCustomScreen(IoC.Get<Kano3DeviceCalibrationViewModel>());
        }
    }
}
