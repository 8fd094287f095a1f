/*
 * Turns raw process arguments into a dictionary where each token starting with "/" maps to the
 * non-switch tokens after it. The first element, the program path, is skipped. Initialize clears
 * earlier results and must run before GetValue, GetValues or ExportCommandLineParameters read the
 * dictionary; the export flattens it back into switch/value order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace InkDensityAdjustmentTool.CrosscuttingConcerns
{
	[ExcludeFromCodeCoverage]
	public class CommandLineParameters : ICommandLineParameters
	{
		private Dictionary<string, List<string>> paramList = new Dictionary<string, List<string>>();

		public void Initialize(string[] commandLineArgs)
		{
			// Reset dictionary
			this.paramList.Clear();

			//setup args list
			var args = commandLineArgs.Skip(1).ToList();
			var parameters =
					this.GetType()
							.GetProperties()
							.Where(p => p.Name.StartsWith("Arg"))
							.Select(q => q.GetValue(this)?.ToString() ?? string.Empty);

			var currentParam = string.Empty;
			try
			{
				// For example, [app, /M, 2, /C, hi] gives {/M: [2], /C: [hi]}. Switch matching is
				// case-sensitive.
				foreach (var arg in args)
				{
					if (arg.StartsWith("/"))
					{
						this.paramList.Add(arg, new List<string>());
						currentParam = arg;
					}
					else
					{
						// A value that comes before any switch looks up the empty key and throws
						// KeyNotFoundException. That exception is caught below, which stops
						// parsing and keeps what was read so far.
						this.paramList[currentParam].Add(arg);
					}
				}
			}
			catch (Exception ex) when (ex is KeyNotFoundException || ex is ArgumentNullException)
			{
			}
		}

		public string GetValue(string key, int index = 0)
		{
			try
			{
				// An unknown key (null list) or an index past the end both give an empty string.
				return this.GetValues(key)?[index] ?? string.Empty;
			}
			catch (ArgumentOutOfRangeException)
			{
				return string.Empty;
			}
		}

		public List<string> GetValues(string key)
		{
			if (this.paramList.TryGetValue(key, out var values))
			{
				return values;
			}
			else
			{
				return null;
			}
		}

		public string[] ExportCommandLineParameters()
		{
			var commandLineArgs = new List<string>();
			foreach(var param in paramList)
            {
				commandLineArgs.Add(param.Key);
				foreach (var value in param.Value)
					commandLineArgs.Add(value.ToString());
            }

			return commandLineArgs.ToArray();
		}
	}
}
