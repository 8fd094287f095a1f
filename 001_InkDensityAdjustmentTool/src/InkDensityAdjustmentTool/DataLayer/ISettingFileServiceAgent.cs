/*
 * Declares the setting reads used for charts: default values and their allowed bounds, patch
 * widths, resolution, margin and interval, the model name, the print type, and optional advanced
 * quality and CR speed support.
 */
using System.Collections.Generic;
using System.Text.Json;
using InkDensityAdjustmentTool.BusinessLayer;
using InkDensityAdjustmentTool.CrosscuttingConcerns;

namespace InkDensityAdjustmentTool.DataLayer
{
    public interface ISettingFileServiceAgent
    {
        /// <summary>
        /// LFPJob uses this value as a folder name for the tool, for PrintMode.cfg and for the
        /// output .prn files.
        /// </summary>
        string LoadModel();
        /// <summary>
        /// The default, maximum and minimum groups each cover the same five quantities.
        /// </summary>
        int LoadDefaultMediaWidth();
        int LoadDefaultHorizontalPatchesWhiteTop();
        int LoadDefaultHorizontalPatchesColorWhBase();
        int LoadDefaultVerticalPatches();
        int LoadDefaultIDFInterval();

        int LoadMaxMediaWidth();
        int LoadMaxHorizontalPatchesWhiteTop();
        int LoadMaxHorizontalPatchesColorWhBase();
        int LoadMaxVerticalPatches();
        int LoadMaxIDFInterval();

        int LoadMinMediaWidth();
        int LoadMinHorizontalPatchesWhiteTop();
        int LoadMinHorizontalPatchesColorWhBase();
        int LoadMinVerticalPatches();
        int LoadMinIDFInterval();

        int LoadWhiteTopPatchWidthPixel();
        int LoadColorWhBasePatchWidthPixel();
        int LoadResolution();
        int LoadPrintMargin();
        int LoadPatchInterval();
        bool? LoadHasAdvancedQuality();
        bool? LoadHasCRSpeed();
        List<LFPJob.CRSpeedEnum> LoadCRSpeed();
        string LoadPrintType();
    }
}
