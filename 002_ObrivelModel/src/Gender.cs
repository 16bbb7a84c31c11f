/*
 * Defines two gender values, Male and Female, as an enum.
 */
namespace Obrivel.Model
{
    public enum Gender { Male, Female }
}
