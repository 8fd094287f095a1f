/*
 * Values reported back to the caller as JSON; null values are omitted.
 */
namespace InkDensityAdjustmentTool.DataLayer
{
	public class WriteBackContent
	{
		public int? DecidedIdf { get; set; }
		public int? DecidedSurfaceWh { get; set; }
		public int? DecidedBaseWh { get; set; }
	}
}
