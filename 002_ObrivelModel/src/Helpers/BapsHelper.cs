/*
 * Parses and mirrors point-name strings without building Bap objects.
 */
using System;
using System.Linq;

namespace Obrivel.Model.Helpers
{
    public static class BapsHelper
    {
        public static string GetBapNameOnOppositeSideOfBody(string currentBapName)
        {
            string bapName;

            // Only an upper-case final 'L' or 'R' is swapped and the rest is kept, so "T1-L"
            // becomes "T1-R". Anything else, such as "T1-l", throws FormatException, and an empty
            // string throws from Last.
            switch (currentBapName.Last())
            {
                case 'L':
                    bapName = new string(currentBapName.Take(currentBapName.Length - 1).ToArray()) + 'R';
                    break;

                case 'R':
                    bapName = new string(currentBapName.Take(currentBapName.Length - 1).ToArray()) + 'L';
                    break;

                default:
                    throw new FormatException("The specified Bap Name is not recognized.");

            }

            return bapName;
        }

        public static string GetMeridianName(string bapName)
        {
            // Same parsing as Bap.GetMeridianName: "LIV1-R" gives "LIV".
            return bapName.Split('-')[0].TrimEnd("0123456789".ToCharArray());
        }
    }
}
