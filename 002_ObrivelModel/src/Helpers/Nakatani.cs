/*
 * Converts a raw point reading to a logarithmic scale, with a divisor chosen by meridian name, and
 * gives a point's truncated deviation from a diagnostic's average.
 */
using System;

namespace Obrivel.Model.Helpers
{
    public static class Nakatani
    {
        public static double MapFromMicroAmpersToNakataniUnit(string bapName, double value)
        {
            var nakataniValue = 0d;
            var meridianName = bapName.AsBap().GetMeridianName();
            // The result is truncate(90.93 × ln(1 + value / f)), with the product taken in float.
            // For "S1-L" with value 69, f is 69 and ln 2 ≈ 0.693, so 90.93 × 0.693 ≈ 63.03 gives
            // 63.
            Func<double, double> calc = f => Math.Truncate(90.93f * (float)Math.Log(1 + value / f));

            switch (meridianName)
            {
                case "LU":
                    nakataniValue = calc(89);
                    break;

                case "LI":
                case "TW":
                    nakataniValue = calc(81);
                    break;

                case "S":
                    nakataniValue = calc(69);
                    break;

                case "P":
                case "K":
                    nakataniValue = calc(94);
                    break;

                case "H":
                case "SP":
                    nakataniValue = calc(76);
                    break;

                case "M":
                case "N":
                    nakataniValue = calc(60);
                    break;

                case "GB":
                    nakataniValue = calc(67);
                    break;

                case "U":
                    nakataniValue = calc(70);
                    break;

                // Names without a case of their own, such as "C", "T" and "LIV", share the 81
                // divisor with "LI" and "TW".
                default:
                    nakataniValue = calc(81);
                    break;
            }

            return nakataniValue;
        }

        public static double GetValueForNakataniTable(this Diagnostic diagnostic, string bapName)
        {
            // Truncation is toward zero: 63 − 58.7 = 4.3 gives 4, and 55 − 58.7 = −3.7 gives −3.
            return Math.Truncate(diagnostic.GetMeasurementByBapName(bapName).ValueInNakataniUnits - diagnostic.GetAverageByNakataniValues());
        }
    }
}
