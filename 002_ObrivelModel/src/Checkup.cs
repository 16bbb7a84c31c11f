/*
 * Holds one visit's height, weight, blood pressures, temperature, pulse and complaints text as
 * plain settable values with no checks.
 */
namespace Obrivel.Model
{
    public class Checkup
    {
        public double HeightInCm { get; set; }

        public double WeightInKg { get; set; }

        public string Complaints { get; set; }

        public double SistolicPressure { get; set; }

        public double DistolicPressure { get; set; }

        public double TemperatureInCelsius { get; set; }

        public double PulseBeatsPerMinute { get; set; }
    }
}
