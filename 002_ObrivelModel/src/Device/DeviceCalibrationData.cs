/*
 * Holds a reading range whose minimum starts at 1024 and maximum at 0, so it begins inverted.
 */
namespace Obrivel.Model.Device
{
    public class DeviceCalibrationData
    {
        public DeviceCalibrationData()
        {
            this.MinValueFromDevice = 1024;
            this.MaxValueFromDevice = 0;
        }

        public double MinValueFromDevice { get; set; }

        public double MaxValueFromDevice { get; set; }
    } 
}
