/*
 * Models one reading at a BAP. It is built only through the static CreateSimple factories, which
 * validate input and return a SimpleMeasurement. The overload without calibration data stores just
 * the raw value, so ValueInMicroampers and ValueInNakataniUnits keep their default 0. The
 * calibrated overload rescales the raw reading onto 0 to 200 microamperes and then maps that to
 * Nakatani units for the given BAP, truncating both results.
 */
using Obrivel.Model.Device;
using Obrivel.Model.Helpers;
using System;

namespace Obrivel.Model
{
    public class Measurement
    {
        public DateTime Timestamp { get; set; }
        public string BapName { get; set; }
        public virtual double RawValueFromDevice { get; set; }
        public virtual double ValueInMicroampers { get; set; }
        public virtual double ValueInNakataniUnits { get; set; }

        /// <summary>
        /// Protected, so instances come from the factories or from subclasses.
        /// </summary>
        protected Measurement()
        {
            Timestamp = DateTime.Now;
        }

        public static Measurement CreateSimple(string bapName, double rawValue)
        {
            if (String.IsNullOrWhiteSpace(bapName))
            {
                throw new ArgumentException("bapName shouldn't be empty", "bapName");
            }

            // Zero is accepted; only negative readings are rejected.
            if (rawValue < 0)
            {
                throw new ArgumentException("rawValue shouldn't be below zero", "rawValue");
            }

            return new SimpleMeasurement()
            {
                BapName = bapName,
                RawValueFromDevice = rawValue
            };
        }

        public static Measurement CreateSimple(string bapName, double rawValue, DeviceCalibrationData calibrationData)
        {
            if (String.IsNullOrWhiteSpace(bapName))
            {
                throw new ArgumentException("bapName shouldn't be empty", "bapName");
            }

            if (rawValue < 0)
            {
                throw new ArgumentException("rawValue shouldn't be below zero", "rawValue");
            }

            if (calibrationData == null)
            {
                throw new ArgumentNullException("calibrationData");
            }

            // ScaleToRange uses the calibration minimum and maximum as the source range and 0 to
            // 200 as the target. Truncate then drops the fraction toward zero, so 123.9 becomes
            // 123.
            var valueInMicroampers = Math.Truncate(rawValue.ScaleToRange(
                calibrationData.MinValueFromDevice,
                calibrationData.MaxValueFromDevice,
                0,
                200));
            // The mapping takes the BAP name as well as the current, and its result is truncated
            // again.
            var valueInNakataniUnits = Math.Truncate(Nakatani.MapFromMicroAmpersToNakataniUnit(bapName, valueInMicroampers));
            return new SimpleMeasurement()
            {
                BapName = bapName,
                RawValueFromDevice = rawValue,
                ValueInMicroampers = valueInMicroampers,
                ValueInNakataniUnits = valueInNakataniUnits
            };
        }
    }

    public class SimpleMeasurement : Measurement
    {
    }
}
