using System;

namespace Obrivel.Model.Device
{
    public interface IDevice
    {
        System.IObservable<double> GetMeasurements(int msBeetweenMeasurements);

        void TurnNakataniModeOn();
        void TurnFolleModeOn();

        string GetSerialNumber();
    }
}
