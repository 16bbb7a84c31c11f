using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Obrivel.FolleDashboard.Views;
using Obrivel.Model.Entities;
using Obrivel.Model.Interfaces;
using Obrivel.Model.Services;
using Stimulsoft.Report;

namespace Obrivel.FolleDashboard.ViewModels
{
    public class Kano3DeviceCalibrationViewModel : Screen
    {
        readonly DeviceService deviceService;
        bool started;

        [TraceWithNLog]
        public Kano3DeviceCalibrationViewModel(DeviceService deviceService)
        {
            this.deviceService = deviceService;
        }

        [TraceWithNLog]
        public double MinValueFromDevice { get; set; } 

        [TraceWithNLog]
        public double MaxValueFromDevice { get; set; }

        [TraceWithNLog]
        public double CurrentValue { get; set; }

        [TraceWithNLog]
        public string CurrentStepDescription { get; set; }

        [TraceWithNLog]
        public void Cancel()
        {
            // The device is told calibration failed before the screen closes, so it is not left
            // waiting.
            deviceService.OnCalibrationCompleted(false);
            TryClose();
        }

        [TraceWithNLog]
        public Task OnDisconnectElectrodesForNakataniStep()
        {
            // The continuation runs even if StartCalibration faults or is cancelled, because no
            // continuation option filters it.
            return deviceService.StartCalibration().ContinueWith(obj =>
            {
                this.MinValueFromDevice = GetMeasurementsUntilButtonNextIsPressed();
                this.CurrentStepDescription = "Connect to the device the electrodes of the forehead.";
            });
        }

        [TraceWithNLog]
        public Task OnConnectElectrodesForNakataniStep()
        {
            // Each step starts calibration again before reading, so the high reading is never
            // taken from the low step's run.
            return deviceService.StartCalibration().ContinueWith(obj =>
            {
                this.MaxValueFromDevice = GetMeasurementsUntilButtonNextIsPressed();
                this.CurrentStepDescription = "Calibration completed. You can press the button Next";
            });
        }

        [TraceWithNLog]
        public Task OnCalibrationCompletedStep()
        {
            // The screen closes only after the device acknowledges completion, with a true dialog
            // result.
            return deviceService.OnCalibrationCompleted(true)
                .ContinueWith(obj =>
                {
                    TryClose(result: true);
                });
        }

        [TraceWithNLog]
        double GetMeasurementsUntilButtonNextIsPressed()
        {
            // Raising this averages more readings and makes each step wait for that many events.
            const int nMeasurements = 1;

            // Take(1) ends the sequence after the first calibration progress event, so the average
            // is that single reading, e.g. one reading of 42 gives 42.
            var measurements = deviceService.Device.Status.Where(e => e.Type == DeviceStatusType.CalibrationProgress).Select(e => (double) e.Value).Take(nMeasurements);
            // Average on an observable blocks this continuation until the sequence completes, and
            // throws if the status stream completes with no matching event.
            var average = measurements.Average();

            return average;
        }
    }
}
