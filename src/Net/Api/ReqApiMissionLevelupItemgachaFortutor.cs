/*
 * Declares the tutorial variant of the level-up item gacha request; like the non-tutorial one, it
 * adds no fields beyond ReqApiBase.
 */
namespace PELDETRO.Net
{
    /// <summary>
    /// レベルアップ時のアイテムガチャ(チュートリアル)
    /// </summary>
    public class ReqApiMissionLevelupItemgachaFortutor : ReqApiBase
    {
        public override string ApiName { get { return "mission_levelup_itemgacha_fortutor"; } }
        public override bool IsSync { get { return false; } }
        public override bool IsSecure { get { return false; } }
    }
}
