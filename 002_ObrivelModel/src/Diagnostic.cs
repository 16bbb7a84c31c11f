/*
 * Records one diagnostic session: a timestamp, a checkup, the taken measurements and a map of
 * modifiers keyed by int. Measurements should go in through AddMeasurement, which clears the
 * cached overall average so that GetAverageByNakataniValues recomputes it. The side filters and
 * the meridian average turn each BapName into a BAP through AsBap on every evaluation. Because the
 * side filters are deferred LINQ queries, they reflect the list at enumeration time.
 */
using Obrivel.Model.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obrivel.Model
{
    public class Diagnostic
    {
        public string Id { get; set; }
        public DateTime Timestamp { get; set; }
        public Checkup Checkup { get; set; }
        public List<Measurement> Measurements { get; set; }
        public Dictionary<int, double> ModifiersAfterNakataniQuestions { get; set; }
        public bool IsCompleted { get; set; }

        /// <summary>
        /// NaN marks the average as not yet computed; AddMeasurement is the only member here that
        /// resets it.
        /// </summary>
        private double AverageByNakataniValues = double.NaN;

        internal Diagnostic()
        {
            // DateTime.Now gives local time, not UTC.
            Timestamp = DateTime.Now;
            Measurements = new List<Measurement>();
            this.Checkup = new Checkup();
            ModifiersAfterNakataniQuestions = new Dictionary<int, double>();
        }

        public void AddMeasurement(Measurement measurement)
        {
            if (measurement == null)
            {
                throw new ArgumentNullException("measurement");
            }

            this.Measurements.Add(measurement);
            // Drops the cached average so the next GetAverageByNakataniValues call includes this
            // measurement.
            AverageByNakataniValues = double.NaN;
        }

        public Measurement GetMeasurementByBapName(string bapName)
        {
            // Single throws InvalidOperationException when no measurement or more than one
            // measurement has this BapName.
            return Measurements.Single(x => x.BapName == bapName);
        }

        public IEnumerable<Measurement> GetAllLeftMeasurements()
        {
            // This and the other side filters are deferred, so they run again on each enumeration.
            return Measurements.Where(x => x.BapName.AsBap().IsOnLeftSide());
        }

        public IEnumerable<Measurement> GetAllRightMeasurements()
        {
            return Measurements.Where(x => x.BapName.AsBap().IsOnRightSide());
        }

        public IEnumerable<Measurement> GetAllTopMeasurements()
        {
            return Measurements.Where(x => x.BapName.AsBap().IsOnTopSide());
        }

        public IEnumerable<Measurement> GetAllFrontMeasurements()
        {
            return Measurements.Where(x => x.BapName.AsBap().IsOnFrontSide());
        }

        public IEnumerable<Measurement> GetAllBackMeasurements()
        {
            return Measurements.Where(x => x.BapName.AsBap().IsOnBackSide());
        }

        public IEnumerable<Measurement> GetAllBottomMeasurements()
        {
            return Measurements.Where(x => x.BapName.AsBap().IsOnBottomSide());
        }

        public double GetAverageByNakataniValues()
        {
            // Computed on the first call and reused until a measurement is added. Throws
            // InvalidOperationException if there are no measurements.
            if (double.IsNaN(AverageByNakataniValues))
            {
                AverageByNakataniValues = Measurements.Average(x => x.ValueInNakataniUnits);
            }

            return AverageByNakataniValues;
        }

        public double GetAverageByMeridian(string meridian)
        {
            // Not cached; throws InvalidOperationException when no measurement lies on the given
            // meridian, because Average of an empty sequence of double throws.
            return Measurements.Where(x => x.BapName.AsBap().IsOnMeridian(meridian)).Average(x => x.ValueInNakataniUnits);
        }
    }
}
