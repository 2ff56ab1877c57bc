/*
 * Declares the itemgacha_exec request, which adds no fields, so only the shared ReqApiBase
 * parameters are sent.
 */
namespace PELDETRO.Net
{
    /// <summary>
    /// アイテムガチャ実行(BOXガチャ)
    /// </summary>
    public class ReqApiItemgachaExec : ReqApiBase
    {
        public override string ApiName { get { return "itemgacha_exec"; } }
        public override bool IsSync { get { return false; } }
        public override bool IsSecure { get { return false; } }
    }
}
