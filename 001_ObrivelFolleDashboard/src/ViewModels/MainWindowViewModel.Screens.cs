/*
 * Decides which single screen fills the main window: one shared instance, exported as IShell,
 * swaps its ActiveItem between the welcome screen, the calibration screen or any Screen passed in,
 * and starts on the welcome screen.
 */
using System;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using Obrivel.Model;

namespace Obrivel.FolleDashboard.ViewModels
{
    [Export(typeof(IShell))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class MainWindowViewModel : Conductor<Screen>, IShell
    {
        [TraceWithNLog]
        public MainWindowViewModel()
        {
            ShowWelcomeScreen();
        }

        [TraceWithNLog]
        public void ShowCustomScreen(object viewModel)
        {
            // A null or non-Screen argument throws before ActiveItem changes, so the debug log
            // only records successful swaps.
            if (viewModel is Screen)
                ActiveItem = viewModel as Screen;
            else
                throw new ArgumentException(nameof(viewModel));

            IoC.Get<ILogService>()
                .LogDebug(
                    $"{nameof(MainWindowViewModel)}:{nameof(ShowCustomScreen)}(): viewModel set to {viewModel?.ToString()}"
                );
        }

        [TraceWithNLog]
        public void ShowWelcomeScreen()
        {
            ActiveItem = IoC.Get<WelcomeViewModel>();
        }

        [TraceWithNLog]
        public void ShowDeviceCalibrationScreen()
        {
            ActiveItem = IoC.Get<Kano3DeviceCalibrationViewModel>();
        }
    }
}
