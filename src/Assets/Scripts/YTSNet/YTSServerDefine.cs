// サーバーアドレス定義
namespace PELDETRO.Net
{
    public enum YTSServer
    {
        /// <summary>
        /// Only Develop is pinned to 0. The rest count up from it, so reordering shifts every later
        /// value.
        /// </summary>
        Develop = 0, // 開発
        AWS,         // 検証
        AWS2,        // 検証 2台目
        Develop2,    // 開発 2台目
        Local,       // ローカル
        Staging,     // ステージ
        Today,       // 実機テスト用
        AppleReview, // Apple審査用
        Public,      // お客様用
    }
}
