/*
 * Meets the device contract without hardware: the measurement stream never emits or completes,
 * both mode switches do nothing, and the serial number is empty.
 */
using System;
using System.Reactive.Linq;

namespace Obrivel.Model.Device
{
    public class NullDevice : IDevice
    {
        public IObservable<double> GetMeasurements(int msBetweenMeasurements)
        {
            return Observable.Never<double>();
        }

        public void TurnNakataniModeOn()
        {
        }

        public void TurnFolleModeOn()
        {
        }

        public string GetSerialNumber()
        {
            return "";
        }
    }
}
