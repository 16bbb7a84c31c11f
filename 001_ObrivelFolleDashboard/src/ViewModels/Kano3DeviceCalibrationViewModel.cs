/*
 * Runs a three-step calibration that finds the lowest and highest readings a device reports. The
 * first Next click starts a stream of readings that lowers the minimum, the second switches to a
 * stream that raises the maximum, and the third saves both bounds and opens the diagnostic screen.
 * Each step subscribes to GetMeasurementsUntilButtonNextIsPressed, whose stream completes on the
 * next Next click, and that completion handler starts the following step. The shared _subscription
 * holds whichever stream is active, so Cancel or the next step can dispose it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using Obrivel.FolleDashboard.Helpers;
using Obrivel.FolleDashboard.Views;
using Obrivel.Model.Device;
using Obrivel.Model.Services;

namespace Obrivel.FolleDashboard.ViewModels
{
    [Export]
    public class Kano3DeviceCalibrationViewModel : Screen
    {
        private readonly DeviceService _deviceService;

        /// <summary>
        /// Active measurement subscription for the current step; stays null until the first
        /// measuring step starts.
        /// </summary>
        private IDisposable _subscription;

        private IDevice _device;
        private double _minimumValueFromDevice;
        private double _maximumValueFromDevice;
        private string _currentStepDescription;
        private double _currentValue;
        /// <summary>
        /// Every reading from the maximum step, replaced with a fresh list each time that step
        /// starts.
        /// </summary>
        private List<double> _measuredValues;

        public double MinValueFromDevice
        {
            get { return _minimumValueFromDevice; }
            set
            {
                if (value.Equals(_minimumValueFromDevice)) return;
                _minimumValueFromDevice = value;
                NotifyOfPropertyChange(() => MinValueFromDevice);
            }
        }

        public double MaxValueFromDevice
        {
            get { return _maximumValueFromDevice; }
            set
            {
                if (value.Equals(_maximumValueFromDevice)) return;
                _maximumValueFromDevice = value;
                NotifyOfPropertyChange(() => MaxValueFromDevice);
            }
        }

        public double CurrentValue
        {
            get { return _currentValue; }
            set
            {
                if (value.Equals(_currentValue)) return;
                _currentValue = value;
                NotifyOfPropertyChange(() => CurrentValue);
            }
        }

        private List<double> MeasuredValues
        {
            get { return _measuredValues; }
            set { _measuredValues = value; }
        }

        public string CurrentStepDescription
        {
            get { return _currentStepDescription; }
            set
            {
                if (value == _currentStepDescription) return;
                _currentStepDescription = value;
                NotifyOfPropertyChange(() => CurrentStepDescription);
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // Bounds start inverted so the first reading replaces them: a first reading of 300 is
            // below 1024 and above 0, so it becomes both the minimum and the maximum.
            MinValueFromDevice = 1024;
            MaxValueFromDevice = 0;

            CurrentStepDescription = ResourcesHelper.GetString("KanoCalibrationFirstStep");

            var calibrationView = (Kano3DeviceCalibrationView) GetView();
            // Take(1) ends the click sequence after one click, so the step starts from the
            // completion handler rather than from OnNext.
            Observable.FromEventPattern(calibrationView.Next, "Click")
                .Take(1)
                .Subscribe(_ => { }, OnDisconnectElectrodesForNakataniStep);
        }

        [ImportingConstructor]
        public Kano3DeviceCalibrationViewModel(DeviceService deviceService)
        {
            _deviceService = deviceService;
        }

        public void Cancel()
        {
            // Null when cancelling before any measuring step has subscribed.
            if (_subscription != null)
            {
                _subscription.Dispose();
            }

            var shell = IoC.Get<IShell>();
            shell.ShowWelcomeScreen();
        }

        public void OnDisconnectElectrodesForNakataniStep()
        {
            CurrentStepDescription = ResourcesHelper.GetString("KanoCalibrationThirdStep");

            var calibrationView = (Kano3DeviceCalibrationView) GetView();
            calibrationView.CurrentStepImage.Source =
                new BitmapImage(new Uri("/Img/NakataniMin.png", UriKind.RelativeOrAbsolute));

            _device = _deviceService.GetCurrentDevice();
            // With no real device attached the flow cannot measure, so it falls back to the
            // welcome screen.
            if (_device is NullDevice)
            {
                Cancel();
                return;
            }

            // This blocks the calling thread for half a second before folle mode is switched on.
            Thread.Sleep(500);

            _device.TurnFolleModeOn();
            // Each reading can only lower the minimum; the stream completes on the next Next
            // click, which moves on to the maximum step.
            _subscription = GetMeasurementsUntilButtonNextIsPressed()
                .Subscribe(assignNewMinimumValue, OnConnectElectrodesForNakataniStep);
        }

        public void OnConnectElectrodesForNakataniStep()
        {
            // Releases the minimum-step stream before this step replaces _subscription with its
            // own.
            if (_subscription != null)
            {
                _subscription.Dispose();
            }

            CurrentStepDescription = ResourcesHelper.GetString("KanoCalibrationSecondStep");

            var calibrationView = (Kano3DeviceCalibrationView) GetView();
            calibrationView.CurrentStepImage.Source =
                new BitmapImage(new Uri("/Img/NakataniMax.png", UriKind.RelativeOrAbsolute));
            MeasuredValues = new List<double>();
            _subscription =
                GetMeasurementsUntilButtonNextIsPressed()
                    .Timestamp()
                    .Subscribe(
                        delegate(Timestamped<double> valueFromDevice)
                        {
                            MeasuredValues.Add(valueFromDevice.Value);

                            // The maximum only grows: readings 200, 512 and 480 leave it at 512.
                            if (valueFromDevice.Value > MaxValueFromDevice)
                            {
                                MaxValueFromDevice = valueFromDevice.Value;
                            }
                        },
                        OnCalibrationCompletedStep);
        }

        public void OnCalibrationCompletedStep()
        {
            if (_subscription != null)
            {
                _subscription.Dispose();
            }

            // If no reading arrived during a step, that bound keeps its starting value of 1024 or
            // 0.
            var calibrationData = new DeviceCalibrationData
            {
                MinValueFromDevice = MinValueFromDevice,
                MaxValueFromDevice = MaxValueFromDevice
            };
            _deviceService.SaveCalibrationData(calibrationData);

            var currentDiagnosticViewModel = IoC.Get<NewFolleDiagnosticViewModel>();
            var shell = IoC.Get<IShell>();
            shell.ShowCustomScreen(currentDiagnosticViewModel);
        }

        public IObservable<double> GetMeasurementsUntilButtonNextIsPressed()
        {
            // Depends on _device, which is assigned in OnDisconnectElectrodesForNakataniStep, so
            // that step must run before this method is called.
            var view = (Kano3DeviceCalibrationView) GetView();

            // ObserveOnDispatcher delivers readings on the dispatcher thread, so the
            // property-change notifications raised from CurrentValue and the subscribers run
            // there. TakeUntil completes the stream on the first Next click after subscription,
            // which triggers the subscriber's completion handler.
            return _device.GetMeasurements(50)
                .ObserveOnDispatcher()
                .Do(valueFromDevice =>
                {
                    CurrentValue = valueFromDevice;
                })
                .TakeUntil(Observable.FromEventPattern(view.Next, "Click")
                    .Take(1));
        }

        /// <summary>
        /// Keeps a running minimum: readings 700, 650 and 690 leave it at 650.
        /// </summary>
        private void assignNewMinimumValue(double valueFromDevice)
        {
            if (valueFromDevice < MinValueFromDevice)
            {
                MinValueFromDevice = valueFromDevice;
            }
        }
    }
}
