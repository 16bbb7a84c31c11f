/*
 * Lists two device current modes, Nakatani and Folle, as enum values.
 */
namespace Obrivel.Model.Device
{
    public enum DeviceCurrentMode
    {
        Nakatani,
        Folle
    }
}
