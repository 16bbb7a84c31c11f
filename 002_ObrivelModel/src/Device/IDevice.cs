/*
 * Declares a device that streams measurements at a given millisecond interval, switches between
 * two modes and reports its serial number.
 */
using System;

namespace Obrivel.Model.Device
{
    public interface IDevice
    {
        IObservable<double> GetMeasurements(int msBetweenMeasurements);

        void TurnNakataniModeOn();
        void TurnFolleModeOn();

        string GetSerialNumber();
    }
}
