/*
 * Exported through MEF as one shared instance. Each GetCurrentDevice call probes for the HID
 * device through the native FindHID and returns a NullDevice when it reports 0, otherwise a
 * Kano3Device.
 */
using System.ComponentModel.Composition;
using System.Runtime.InteropServices;
using Obrivel.Model.Device;

namespace Obrivel.Model.Factories
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class Kano3DeviceFactory : IDeviceFactory
    {
        public IDevice GetCurrentDevice()
        {
            if(FindHID() == 0)
            {
                return new NullDevice();
            }

            return new Kano3Device();
        }

        #region Dll Imports
        [DllImport(@"App_Data\HidDLL.dll", EntryPoint = "FindHID")]
        static extern byte FindHID();
        #endregion
    }
}
