/*
 * Pins how CommandLineParameters groups the tokens that follow each slash key.
 */
using Xunit;

namespace InkDensityAdjustmentTool.Tests
{
    public class CommandLineParametersTests
    {
        [Fact]
        public void ReadsKeysAndValuesAsAppAndTheWizardDataDo()
        {
            var parameters = Parameters.Of("/PN", "Printer 1", "/C", "white", "film", "/CurrentIDF", "120");

            Assert.Equal("Printer 1", parameters.GetValue("/PN"));
            Assert.Equal(new[] { "white", "film" }, parameters.GetValues("/C"));
            Assert.Equal("film", parameters.GetValue("/C", 1));
            // An index past a key's values gives an empty string; an absent key gives an empty
            // string from GetValue but null from GetValues.
            Assert.Equal(string.Empty, parameters.GetValue("/C", 2));
            Assert.Equal(string.Empty, parameters.GetValue("/CurrentBaseWh"));
            Assert.Null(parameters.GetValues("/CurrentBaseWh"));
        }
    }
}
