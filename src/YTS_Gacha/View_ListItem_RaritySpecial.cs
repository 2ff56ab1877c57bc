/*
 * Builds the rarity drop-rate list item. Create loads one of two prefabs, depending on whether the
 * gacha shows two rate tables, and Init fills that layout's labels. Both paths first reset every
 * slot to a hyphen. They then walk the rarities from highest to lowest and write each rate that
 * does not format as zero into the next free slot, so rows stay packed from slot 1 with no gaps.
 * In the two-table case the gacha is cast to SPGacha, and its eleven-run and one-run rates fill
 * separate label columns with separate counters.
 */
using UnityEngine;
using PELDETRO;

public class View_ListItem_RaritySpecial : MCView
{
    private CardRarityRaw[] _listRarityRaw;
    private const string NONE = "-";

    /// <summary>
    /// プレハブ生成.
    /// </summary>
    public static GameObject Create(IGacha gacha)
    {
        // IsDispTwoRate true loads "_Scout/ListItem_ScoutCardGetRate2", false loads the "1"
        // variant. The loaded prefab asset is returned, not an instance.
        string resourceName = "_Scout/ListItem_ScoutCardGetRate" + (gacha.IsDispTwoRate ? "2" : "1");
        return Resources.Load(resourceName, typeof(GameObject)) as GameObject;
    }

    /// <summary>
    /// 事前破棄.
    /// </summary>
    protected override void OnDestroy()
    {
		base.OnDestroy ();
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="gacha">ガチャ情報.</param>
    public void Init(IGacha gacha)
    {
        InitInternalLabel();

        // The order runs from lowest to highest rarity, and the fill loops read it backwards so
        // the top rarity lands in slot 1. The length, seven, also sets how many slots are cleared,
        // so the prefab needs seven slots of each label.
        _listRarityRaw = new CardRarityRaw[]
        {
            CardRarityRaw.Normal, 
            CardRarityRaw.Regular,
            CardRarityRaw.Great,
            CardRarityRaw.Star,
            CardRarityRaw.SuperStar,
            CardRarityRaw.UltraStar,
            CardRarityRaw.Legend,
        };

        if (gacha.IsDispTwoRate)
        {
            // The cast requires every gacha that reports two rates to be an SPGacha; any other
            // type throws InvalidCastException here.
            InitDispTwoRate((SPGacha)gacha);
        }
        else
        {
            InitDispSingleRate(gacha);
        }

    }

    // 1回ガチャの場合
    private void InitDispSingleRate(IGacha gacha)
    {

        ClearHyphenSingle();

        // Slot numbers are appended after "0", giving label names PGM_Name01 through PGM_Name07.
        int dispIdx = 1;
        for(int i = _listRarityRaw.Length - 1; i >= 0; --i)
        {
            string rateStr = gacha.GetRarityRate(_listRarityRaw[i]).ToString("P2");
            // Example: if Legend has rate 0 and UltraStar has a nonzero rate, Legend is skipped
            // and UltraStar takes slot 1.
            if(IsDispRate(rateStr))
            {
                Labels["PGM_Name0" + dispIdx.ToString()].text = _listRarityRaw[i].GetFullName();
                Labels["PGM_Data0" + dispIdx.ToString()].text = rateStr;
                ++dispIdx;
            }
        }

    }
    
    // ハイフンで初期化
    private void ClearHyphenSingle()
    {
        for(int i = 1; i <= _listRarityRaw.Length; ++i)
        {
            Labels["PGM_Name0" + i.ToString()].text = NONE;
            Labels["PGM_Data0" + i.ToString()].text = NONE;
        }
    }

    // 2回ガチャの場合
    private void InitDispTwoRate(SPGacha gacha)
    {
        
        ClearHyphenTwo();

        int dispIdx0 = 1;     // 声援3回の場合の表示数
        int dispIdx1 = 1;     // 声援1回の場合の表示数
        for(int i = _listRarityRaw.Length - 1; i >= 0; --i)
        {
            // Each rarity is tested separately for the two tables, so the columns can end with
            // different row counts; dispIdx0 and dispIdx1 advance independently.
            string rateStr = gacha.GetRarityRateEleven(_listRarityRaw[i]).ToString("P2");
            if(IsDispRate(rateStr))
            {
                Labels["PGM_Index0" + dispIdx0.ToString()].text = _listRarityRaw[i].GetFullName();
                Labels["PGM_Data0" + dispIdx0.ToString()].text = rateStr;
                ++dispIdx0;
            }

            rateStr = gacha.GetRarityRateOne(_listRarityRaw[i]).ToString("P2");
            if(IsDispRate(rateStr))
            {
                Labels["PGM_Index1" + dispIdx1.ToString()].text = _listRarityRaw[i].GetFullName();
                Labels["PGM_Data1" + dispIdx1.ToString()].text = rateStr;
                ++dispIdx1;
            }
        }
        
    }
    
    // ハイフンで初期化
    private void ClearHyphenTwo()
    {
        for(int i = 1; i <= _listRarityRaw.Length; ++i)
        {
            Labels["PGM_Index0" + i.ToString()].text = NONE;
            Labels["PGM_Data0" + i.ToString()].text = NONE;
            Labels["PGM_Index1" + i.ToString()].text = NONE;
            Labels["PGM_Data1" + i.ToString()].text = NONE;
        }
    }

    /// <summary>
    /// 確率表示可能かどうか
    /// </summary>
    /// <returns><c>true</c>, if display rate was ised, <c>false</c> otherwise.</returns>
    /// <param name="rateStr">Rate string.</param>
    private bool IsDispRate(string rateStr)
    {
        // Rates are compared by their formatted text. Any rate that rounds to zero at two
        // decimals, such as 0.00003, is hidden when the culture renders it as "0.00 %".
        return rateStr != "0.00 %";
    }
}
