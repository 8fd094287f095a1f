// Stand-in for MakeIDFPrn.exe, the model's command-line chart tool (the maker's program, not available here).
// It takes the "/KEY value" arguments that DTFilmJob and LFPJob pass and writes at /O a plain-text chart
// computed from them: a header, then the density of every patch.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MakeIDFPrn
{
    public static class Program
    {
        private const int CommandLineFormatError = -1;
        private static readonly string[] TextKeys = { "/N", "/C", "/O" };

        public static int Main(string[] args)
        {
            var values = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith("/"))
                {
                    values[args[i]] = i + 1 < args.Length && !args[i + 1].StartsWith("/") ? args[++i] : null;
                }
            }

            var numbers = new Dictionary<string, int>();
            foreach (var pair in values.Where(p => !TextKeys.Contains(p.Key)))
            {
                if (!int.TryParse(pair.Value, out int number))
                {
                    Console.Error.WriteLine("{0}: a number is expected", pair.Key);
                    return CommandLineFormatError;
                }

                numbers[pair.Key] = number;
            }

            if (!values.TryGetValue("/O", out string output) || string.IsNullOrEmpty(output))
            {
                Console.Error.WriteLine("/O: the output file is missing");
                return CommandLineFormatError;
            }

            var chart = new List<string>
            {
                "Mode: " + numbers["/M"],
                "Chart: " + values["/N"],
                "Width: " + numbers["/W"],
                "Comment: " + values["/C"],
            };
            if (numbers.ContainsKey("/SHP"))
            {
                chart.Add("WhiteTop: " + Densities(numbers["/SWL"], numbers["/SWU"], numbers["/SHP"]));
            }
            else if (numbers.ContainsKey("/BHP"))
            {
                var colors = Densities(numbers["/L"], numbers["/R"], numbers["/BHP"]);
                if (numbers.ContainsKey("/BWL"))
                {
                    chart.Add("WhiteTop: " + numbers["/SW"]);
                    foreach (var whiteBase in Densities(numbers["/BWL"], numbers["/BWU"], numbers["/BVP"]).Split(' '))
                    {
                        chart.Add("WhiteBase " + whiteBase + ": " + colors);
                    }
                }
                else
                {
                    chart.Add("Color: " + colors);
                }
            }
            else
            {
                var steps = Enumerable.Range(0, (numbers["/R"] - numbers["/L"]) / numbers["/I"] + 1);
                chart.Add("Color: " + string.Join(" ", steps.Select(step => numbers["/L"] + step * numbers["/I"])));
                chart.AddRange(new[] { "/F", "/AQ", "/CS" }.Where(numbers.ContainsKey).Select(key => key + " " + numbers[key]));
            }

            File.WriteAllLines(output, chart);
            return 0;
        }

        /// <summary>The densities of the patches spread evenly from low to high.</summary>
        private static string Densities(int low, int high, int patches)
        {
            return string.Join(" ", Enumerable.Range(0, patches)
                .Select(k => patches == 1 ? low : (int)Math.Round(low + (high - low) * k / (double)(patches - 1))));
        }
    }
}
