/*
 * Lists two output voltage levels whose underlying integer values are 20 and 10.
 */
namespace Obrivel.Model.Device
{
    public enum OutputVoltage
    {
        HighVoltage = 20,
        LowVoltage = 10,
    }
}
