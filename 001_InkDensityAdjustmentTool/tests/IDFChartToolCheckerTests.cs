/*
 * Runs the built IDFChartToolChecker.exe as a separate process from a fresh temp folder and checks
 * its exit code against the model folder laid beside it. The result is 0 when the folder holds
 * MakeIDFPrn.ini or MakeMDFPrn.ini whose image_path names an existing folder, and 1 when that
 * folder is missing or there is no ini. Each test builds its own layout under its own GUID folder,
 * and Dispose removes the whole tree.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace InkDensityAdjustmentTool.Tests
{
    /// <summary>The checker as it runs: a copy of its exe in a fresh folder, beside the model folders of each case.</summary>
    public class IDFChartToolCheckerTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "IDFChartToolChecker-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        private int RunChecker()
        {
            var exe = Path.Combine(this.folder, "IDFChartToolChecker.exe");
            // The exe is copied in, not run from the build output, so the model folders beside it
            // are only the ones this test makes.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IDFChartToolChecker.exe"), exe);
            using (var process = Process.Start(new ProcessStartInfo(exe) { UseShellExecute = false }))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        private void AddModel(string iniFile, bool withImages)
        {
            var model = Directory.CreateDirectory(Path.Combine(this.folder, "Model")).FullName;
            // image_path is relative, so with withImages the folder Model/images is the one it
            // names.
            File.WriteAllText(Path.Combine(model, iniFile), "[MakeIDFPrn]\nimage_path = images\n");
            if (withImages)
            {
                Directory.CreateDirectory(Path.Combine(model, "images"));
            }
        }

        [Fact]
        public void ExitsZeroOnlyWhenTheIniBesideTheExeNamesAnExistingImageFolder()
        {
            this.AddModel("MakeIDFPrn.ini", withImages: true);
            Assert.Equal(0, this.RunChecker());
        }

        [Fact]
        public void ExitsOneWhenTheImageFolderIsMissing()
        {
            this.AddModel("MakeIDFPrn.ini", withImages: false);
            Assert.Equal(1, this.RunChecker());
        }

        [Fact]
        public void ReadsTheImagePathFromMakeMDFPrnIni()
        {
            this.AddModel("MakeMDFPrn.ini", withImages: true);
            Assert.Equal(0, this.RunChecker());
        }

        [Fact]
        public void ExitsOneWhenNoFolderHoldsTheIni()
        {
            Directory.CreateDirectory(Path.Combine(this.folder, "Model"));
            Assert.Equal(1, this.RunChecker());
        }
    }
}
