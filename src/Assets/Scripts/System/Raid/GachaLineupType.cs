/*
 * Enumerates three gacha lineup kinds, implicitly numbered 0 to 2.
 */
namespace PELDETRO.GachaLineup
{
    public enum GachaLineupType
    {
        Normal,   // ノーマル
        Box,       // BOXガチャ
        StepUp,    // ステップアップガチャ
    }
}
