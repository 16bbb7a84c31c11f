/*
 * xUnit tests of diagnostic specs and measurements. They check the classic and express point lists
 * and the spec builder's argument checks. A worked calibration example follows readings through to
 * Nakatani values, averages by side and meridian, and table values.
 */
using System;
using System.Linq;
using Obrivel.Model.Device;
using Obrivel.Model.Factories;
using Obrivel.Model.Helpers;
using Obrivel.Model.Services;
using Xunit;

namespace Obrivel.Model.Tests
{
    public class DiagnosticsTests
    {
        private static string[] PointNames(DiagnosticSpec spec)
        {
            return spec.Steps.OfType<MeasureBapStep>().Select(s => s.BapName).ToArray();
        }

        [Fact]
        public void ClassicSpecMirrorsEachGroupOfSixLeftPoints()
        {
            // The classic spec has 24 points: six left points, the same six on the right, then six
            // more left points and their right-side mirrors.
            var points = PointNames(new DiagnosticsService().GetClassicNakataniSpec());

            Assert.Equal(24, points.Length);
            Assert.Equal(new[] { "T1-L", "H1-L", "P1-L", "C1-L", "S1-L", "K1-L", "T1-R", "H1-R", "P1-R", "C1-R", "S1-R", "K1-R" }, points.Take(12));
            Assert.Equal(new[] { "N1-L", "M1-L", "SP1-L", "LIV1-L", "GB1-L", "U1-L", "N1-R", "M1-R", "SP1-R", "LIV1-R", "GB1-R", "U1-R" }, points.Skip(12));
            Assert.Equal(12, PointNames(new DiagnosticSpecFactory().GetExpressNakataniSpec()).Length);
        }

        [Fact]
        public void SpecRefusesAnEmptyPointNameAndMirroringAPointWithNoSide()
        {
            var spec = new DiagnosticSpecFactory().CreateEmptySpec();

            Assert.Throws<ArgumentException>(() => spec.MeasureBap(" "));
            // "T1" carries no -L or -R side, so mirroring it fails with FormatException. The blank
            // name fails earlier with ArgumentException.
            Assert.Throws<FormatException>(() => spec.MeasureBap("T1").RepeatLastNStepsOnOtherBodySide(1));
        }

        [Fact]
        public void DiagnosticGivesNakataniValuesAveragesSidesAndTableValues()
        {
            // With a 100–900 range, readings 500, 300 and 700 give 65, 38 and 105 Nakatani units,
            // and 500 gives 100 microamperes.
            var calibration = new DeviceCalibrationData { MinValueFromDevice = 100, MaxValueFromDevice = 900 };
            var diagnostic = new DiagnosticsService().Create();
            diagnostic.AddMeasurement(Measurement.CreateSimple("K1-L", 500, calibration));
            diagnostic.AddMeasurement(Measurement.CreateSimple("K1-R", 300, calibration));
            // Before S1-L is added the average is (65 + 38) / 2 = 51.5.
            Assert.Equal(51.5, diagnostic.GetAverageByNakataniValues());
            diagnostic.AddMeasurement(Measurement.CreateSimple("S1-L", 700, calibration));

            var k1L = diagnostic.GetMeasurementByBapName("K1-L");
            Assert.Equal(100, k1L.ValueInMicroampers);
            Assert.Equal(65, k1L.ValueInNakataniUnits);
            Assert.Equal(new[] { 65d, 38, 105 }, diagnostic.Measurements.Select(m => m.ValueInNakataniUnits));
            // After the third point it is (65 + 38 + 105) / 3 = 208/3, compared to six decimal
            // places.
            Assert.Equal(208d / 3, diagnostic.GetAverageByNakataniValues(), 6);
            // Meridian K takes in only K1-L and K1-R, so it stays at 51.5.
            Assert.Equal(51.5, diagnostic.GetAverageByMeridian("K"));
            Assert.Equal(new[] { "K1-L", "S1-L" }, diagnostic.GetAllLeftMeasurements().Select(m => m.BapName));
            Assert.Equal(new[] { "K1-R" }, diagnostic.GetAllRightMeasurements().Select(m => m.BapName));
            Assert.Equal(-4, diagnostic.GetValueForNakataniTable("K1-L"));
            Assert.Equal(35, diagnostic.GetValueForNakataniTable("S1-L"));
        }

        [Fact]
        public void MeasurementRefusesANegativeReadingAndMissingCalibration()
        {
            // A negative reading is refused even with a default calibration, and a null
            // calibration throws ArgumentNullException.
            Assert.Throws<ArgumentException>(() => Measurement.CreateSimple("K1-L", -1, new DeviceCalibrationData()));
            Assert.Throws<ArgumentNullException>(() => Measurement.CreateSimple("K1-L", 500, null));
        }
    }
}
