/*
 * Runs an external console tool with the given arguments and no window, waits for it to exit on a
 * thread-pool thread, and returns its exit code. SetToolPath must be called before RunAsync,
 * because the stored path supplies both the executable and the working directory.
 */
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace InkDensityAdjustmentTool.DataLayer
{
    public class CUIToolServiceAgent : ICUIToolServiceAgent
    {
        private string ToolPath { get; set; }

        public void SetToolPath(string toolPath)
        {
            this.ToolPath = toolPath;
        }

        public async Task<int> RunAsync(params string[] commandLineArgs)
        {
            using var process = new Process();
            process.StartInfo.FileName = this.ToolPath;
            // Arguments are joined with single spaces exactly as given, so any quoting must
            // already be inside the strings.
            process.StartInfo.Arguments = string.Join(" ", commandLineArgs);
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.WorkingDirectory = Path.GetDirectoryName(this.ToolPath);

            process.Start();
            await Task.Run(() => process.WaitForExit());

            return process.ExitCode;
        }
    }
}
