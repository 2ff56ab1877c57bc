/*
 * Builds the display strings and highlight flags for one set of league scores by comparing it
 * against another ScoreData. GenerateDispInfo must run before DispInfoArray is read; it fills one
 * DispInfo for each ScoreType value, with GetDispStr giving the text and IsHighlight the color.
 * Counts are capped for display, rates are formatted by PennantHelper, and a record with no games
 * shows the localized none text in every slot.
 */
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO.UserPage.History
{
/// <summary>
/// スコア情報を保持するデータクラス
/// </summary>
public class ScoreData
{
    /// <summary>
    /// 表示要素
    /// レコード要素表示の並び順と対応
    /// </summary>
    private enum ScoreType
    {
        GameNum,            // 試合数
        Wins,               // 勝利
        Losses,             // 敗北
        WinningPercentage,  // 勝率
        RunsScored,         // 得点
        RunsAgainst,        // 失点
        BattingAverage,     // 打率
        HomeRuns,           // ホームラン
        SacrificeHits,      // 犠打
        StolenBases,        // 盗塁
        Errors,             // 失策
        Hits,               // 被安打
        FieldingPercentage, // 守備率
        EarnedRunAverage,   // 防御率
        Strikeouts,         // 奪三振
        /// <summary>
        /// Max is also a member, so the enum has 16 values; its slot in DispInfoArray gets the none
        /// text and is never highlighted, because no case handles it.
        /// </summary>
        Max,
    }
    /// <summary>
    /// 表示文字最大値
    /// </summary>
    private const int MAX_VAL = 99999;

    /// <summary>
    /// Indexed by (int)ScoreType; null until GenerateDispInfo runs.
    /// </summary>
    public DispInfo[] DispInfoArray;

    private bool bExistRecord;
    private bool bNoHighlight;
    private ScoreLeagues ro;


    public ScoreData(ScoreLeagues ro)
    {
        this.ro = ro;
    }

    public ScoreLeagues OriginRO { get { return ro; } }

    public void GenerateDispInfo(ScoreData compareData)
    {
        // Only a record with at least one game shows numbers.
        bExistRecord = 0 < ro.GamesPlayed;
        // Highlighting is turned off when either this record or the compared one has no games;
        // compareData must not be null.
        bNoHighlight = ro.GamesPlayed <= 0 || !(compareData.OriginRO.GamesPlayed > 0);
        // The array length comes from the enum itself, so a new ScoreType member adds a slot;
        // without cases in the two switches, that slot shows the none text and no highlight.
        var dispInfoNum = System.Enum.GetNames(typeof(ScoreType)).Length;

        DispInfoArray = new DispInfo[dispInfoNum];
        foreach (ScoreType type in System.Enum.GetValues(typeof(ScoreType)))
        {
            // Enum values run from 0 upward in declaration order, so each value lands at its own
            // index, matching the row order on screen.
            DispInfoArray[(int)type] = new DispInfo(GetDispStr(type), IsHighlight(type, compareData.OriginRO));
        }
    }

    private string GetDispStr(ScoreType type)
    {
        // Looked up on every call, so any type without a case, Max included, falls back to it.
        var strNoneData = Localization.instance["USERPAGE_RECORD_NONE"];

        switch (type)
        {
            case ScoreType.GameNum:
                return bExistRecord ? RoundUpperLimit(ro.GamesPlayed).ToString() : strNoneData;
            case ScoreType.Wins:
                return bExistRecord ? RoundUpperLimit(ro.Wins).ToString() : strNoneData;
            case ScoreType.Losses:
                return bExistRecord ? RoundUpperLimit(ro.Losses).ToString() : strNoneData;
            case ScoreType.WinningPercentage:
                // Rates are not capped; their text comes from PennantHelper.
                return bExistRecord ? PennantHelper.ConvRealNumResultString(ro.WinningPercentage) : strNoneData;
            case ScoreType.RunsScored:
                return bExistRecord ? RoundUpperLimit(ro.RunsScored).ToString() : strNoneData;
            case ScoreType.RunsAgainst:
                return bExistRecord ? RoundUpperLimit(ro.RunsAgainst).ToString() : strNoneData;
            case ScoreType.BattingAverage:
                return bExistRecord ? PennantHelper.ConvRealNumResultString(ro.BattingAverage) : strNoneData;
            case ScoreType.HomeRuns:
                return bExistRecord ? RoundUpperLimit(ro.HomeRuns).ToString() : strNoneData;
            case ScoreType.SacrificeHits:
                return bExistRecord ? RoundUpperLimit(ro.SacrificeHits).ToString() : strNoneData;
            case ScoreType.StolenBases:
                return bExistRecord ? RoundUpperLimit(ro.StolenBases).ToString() : strNoneData;
            case ScoreType.Errors:
                return bExistRecord ? RoundUpperLimit(ro.Errors).ToString() : strNoneData;
            case ScoreType.Hits:
                return bExistRecord ? RoundUpperLimit(ro.Hits).ToString() : strNoneData;
            case ScoreType.FieldingPercentage:
                return bExistRecord ? PennantHelper.ConvRealNumResultString(ro.FieldingPercentage) : strNoneData;
            case ScoreType.EarnedRunAverage:
                return bExistRecord ? PennantHelper.ConvERAToDispString(ro.EarnedRunAverage) : strNoneData;
            case ScoreType.Strikeouts:
                return bExistRecord ? RoundUpperLimit(ro.Strikeouts).ToString() : strNoneData;
        }
        return strNoneData;
    }

    private int RoundUpperLimit(int val)
    {
        // Caps displayed counts at five digits, so 123456 becomes 99999; smaller and negative
        // values pass through unchanged.
        return MAX_VAL < val ? MAX_VAL : val;
    }

    private bool IsHighlight(ScoreType type, ScoreLeagues compareRO)
    {
        // Comparisons are strict, so ties are never highlighted. Losses, RunsAgainst, Errors and
        // EarnedRunAverage highlight when this record is lower, and every other stat when it is
        // higher; for example, 10 wins against 8 turns the wins text red.
        switch (type)
        {
            case ScoreType.GameNum:
                return bNoHighlight ? false : ro.GamesPlayed > compareRO.GamesPlayed;
            case ScoreType.Wins:
                return bNoHighlight ? false : ro.Wins > compareRO.Wins;
            case ScoreType.Losses:
                return bNoHighlight ? false : ro.Losses < compareRO.Losses;
            case ScoreType.WinningPercentage:
                return bNoHighlight ? false : ro.WinningPercentage > compareRO.WinningPercentage;
            case ScoreType.RunsScored:
                return bNoHighlight ? false : ro.RunsScored > compareRO.RunsScored;
            case ScoreType.RunsAgainst:
                return bNoHighlight ? false : ro.RunsAgainst < compareRO.RunsAgainst;
            case ScoreType.BattingAverage:
                return bNoHighlight ? false : ro.BattingAverage > compareRO.BattingAverage;
            case ScoreType.HomeRuns:
                return bNoHighlight ? false : ro.HomeRuns > compareRO.HomeRuns;
            case ScoreType.SacrificeHits:
                return bNoHighlight ? false : ro.SacrificeHits > compareRO.SacrificeHits;
            case ScoreType.StolenBases:
                return bNoHighlight ? false : ro.StolenBases > compareRO.StolenBases;
            case ScoreType.Errors:
                return bNoHighlight ? false : ro.Errors < compareRO.Errors;
            case ScoreType.Hits:
                return bNoHighlight ? false : ro.Hits > compareRO.Hits;
            case ScoreType.FieldingPercentage:
                return bNoHighlight ? false : ro.FieldingPercentage > compareRO.FieldingPercentage;
            case ScoreType.EarnedRunAverage:
                return bNoHighlight ? false : ro.EarnedRunAverage < compareRO.EarnedRunAverage;
            case ScoreType.Strikeouts:
                return bNoHighlight ? false : ro.Strikeouts > compareRO.Strikeouts;
            default:
                return false;
        }
    }
}
}
