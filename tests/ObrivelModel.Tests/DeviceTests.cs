/*
 * xUnit tests of the Kano3 device layer, driven through process-wide environment variables.
 * KANO3_SERIAL plugs a device in or unplugs it, KANO3_READINGS gives the readings and
 * KANO3_STUCK_OUTPUT names a chip output number. Each test gets its own temporary folder for
 * licence and calibration files. The licence checks run GetCurrentDevice while a timer closes the
 * message box it shows and captures that box's text.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Obrivel.Model.Device;
using Obrivel.Model.Factories;
using Obrivel.Model.Services;
using Xunit;

namespace Obrivel.Model.Tests
{
    /// <summary>
    /// Turning off parallel runs keeps these tests from overlapping with other collections, because
    /// they all change the same environment variables.
    /// </summary>
    [CollectionDefinition("Kano3 device", DisableParallelization = true)]
    public class Kano3DeviceCollection
    {
    }

    /// <summary>
    /// The device is the stand-in for App_Data\HidDLL.dll (stubs/HidDLL), plugged in through
    /// environment variables.
    /// </summary>
    [Collection("Kano3 device")]
    public class DeviceTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own GUID-named folder
        /// and no files are shared between tests.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly DeviceService service = new DeviceService();

        public DeviceTests()
        {
            Directory.CreateDirectory(directory);
            // Both paths are redirected into that folder. A licence file is named after the
            // serial, for example K3-0002.licence.
            service.GetPathToDeviceLicenseFile = serial => Path.Combine(directory, serial + ".licence");
            service.GetPathToCalibrationData = () => Path.Combine(directory, "calibrationData.json");
            // Every test starts unplugged and plugs a device in by setting a serial.
            PlugIn(null);
        }

        public void Dispose()
        {
            PlugIn(null);
            // Readings and the stuck output are cleared as well, so the next test sees default
            // device behaviour.
            Environment.SetEnvironmentVariable("KANO3_READINGS", null);
            Environment.SetEnvironmentVariable("KANO3_STUCK_OUTPUT", null);
        }

        private static void PlugIn(string serial)
        {
            // Setting null removes the variable, which the factory treats as no device plugged in.
            Environment.SetEnvironmentVariable("KANO3_SERIAL", serial);
        }

        /// <summary>
        /// Runs the licence check and closes the message box that it shows, giving its text.
        /// </summary>
        private string LicenceCheckMessage(out IDevice device)
        {
            string message = null;
            // If GetCurrentDevice shows a modal message box on this thread, that box's own message
            // loop delivers these 100 ms ticks. That is how the box gets closed while the call is
            // blocked.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, args) =>
            {
                // Only forms captioned exactly "Device is not licensed." are closed. ToArray
                // copies the list first, because Close changes Application.OpenForms.
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Device is not licensed.").ToArray())
                {
                    // The box's text is read by reflection from a non-public instance field,
                    // msgbox_text, on the form's runtime type.
                    message = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    form.Close();
                }
            };
            timer.Start();
            try
            {
                device = service.GetCurrentDevice();
            }
            finally
            {
                // The finally block stops polling even when GetCurrentDevice throws. The message
                // stays null if no matching box appeared.
                timer.Dispose();
            }

            return message;
        }

        [Fact]
        public void FactoryFindsThePluggedInDeviceAndReadsItsMeasurementsInOrder()
        {
            Assert.IsType<NullDevice>(new Kano3DeviceFactory().GetCurrentDevice());

            PlugIn("K3-0001");
            Environment.SetEnvironmentVariable("KANO3_READINGS", "310,320,330");
            var device = new Kano3DeviceFactory().GetCurrentDevice();

            Assert.IsType<Kano3Device>(device);
            // Three readings give four values with 330 repeated once the list runs out. Take(4)
            // ends the observable, and Wait blocks until then and returns the list.
            Assert.Equal(new[] { 310d, 320, 330, 330 }, device.GetMeasurements(1).Take(4).ToList().Wait());
        }

        [Fact]
        public void ModesSwitchTheOutputsAndFailWhenAnOutputDoesNotSwitch()
        {
            var device = new Kano3Device();
            device.TurnFolleModeOn();
            device.TurnNakataniModeOn();

            // Both modes were already switched without error, so the throws below come only from
            // this variable.
            Environment.SetEnvironmentVariable("KANO3_STUCK_OUTPUT", ((int)ChipOutput.Output7).ToString());
            Assert.Throws<NotSupportedException>(() => device.TurnFolleModeOn());
            Assert.Throws<NotSupportedException>(() => device.TurnNakataniModeOn());
        }

        [Fact]
        public void SerialNumberKeepsNineteenCharactersAndFailsWithNoSerial()
        {
            var device = new Kano3Device();
            // With no serial set, GetSerialNumber throws instead of returning an empty value.
            Assert.Throws<InvalidOperationException>(() => device.GetSerialNumber());

            // The device was created before the serial was set, so the serial is read when the
            // method is called.
            PlugIn("000000-000000-12345-EXTRA");
            // The 25-character serial comes back cut to its first 19 characters.
            Assert.Equal("000000-000000-12345", device.GetSerialNumber());
        }

        [Fact]
        public void LicenceCheckRefusesNoDevice()
        {
            var message = LicenceCheckMessage(out var device);

            Assert.IsType<NullDevice>(device);
            Assert.Contains("Null device detected.", message);
        }

        [Fact]
        public void LicenceCheckRefusesALicenceFileForAnotherSerial()
        {
            PlugIn("K3-0002");
            // The licence is written as UTF-16 and names serial K3-9999, not the plugged-in
            // K3-0002.
            File.WriteAllText(Path.Combine(directory, "K3-0002.licence"),
                "<License><ProductFeatures><Feature name=\"" + ParseKeys.DeviceSerialKey + "\">K3-9999</Feature></ProductFeatures>" +
                "<Signature>c2lnbmF0dXJl</Signature></License>", Encoding.Unicode);

            var message = LicenceCheckMessage(out var device);

            Assert.IsType<NullDevice>(device);
            Assert.Contains("The device is not licensed.", message);
        }

        [Fact]
        public void LicenceCheckRefusesACorruptedLicenceFile()
        {
            PlugIn("K3-0003");
            // This XML is truncated and cannot be parsed. The check reports it as corrupted
            // instead of throwing.
            File.WriteAllText(Path.Combine(directory, "K3-0003.licence"), "<License><Product", Encoding.Unicode);

            var message = LicenceCheckMessage(out var device);

            Assert.IsType<NullDevice>(device);
            Assert.Contains("The license is corrupted.", message);
        }

        [Fact]
        public void LicenceCheckAsksTheServerWhenThereIsNoLicenceFile()
        {
            PlugIn("K3-0004");

            // With no licence file the service contacts a server. In this run that fails, and no
            // licence file gets written.
            var message = LicenceCheckMessage(out var device);

            Assert.IsType<NullDevice>(device);
            Assert.Contains("Server communication error.", message);
            Assert.False(File.Exists(Path.Combine(directory, "K3-0004.licence")));
        }

        [Fact]
        public void CalibrationDataIsSavedAndLoadedBackWithDefaultsWhenMissing()
        {
            // With no calibration file the defaults are Min 1024 and Max 0.
            var defaults = service.LoadDeviceCalibrationData();
            Assert.Equal(new[] { 1024d, 0 }, new[] { defaults.MinValueFromDevice, defaults.MaxValueFromDevice });

            // The save goes to the redirected file, and a later load returns the same pair.
            service.SaveCalibrationData(new DeviceCalibrationData { MinValueFromDevice = 120, MaxValueFromDevice = 870 });
            var loaded = service.LoadDeviceCalibrationData();

            Assert.Equal(new[] { 120d, 870 }, new[] { loaded.MinValueFromDevice, loaded.MaxValueFromDevice });
        }
    }
}
