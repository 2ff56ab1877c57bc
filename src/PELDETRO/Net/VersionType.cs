namespace PELDETRO.Net
{
    /// <summary>
    /// version.dat で管理するデータの種別.
    /// 名前はそのままダウンロードURL(/data/file/[種別]/[バージョン]/)に使われる.
    /// </summary>
    public enum VersionType
    {
        /// <summary>
        /// Member names are used as is in download paths, so renaming one changes the URL.
        /// Tm_version_list_list.GetVersion needs a case for each member.
        /// </summary>
        param_other,        // マスターデータ(その他)
        param_card,         // マスターデータ(カード)
        param_gacha,        // マスターデータ(ガチャ)
        abundle_card,       // カード画像パック
        abundle_parts,      // 画面部品アセットバンドル
        abundle_sv_card,    // 監督カード画像
        img_adbanner,       // 広告バナー画像
        localize,           // ローカライズ文言
        abundle_explain,    // 説明画像アセットバンドル
    }
}
