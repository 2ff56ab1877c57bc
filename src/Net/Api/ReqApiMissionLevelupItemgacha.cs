/*
 * Declares the mission_levelup_itemgacha request, which carries only the ReqApiBase parameters and
 * is neither sync nor secure.
 */
namespace PELDETRO.Net
{
    /// <summary>
    /// レベルアップ時のアイテムガチャ
    /// </summary>
    public class ReqApiMissionLevelupItemgacha : ReqApiBase
    {
        public override string ApiName { get { return "mission_levelup_itemgacha"; } }
        public override bool IsSync { get { return false; } }
        public override bool IsSecure { get { return false; } }
    }
}
