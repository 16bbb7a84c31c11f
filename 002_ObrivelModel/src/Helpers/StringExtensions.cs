/*
 * Wrap a raw name in a new Bap or Meridian without checking it, so parsing calls can chain, as in
 * bapName.AsBap().GetMeridianName().
 */
namespace Obrivel.Model.Helpers
{
    public static class StringExtensions
    {
        public static Bap AsBap(this string bapName)
        {
            return new Bap()
            {
                BapName = bapName
            };
        }

        public static Meridian AsMeridian(this string meridianName)
        {
            return new Meridian()
            {
                MeridianName = meridianName
            };
        }
    }
}
