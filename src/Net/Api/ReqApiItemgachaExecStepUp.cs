/*
 * Declares the itemgacha_exec_step_up request; it adds no fields, so only the ReqApiBase
 * parameters are validated and packed.
 */
namespace PELDETRO.Net
{
    /// <summary>
    /// アイテムガチャ実行(ステップアップガチャ)
    /// </summary>
    public class ReqApiItemgachaExecStepUp : ReqApiBase
    {
        public override string ApiName { get { return "itemgacha_exec_step_up"; } }
        public override bool IsSync { get { return false; } }
        public override bool IsSecure { get { return false; } }
    }
}
