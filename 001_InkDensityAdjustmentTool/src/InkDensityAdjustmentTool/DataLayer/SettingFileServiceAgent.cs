/*
 * Reads setting.dat from the executable's folder once, in the constructor, and deserializes it as
 * JSON into a private object. Each Load method then returns one field or one Default/Max/Min of a
 * range. A missing file or malformed JSON throws from the constructor. Property names must match
 * exactly, because System.Text.Json is case-sensitive by default. Integer keys that are missing
 * read as 0 and missing range objects read as null, so the matching Load methods throw
 * NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;

namespace InkDensityAdjustmentTool.DataLayer
{
	public class SettingFileServiceAgent : ISettingFileServiceAgent
	{
		private class SettingFileContent
		{
			public string Model { get; set; }
			public SettingValueRange MediaWidth { get; set; }
			public SettingValueRange HorizontalPatchesWhiteTop { get; set; }
			public SettingValueRange HorizontalPatchesColorWhBase { get; set; }
			public SettingValueRange VerticalPatches { get; set; }
			public SettingValueRange IDFInterval { get; set; }
			public int WhiteTopPatchWidthPixel { get; set; }
			public int ColorWhBasePatchWidthPixel { get; set; }
			public int Resolution { get; set; }
			public int PrintMargin { get; set; }
			public int PatchInterval { get; set; }
			/// <summary>
			/// Nullable so that an absent key or a JSON null reads as null rather than false.
			/// </summary>
			public bool? HasAdvancedQuality { get; set; }
			public bool? HasCRSpeed { get; set; }
			public List<int> CRSpeedList { get; set; }
			public string PrintType { get; set; }
		}

		/// <summary>
		/// Min, Default and Max are independent values from the file; nothing here checks that Min
		/// ≤ Default ≤ Max.
		/// </summary>
		private class SettingValueRange
		{
			public int Default { get; set; }
			public int Max { get; set; }
			public int Min { get; set; }
		}

		public static string SettingFilePath
		{
			get
			{
				return Path.Combine(
					Path.GetDirectoryName(Application.ExecutablePath),
					"setting.dat");
			}
		}

		private SettingFileContent Content { get; set; }

		public SettingFileServiceAgent()
		{
			using (StreamReader r = new StreamReader(SettingFilePath))
			{
				string json = r.ReadToEnd();
				this.Content = JsonSerializer.Deserialize<SettingFileContent>(json);
			}
		}

		public string LoadModel()
		{
			return this.Content.Model;
		}

		public int LoadDefaultMediaWidth()
		{
			return this.Content.MediaWidth.Default;
		}

		public int LoadDefaultHorizontalPatchesWhiteTop()
		{
			return this.Content.HorizontalPatchesWhiteTop.Default;
		}

		public int LoadDefaultHorizontalPatchesColorWhBase()
		{
			return this.Content.HorizontalPatchesColorWhBase.Default;
		}

		public int LoadDefaultVerticalPatches()
		{
			return this.Content.VerticalPatches.Default;
		}

		public int LoadDefaultIDFInterval()
		{
			return this.Content.IDFInterval.Default;
		}

		public int LoadMaxMediaWidth()
		{
			return this.Content.MediaWidth.Max;
		}

		public int LoadMaxHorizontalPatchesWhiteTop()
		{
			return this.Content.HorizontalPatchesWhiteTop.Max;
		}

		public int LoadMaxHorizontalPatchesColorWhBase()
		{
			return this.Content.HorizontalPatchesColorWhBase.Max;
		}

		public int LoadMaxVerticalPatches()
		{
			return this.Content.VerticalPatches.Max;
		}

		public int LoadMaxIDFInterval()
		{
			return this.Content.IDFInterval.Max;
		}

		public int LoadMinMediaWidth()
		{
			return this.Content.MediaWidth.Min;
		}

		public int LoadMinHorizontalPatchesWhiteTop()
		{
			return this.Content.HorizontalPatchesWhiteTop.Min;
		}

		public int LoadMinHorizontalPatchesColorWhBase()
		{
			return this.Content.HorizontalPatchesColorWhBase.Min;
		}

		public int LoadMinVerticalPatches()
		{
			return this.Content.VerticalPatches.Min;
		}

		public int LoadMinIDFInterval()
		{
			return this.Content.IDFInterval.Min;
		}

		public int LoadWhiteTopPatchWidthPixel()
		{
			return this.Content.WhiteTopPatchWidthPixel;
		}

		public int LoadColorWhBasePatchWidthPixel()
		{
			return this.Content.ColorWhBasePatchWidthPixel;
		}

		public int LoadResolution()
		{
			return this.Content.Resolution;
		}

		public int LoadPrintMargin()
		{
			return this.Content.PrintMargin;
		}

		public int LoadPatchInterval()
		{
			return this.Content.PatchInterval;
		}

		public bool? LoadHasAdvancedQuality()
		{
			return Content.HasAdvancedQuality;
		}
	
		public bool? LoadHasCRSpeed()
	    {
			return Content.HasCRSpeed;
		}

		/// <summary>
		/// Numbers not defined in CRSpeedEnum are dropped and the order is kept, e.g. one undefined
		/// value among three gives two entries. A null CRSpeedList makes Where throw
		/// ArgumentNullException.
		/// </summary>
		public List<BusinessLayer.LFPJob.CRSpeedEnum> LoadCRSpeed()
        {
			return Content.CRSpeedList
				.Where(number => Enum.IsDefined(typeof(BusinessLayer.LFPJob.CRSpeedEnum), number))
				.Select(number => (BusinessLayer.LFPJob.CRSpeedEnum)number)
				.ToList();
		}

		public string LoadPrintType()
		{
			return Content.PrintType;
		}
	}
}
