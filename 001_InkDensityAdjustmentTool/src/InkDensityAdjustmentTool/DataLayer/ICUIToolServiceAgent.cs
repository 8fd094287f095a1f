/*
 * Sets the path of a command line tool and runs it asynchronously, returning an integer code.
 */
using System.Threading.Tasks;

namespace InkDensityAdjustmentTool.DataLayer
{
    public interface ICUIToolServiceAgent
    {
        void SetToolPath(string toolPath);
        Task<int> RunAsync(params string[] commandLineArgs);
    }
}
