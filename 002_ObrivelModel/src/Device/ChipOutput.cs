/*
 * Names three chip outputs, Output4, Output5 and Output7, as enum values.
 */
namespace Obrivel.Model.Device
{
    public enum ChipOutput { Output4, Output5, Output7 }
}
