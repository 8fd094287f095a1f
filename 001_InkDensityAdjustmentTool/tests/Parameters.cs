using System.Linq;
using InkDensityAdjustmentTool.CrosscuttingConcerns;

namespace InkDensityAdjustmentTool.Tests
{
    /// <summary>The command line as App reads it: the exe path first, then the arguments.</summary>
    internal static class Parameters
    {
        public static CommandLineParameters Of(params string[] args)
        {
            var parameters = new CommandLineParameters();
            // Initialize expects the exe path first, as App passes the command line, so the real
            // arguments start at index 1.
            parameters.Initialize(new[] { "InkDensityAdjustmentTool.exe" }.Concat(args).ToArray());
            return parameters;
        }
    }
}
