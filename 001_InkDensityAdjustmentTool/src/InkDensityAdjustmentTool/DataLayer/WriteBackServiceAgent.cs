/*
 * Writes the decided values as one JSON line to standard output and leaves out null properties, so
 * setting only DecidedIdf=5 prints {"DecidedIdf":5}.
 */
using System.Text.Json.Serialization;
using System.Text.Json;

namespace InkDensityAdjustmentTool.DataLayer
{
	public static class WriteBackServiceAgent
	{
		private static JsonSerializerOptions Options { get; set; }
		static WriteBackServiceAgent()
		{
			Options = new JsonSerializerOptions()
			{
				DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
			};
		}
		public static void WriteBack(WriteBackContent contentToWriteBack)
        {
			var content = JsonSerializer.Serialize(contentToWriteBack, Options);
			System.Console.WriteLine(content);
        }
	}
}
