/*
 * Holds one shared chart constant: a handle margin of 1.08 inches.
 */
namespace InkDensityAdjustmentTool.CrosscuttingConcerns
{
    public static class ChartConstants
    {
        public const double HandleMarginInch = 1.08;
    }
}
