namespace InkDensityAdjustmentTool.PresentationLayer.ViewModels.DTFilm
{
    /// <summary>
    /// DTFilm.prnファイルから作成するチャートは[5][6]項目推奨IDF値の差分で決定する
    /// (2023/08/11時点)
    /// 白版の有無、認証カラー数などによって違うので、その情報をここに追加しています
    /// </summary>
    public enum DTFilmWizardConfiguration
    {
        /// <summary>
        /// 4暗号値もしくは認証インク色なし
        /// </summary>
        Color = 0,
        /// <summary>
        /// 第1暗号値及び４暗号値の Layerが2以下 もしくは 認証白色もしくは認証金属シルバー（CMYKW or CMYKsL）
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
        /// 第1暗号値および4暗号値両方設定有り
        /// </summary>
        TwoLayerFull = 4,
    }
}
