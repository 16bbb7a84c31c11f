/*
 * Hands out the current device only after its serial number passes a license check, and saves and
 * loads device calibration data as JSON. GetCurrentDevice asks the factory for a device and then
 * calls CheckDeviceLicense. That method prefers a license file already on disk. Otherwise it looks
 * up the file's URL through the Parse client, downloads it to the same local path and validates it
 * with GetDeviceLicenseFromDisk. Failures come back as validation failures and are shown in a
 * message box, and the caller then gets a NullDevice instead of the real one. Every file location
 * comes from the two path delegates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Parse;
using Portable.Licensing;
using Portable.Licensing.Validation;
using Obrivel.Model.Factories;

namespace Obrivel.Model.Services
{
    /// <summary>
    /// MEF exports one shared instance, so every importer gets the same path delegates and factory.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.Shared)]
    public class DeviceService
    {
        public DeviceService()
        {
            // For serial "ABC" this gives CurrentDirectory\licenses\ABC.licence; the current
            // directory is read anew on each call, not fixed at construction.
            GetPathToDeviceLicenseFile =
                (f => Path.Combine(Environment.CurrentDirectory, "licenses", f + ".licence"));
            GetPathToCalibrationData = (()
                => Path.Combine(Environment.CurrentDirectory, "appData", "calibrationData.json"));

            _deviceFactory = new Kano3DeviceFactory();
        }

        /// <summary>
        /// Public delegates so callers can redirect license and calibration files; every read and
        /// write in this class goes through them.
        /// </summary>
        public Func<string, string> GetPathToDeviceLicenseFile;
        public Func<string> GetPathToCalibrationData;

        private readonly Kano3DeviceFactory _deviceFactory;

        /// <summary>
        /// Returns the real device only when CheckDeviceLicense reports no failures; otherwise it
        /// shows them and returns a NullDevice.
        /// </summary>
        public Device.IDevice GetCurrentDevice()
        {
            var device = _deviceFactory.GetCurrentDevice();
            var sn = device.GetSerialNumber();

            var failures = CheckDeviceLicense(sn);
            if (!failures.Any())
            {
                return device;
            }

            // The message lists every failure's Message and then every failure's HowToResolve; a
            // failure with no HowToResolve still adds a bare "  - " line.
            var sb = new StringBuilder();
            sb.AppendLine("The following license failures were detected:");
            sb.Append(Environment.NewLine);

            foreach (var failure in failures)
            {
                sb.AppendLine("  - " + failure.Message);
            }

            sb.Append(Environment.NewLine);
            sb.AppendLine("Please check these things:");
            sb.Append(Environment.NewLine);

            foreach (var failure in failures)
            {
                sb.AppendLine("  - " + failure.HowToResolve);
            }

            // Blocks until the user closes the message box, so it must run where a WinForms
            // message box can be shown.
            MessageBox.Show(sb.ToString(), "Device is not licensed.");

            return new Device.NullDevice();
        }

        /// <summary>
        /// Returns an empty sequence when the license is valid, otherwise one or more failures; it
        /// never throws on server errors because the try block turns any exception into a failure.
        /// </summary>
        private IEnumerable<IValidationFailure> CheckDeviceLicense(string deviceSerial)
        {
            // An empty or whitespace serial, or this one fixed serial string, counts as no device
            // and stops before any file or network access.
            if ((string.IsNullOrWhiteSpace(deviceSerial)) || (deviceSerial == "000000-000000-99999"))
                return new[]
                {
                    new GeneralValidationFailure
                    {
                        Message = "Null device detected.",
                        HowToResolve = "Make sure the device is connected.",
                    }
                };

            // A license file already on disk is always used without contacting the server, even
            // when it turns out to be invalid.
            if (File.Exists(GetPathToDeviceLicenseFile(deviceSerial)))
                return GetDeviceLicenseFromDisk(deviceSerial);

            try
            {
                ConnectToParseCom();
                // The login's returned task is not waited on before the query below runs.
                ParseUser.LogInAsync(ParseKeys.UserName, ParseKeys.Password);

                Uri uri;
                // A false result means no server record matched the serial.
                if (!GetLicenseFileUrlAsync(deviceSerial, out uri))
                {
                    return new[]
                    {
                        new GeneralValidationFailure
                        {
                            Message = "Remote license file was not found.",
                            HowToResolve = "Please make sure you are having an active internet connection. " +
                                           "If the license file does not exist, contact support." + deviceSerial,
                        }
                    };
                }

                // Writes the file to the same path GetDeviceLicenseFromDisk reads next, so that
                // call validates the freshly downloaded license.
                DownloadLicenseFileAsync(uri, deviceSerial);

                return GetDeviceLicenseFromDisk(deviceSerial);
            }
            catch (Exception)
            {
                // Reached for any exception from initialising, querying, downloading or reading,
                // including the AggregateException thrown by the blocking waits.
                return new[]
                {
                    new GeneralValidationFailure
                    {
                        Message = "Server communication error.",
                        HowToResolve = "Please check your internet connection. " +
                                       "If the problem persists, contact support." + deviceSerial,
                    }
                };
            }
        }

        /// <summary>
        /// Loads the license file and checks that its stored serial matches the device and that its
        /// signature is valid; an empty result means licensed.
        /// </summary>
        private IEnumerable<IValidationFailure> GetDeviceLicenseFromDisk(string deviceSerial)
        {
            var licensePath = GetPathToDeviceLicenseFile(deviceSerial);

            // A missing file gives a failure that sets only Message.
            if (!File.Exists(licensePath))
                return new[]
                {
                    new GeneralValidationFailure
                    {
                        Message = "The device is not licensed.",
                    }
                };

            // Reads as UTF-16 to match the encoding DownloadLicenseFileAsync writes with.
            var text = File.ReadAllText(GetPathToDeviceLicenseFile(deviceSerial), Encoding.Unicode);
            License license;
            try
            {
                // Any parse error is reported as a corrupted license instead of being thrown.
                license = License.Load(text);
            }
            catch (Exception)
            {
                return new[]
                {
                    new GeneralValidationFailure
                    {
                        Message = "The license is corrupted.",
                        HowToResolve = "Please obtain a new license or contact a support person.",
                    }
                };
            }

            var serialNumberFromFile = license.ProductFeatures.Get(ParseKeys.DeviceSerialKey);
            // The assertion fails when the serial stored in the license differs from the device's
            // serial; the chain then also checks the signature and returns the failures it
            // collects.
            var validationFailures = license.Validate()
                .AssertThat(lic => lic.ProductFeatures.Get(ParseKeys.DeviceSerialKey) == deviceSerial,
                    new GeneralValidationFailure
                    {
                        Message = "The device is not licensed.",
                        HowToResolve = "Please obtain a proper license.",
                    })
                .And()
                .Signature(serialNumberFromFile)
                .AssertValidLicense();
            return validationFailures;
        }

        /// <summary>
        /// Must run before any Parse query or login so that the client has its application keys.
        /// </summary>
        public void ConnectToParseCom()
        {
            ParseClient.Initialize(ParseKeys.AppId, ParseKeys.WinKey);
        }

        /// <summary>
        /// Despite the name, this blocks: it runs the query on the thread pool and waits, then
        /// returns false with a null uri when no record has the serial, or true with the URL of the
        /// record's "License" file.
        /// </summary>
        public bool GetLicenseFileUrlAsync(string serialNumber, out Uri uri)
        {
            var query = ParseObject
                .GetQuery(ParseKeys.NamespaceName)
                .WhereEqualTo(ParseKeys.ServialNumberConstraintKey, serialNumber);
            // Only the first matching record is used if several share a serial.
            var t = Task.Run(async () => await query.FirstOrDefaultAsync());
            t.Wait();
            var result = t.Result;
            if (result == null)
            {
                uri = null;
                return false;
            }

            var licenseAsParseFile = result.Get<ParseFile>("License");
            uri = licenseAsParseFile.Url;

            return true;
        }

        /// <summary>
        /// Blocks until the whole license text is downloaded, then overwrites the local license
        /// file for that serial.
        /// </summary>
        public void DownloadLicenseFileAsync(Uri uri, string serialNumber)
        {
            var t = new HttpClient().GetStringAsync(uri);
            t.Wait();
            var licenseFile = t.Result;
            // Writes UTF-16 so GetDeviceLicenseFromDisk reads it back correctly; File.WriteAllText
            // throws if the licenses folder does not exist.
            File.WriteAllText(GetPathToDeviceLicenseFile(serialNumber), licenseFile, Encoding.Unicode);
        }

        /// <summary>
        /// Serializes the data through a JObject and overwrites the calibration file; the appData
        /// folder must already exist or File.WriteAllText throws.
        /// </summary>
        public void SaveCalibrationData(Model.Device.DeviceCalibrationData data)
        {
            var deviceDataAsString = JObject.FromObject(data).ToString();
            File.WriteAllText(GetPathToCalibrationData(), deviceDataAsString);
        }

        /// <summary>
        /// A missing file yields a freshly constructed default object instead of an error; a
        /// present but invalid file throws from JObject.Parse.
        /// </summary>
        public Model.Device.DeviceCalibrationData LoadDeviceCalibrationData()
        {
            if (!File.Exists(GetPathToCalibrationData()))
                return new Model.Device.DeviceCalibrationData();

            var deviceDataAsString = File.ReadAllText(GetPathToCalibrationData());
            var deviceData = JObject.Parse(deviceDataAsString).ToObject<Model.Device.DeviceCalibrationData>();
            return deviceData;
        }
    }
}
