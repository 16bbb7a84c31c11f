/*
 * Maps value linearly from one range onto another and extrapolates outside it; 512 from 0..1024
 * onto 0..100 gives 50.
 */
namespace System
{
    public static class MathExtensions
    {
        public static double ScaleToRange(this double value, double leftMin, double leftMax, double rightMin, double rightMax)
        {
            double leftSpan = leftMax - leftMin;
            double rightSpan = rightMax - rightMin;
            double valueScaled = (value - leftMin) / (leftSpan);

            return rightMin + (valueScaled * rightSpan);
        }
    }
}
