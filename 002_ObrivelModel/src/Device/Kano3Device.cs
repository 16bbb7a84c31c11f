/*
 * Talks to a measuring device through a native HID library. Raw readings are polled into an
 * endless observable stream, two measuring modes are chosen by writing levels to three chip output
 * pins, and the serial number is read into a fixed buffer. Pin writes report success through their
 * return byte and throw unless told not to.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Obrivel.Model.Device
{
    public class Kano3Device : IDevice
    {
        #region Dll Imports
        /// <summary>
        /// These entry points are resolved from the relative path on their first call, not when the
        /// class is built.
        /// </summary>
        [DllImport(@"App_Data\HidDLL.dll", EntryPoint = "GetADC")]
        static extern ushort GetDeviceMeasurementRaw();

        [DllImport(@"App_Data\HidDLL.dll", EntryPoint = "WriteIO")]
        static extern byte WriteChipDataOutputPinValue(byte output, byte value);

        [DllImport(@"App_Data\HidDLL.dll", EntryPoint = "ReadIO")]
        static extern byte GetChipDataOutputPinValue(byte output);

        [DllImport(@"App_Data\HidDLL.dll", EntryPoint = "GetSerialNumber")]
        static extern byte GetSerial(StringBuilder SN);
        #endregion

        private const int PinOutputIsOn = 1;
        private const int PinOutputIsOff = 0;

        private double GetMeasurementFromDevice()
        {
            return GetDeviceMeasurementRaw();
        }

        public IObservable<double> GetMeasurements(int msBetweenMeasurements)
        {
            // Generate keeps state 0 and never stops. Each item is a fresh device read, scheduled
            // msBetweenMeasurements after the previous one, so 100 gives about ten readings a
            // second. Each subscriber starts its own polling loop.
            return Observable
              .Generate(0, x => true, x => x, x => GetMeasurementFromDevice(), x => TimeSpan.FromMilliseconds(msBetweenMeasurements));
        }

        /// <summary>
        /// Pins are written in order, so a rejected write throws after the earlier pins have
        /// already changed.
        /// </summary>
        public void TurnNakataniModeOn()
        {
            TurnChipPinOutputOff(ChipOutput.Output4);
            TurnChipPinOutputOn(ChipOutput.Output5);
            TurnChipPinOutputOff(ChipOutput.Output7);
        }

        public void TurnFolleModeOn()
        {
            TurnChipPinOutputOn(ChipOutput.Output4);
            TurnChipPinOutputOff(ChipOutput.Output5);
            TurnChipPinOutputOn(ChipOutput.Output7);
        }

        bool TurnChipPinOutputOff(ChipOutput output, bool ensure = true)
        {
            // The native return byte is compared with 1 in both helpers, so 1 counts as success
            // when turning a pin off as well as on.
            var isPinOutputOff = WriteChipDataOutputPinValue((byte)output, PinOutputIsOff) == PinOutputIsOn;

            if (!isPinOutputOff)
            {
                if (ensure)
                {
                    // With ensure false, the caller gets false instead of an exception.
                    throw new NotSupportedException("Output Pin {0} was not configured to be turn off.");
                }
            }

            return isPinOutputOff;
        }

        bool TurnChipPinOutputOn(ChipOutput output, bool ensure = true)
        {
            var isPinOutputOn = WriteChipDataOutputPinValue((byte)output, PinOutputIsOn) == PinOutputIsOn;

            if (!isPinOutputOn)
            {
                if (ensure)
                {
                    throw new NotSupportedException("Output Pin {0} was not configured to be turn on.");
                }
            }

            return isPinOutputOn;
        }

        public string GetSerialNumber()
        {
            StringBuilder serialNumber = new StringBuilder(string.Empty, 64);

            // A zero return means the native call failed; otherwise at most the first 19
            // characters of the 64-character buffer are kept.
            if (GetSerial(serialNumber) == 0)
            {
                throw new InvalidOperationException("Can not read device serial number!");
            }

            return new string(serialNumber.ToString().Take(19).ToArray());
        }
    }
}
