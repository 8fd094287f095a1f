namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels.LFP
{
    /// <summary>
    /// LFPの場合PrintMode.cfgに設定された印刷モードで決定する
    /// </summary>
    public enum LFPWizardConfiguration
    {
        /// <summary>
        /// 色調整
        /// </summary>
        Color = 0,
        /// <summary>
        /// 白を下地にするインク
        /// </summary>
        WhiteTop = 1,
        /// <summary>
        /// 2層：白トップのみ
        /// </summary>
        TwoLayerWhiteTopOnly = 2,
        /// <summary>
        /// 2層：カラー＋白ベースのみ
        /// </summary>
        TwoLayerColorWhBaseOnly = 3,
        /// <summary>
        /// 2層：全て
        /// </summary>
        TwoLayerFull = 4,
    }
}
