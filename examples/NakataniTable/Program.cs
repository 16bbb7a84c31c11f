/*
 * Parses the arguments, builds one diagnostic in the classic spec's point order, stores it under a
 * new patient in a JSON registry and prints it. The exit code is 2 for too few arguments and 0 on
 * success.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Obrivel.Model;
using Obrivel.Model.Device;
using Obrivel.Model.Helpers;
using Obrivel.Model.Services;

namespace NakataniTable
{
    /// <summary>
    /// Makes a new patient's diagnostic on the classic Nakatani spec from a file of raw readings
    /// (one per line, in the order of the spec's points), saves the patient and prints the table.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: NakataniTable.exe READINGS_FILE CALIBRATION_MIN CALIBRATION_MAX [PATIENTS_JSON]");
                return 2;
            }

            // Blank or whitespace-only lines are skipped, and every other line must be an
            // invariant-culture number such as 12.5 or double.Parse throws. The file is read now,
            // but parsing waits until Zip enumerates the query below.
            var readings = File.ReadAllLines(args[0]).Where(l => l.Trim() != "").Select(l => double.Parse(l, CultureInfo.InvariantCulture));
            var calibrationData = new DeviceCalibrationData
            {
                MinValueFromDevice = double.Parse(args[1], CultureInfo.InvariantCulture),
                MaxValueFromDevice = double.Parse(args[2], CultureInfo.InvariantCulture)
            };
            // Without a fourth argument the registry is Patients.json, relative to the working
            // directory.
            var patientsFile = args.Length > 3 ? args[3] : "Patients.json";

            var diagnosticsService = new DiagnosticsService();
            var patientsService = new PatientsService().UseJsonFilePatientsRegistry(patientsFile);

            var diagnostic = diagnosticsService.Create();
            // Only MeasureBapStep entries give points; OfType skips any other kind of step in the
            // spec.
            var points = diagnosticsService.GetClassicNakataniSpec().Steps.OfType<MeasureBapStep>().Select(s => s.BapName);
            // Zip stops at the shorter sequence. Surplus readings are ignored, and with fewer
            // readings than points the last points get no measurement.
            foreach (var measurement in points.Zip(readings, (point, reading) => Measurement.CreateSimple(point, reading, calibrationData)))
            {
                diagnostic.AddMeasurement(measurement);
            }

            var patient = patientsService.CreateNewPatient();
            patient.Diagnostics.Add(diagnostic);
            patientsService.SavePatient(patient);

            Console.WriteLine("Patient {0} saved to {1}", patient.Id, patientsFile);
            Console.WriteLine("{0,-8} {1,12} {2,10} {3,6}", "Point", "Microamperes", "Nakatani", "Table");
            foreach (var measurement in diagnostic.Measurements)
            {
                Console.WriteLine("{0,-8} {1,12} {2,10} {3,6}", measurement.BapName, measurement.ValueInMicroampers,
                    measurement.ValueInNakataniUnits, diagnostic.GetValueForNakataniTable(measurement.BapName));
            }

            return 0;
        }
    }
}
