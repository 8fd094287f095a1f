using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using InkDensityAdjustmentTool.BusinessLayer;
using InkDensityAdjustmentTool.CrosscuttingConcerns;
using InkDensityAdjustmentTool.DataLayer;
using Xunit;

namespace InkDensityAdjustmentTool.Tests
{
    /// <summary>
    /// DTFilmJob as the wizard makes it, printing through the chart tool and the printer sender of the
    /// build output (stand-ins from stubs/); the printer's spool is the folder "spool" in the current folder.
    /// </summary>
    public class PrintJobTests
    {
        private const string Model = "MVX-DT24";
        private static readonly string OutputFolder = Path.Combine(Constants.CommonPrnFileDirPath, Model);

        /// <summary>
        /// A queue name of its own per test keeps spooled documents from different tests apart.
        /// </summary>
        private readonly string queue = "Queue-" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// The current folder is process-wide, and the spool folder and the .prn folder are both
        /// resolved against it.
        /// </summary>
        public PrintJobTests()
        {
            // Under Mono the common documents folder is empty, so the .prn's folder is relative: the wizard
            // and the chart tool, which runs in the model's folder, share it when that is the current folder.
            Environment.CurrentDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Model);
        }

        private DTFilmJob CreateJob(params string[] queueArgs)
        {
            // The quotes in the comment check that it reaches the spooled chart unchanged.
            var parameters = Parameters.Of(new[] { "/M", "101001", "/C", "Film \"A\"" }.Concat(queueArgs).ToArray());
            return new DTFilmJob(new SettingFileServiceAgent(), new CUIToolServiceAgent(), new SendToPrinterServiceAgent(parameters), parameters);
        }

        private string[] Spooled(string document)
        {
            return File.ReadAllLines(Path.Combine("spool", this.queue, document));
        }

        [Fact]
        public async Task PrintWhiteTopChartSendsTheChartTheToolComputedAndDeletesThePrn()
        {
            // Five patches from 20 to 60 step by (60 - 20) / (5 - 1) = 10, and the name carries
            // width 24, start 20 and end 60.
            var result = await this.CreateJob("/QUE", this.queue).PrintWhiteTopChartAsync(24, 5, 20, 60);

            Assert.Equal(0, result);
            const string document = Model + "_Detail_m101001_w24_s20_r60.prn";
            Assert.Equal(
                new[] { "Mode: 101001", "Chart: Detail", "Width: 24", "Comment: Film \"A\"", "WhiteTop: 20 30 40 50 60" },
                this.Spooled(document));
            // The .prn is deleted once it has been sent.
            Assert.False(File.Exists(Path.Combine(OutputFolder, document)));
        }

        [Fact]
        public async Task PrintColorWhBaseChartPrintsOneLayerOrTwoWithTheWhiteBaseRangeAndDecidedWhiteTop()
        {
            var job = this.CreateJob("/QUE", this.queue);
            // No white base range gives a one-layer chart; three patches from 0 to 100 step by 50.
            Assert.Equal(0, await job.PrintColorWhBaseChartAsync(24, 3, 3, 0, 100, null, null));
            Assert.Equal("Color: 0 50 100", this.Spooled(Model + "_Detail_m101001_w24_s0_r100.prn")[4]);

            // The two-layer chart needs a decided white top; white bases 10 to 30 over 3 rows give
            // 10, 20 and 30, each with colors 100, 150 and 200.
            job.DecidedWhiteTop = 80;
            Assert.Equal(0, await job.PrintColorWhBaseChartAsync(24, 3, 3, 100, 200, 10, 30));
            Assert.Equal(
                new[] { "WhiteTop: 80", "WhiteBase 10: 100 150 200", "WhiteBase 20: 100 150 200", "WhiteBase 30: 100 150 200" },
                this.Spooled(Model + "_Detail_m101001_w24_s100_r200.prn").Skip(4));
        }

        [Fact]
        public async Task ErrorsOfTheToolTheOutputFolderAndThePrinterComeBack()
        {
            // The tool refuses /SW without a value (no decided white top): its exit code, -1 on Linux 255, comes back.
            Assert.Equal(255, await this.CreateJob("/QUE", this.queue).PrintColorWhBaseChartAsync(24, 3, 3, 0, 100, 10, 30));
            // When the tool fails nothing reaches the printer.
            Assert.False(Directory.Exists(Path.Combine("spool", this.queue)));

            // No printer queue: the sender refuses, and the .prn is deleted all the same.
            Assert.Equal(Constants.PrinterQueueError, await this.CreateJob().PrintWhiteTopChartAsync(24, 5, 20, 60));
            // Without a /QUE the sender refuses, yet the .prn is still deleted.
            Assert.Empty(Directory.GetFiles(OutputFolder));

            // The output folder cannot be made.
            Directory.Delete(OutputFolder);
            // A file standing where the output folder belongs makes creating the folder fail.
            File.WriteAllText(OutputFolder, string.Empty);
            try
            {
                Assert.Equal(Constants.OutputFolderCreateFailureError, await this.CreateJob("/QUE", this.queue).PrintWhiteTopChartAsync(24, 5, 20, 60));
            }
            finally
            {
                // Removes the blocking file even when the assert fails, so later tests can create
                // the folder again.
                File.Delete(OutputFolder);
            }
        }
    }
}
