/*
 * Declares a factory whose single method returns the current device.
 */
using Obrivel.Model.Device;

namespace Obrivel.Model.Factories
{
    public interface IDeviceFactory
    {
        IDevice GetCurrentDevice();
    }
}
