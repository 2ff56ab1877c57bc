/*
 * Wraps each entry of a season history response in a SeasonData, keeping the same order, and hands
 * them out by index, returning null for any index outside 0 to HistoryLength - 1.
 */
using PELDETRO.Net;

namespace PELDETRO.UserPage.History
{
/// <summary>
/// プロペナントシーズン履歴を保持するデータクラス
/// </summary>
public class SeasonHistoryData
{
    public SeasonHistoryData(RocPennantSeasonHistory ro)
    {
        OriginRO      = ro;
        // ro.History must not be null.
        HistoryLength = ro.History.Length;
        seasonData    = new SeasonData[HistoryLength];
        for (int i = 0; i < HistoryLength; i++)
        {
            seasonData[i] = new SeasonData(ro.History[i]);
        }
    }
    
    public int HistoryLength { get; private set; }
    public RocPennantSeasonHistory OriginRO { get; private set; }
    
    public SeasonData GetSeasonData(int idx)
    {
        if(0 > idx || HistoryLength <= idx)
        {
            return null;
        }
        return seasonData[idx];
    }
     
    private SeasonData[] seasonData;
}
}
