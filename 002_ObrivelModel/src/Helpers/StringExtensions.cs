namespace Obrivel.Model.Helpers
{
    public static class StringExtensions
    {
        /// <summary>
        /// Only the name is wrapped and it is not validated. A malformed name fails later, when
        /// side or meridian lookups run.
        /// </summary>
        public static Bap AsBap(this string bapName)
        {
            var bap = new Bap()
            {
                BapName = bapName
            };

            return bap;
        }

        public static Meridian AsMeridian(this string meridianName)
        {
            var meridian = new Meridian()
            {
                MeridianName = meridianName
            };

            return meridian;
        }
    }
}
