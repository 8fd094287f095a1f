/*
 * Stores command line arguments through Initialize, looks up values by switch key such as /M with
 * an optional index, and exports them.
 */
using System.Collections.Generic;

namespace InkDensityAdjustmentTool.CrosscuttingConcerns
{
    public interface ICommandLineParameters
    {
        void Initialize(string[] commandLineArgs);
        string GetValue(string key, int index = 0);
        List<string> GetValues(string key);
        string[] ExportCommandLineParameters();
    }
}
