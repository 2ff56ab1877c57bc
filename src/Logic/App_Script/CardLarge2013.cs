/*
 * Configures the 2013-style large card for its rarity. It chooses background and frame sprites,
 * fills in and colours the season, name and back-number labels, and places the position icon.
 * Top-rarity cards lose their background, frames, name labels and icon. High-rarity cards use
 * white text, a scaled front frame and row 1 of the position table. Other cards use black text and
 * row 0.
 */
using UnityEngine;

/// <summary>
/// 2013年型2Dカードの切替クラス
/// </summary>
public class CardLarge2013 : CardLarge
{
    /// <summary>
    /// Icon positions: row 0 is for normal cards and row 1 for high rarity. Each row is indexed by
    /// (int)Info.MainPosition, so its seven entries must follow that enum's order. The rows differ
    /// in base x (183 vs 176) and in the second-base offset: second base sits at x 193 in row 0 and
    /// at x 188 in row 1.
    /// </summary>
    static readonly Vector3[][] PositionPosTbl =
    {
        new Vector3[]{
            new Vector3 (183+  0, -215, 0),	// 投手
            new Vector3 (183+  0, -237, 0),	// 捕手
            new Vector3 (183+ 24, -212, 0),	// 一塁
            new Vector3 (183+ 10, -200, 0),	// 二塁
            new Vector3 (183-23, -212, 0),	// 三塁
            new Vector3 (183-10, -207, 0),	// 遊撃
            new Vector3 (183+  0, -190, 0),	// 外野
        },
        new Vector3[]{
            new Vector3 (176+  0, -215, 0),	// 投手
            new Vector3 (176+  0, -237, 0),	// 捕手
            new Vector3 (176+ 24, -212, 0),	// 一塁
            new Vector3 (176+ 12, -200, 0),	// 二塁
            new Vector3 (176-23, -212, 0),	// 三塁
            new Vector3 (176-10, -207, 0),	// 遊撃
            new Vector3 (176+  0, -190, 0),	// 外野
        }
    };

    /// <summary>
    /// RGB triples in the 0–1 range, indexed by (int)Info.OfficialTeam, so the twelve rows must
    /// follow TeamID's order. Each component is a byte value divided by 0xff, for example 228f/0xff
    /// ≈ 0.894.
    /// </summary>
    static readonly float[][] SEASON_COLOR_TBL =
    {// 12球団でソート
        new float[]{ 255f/0xff,255f/0xff,255f/0xff}, // 中日(白)
        new float[]{ 255f/0xff,228f/0xff,  0f/0xff}, // 巨人(黄色)
        new float[]{ 255f/0xff,228f/0xff,  0f/0xff}, // 阪神(黄色)
        new float[]{ 255f/0xff,255f/0xff,255f/0xff}, // 広島(白)
        new float[]{ 255f/0xff,228f/0xff,  0f/0xff}, // ＤＮＡ(黄色)
        new float[]{ 255f/0xff,228f/0xff,  0f/0xff}, // 横浜(黄色)
        new float[]{ 255f/0xff,255f/0xff,255f/0xff}, // ﾔｸﾙﾄ(白)
        new float[]{ 255f/0xff,255f/0xff,255f/0xff}, // 西武(白)
        new float[]{ 255f/0xff,126f/0xff,  0f/0xff}, // ﾛｯﾃ(オレンジ)
        new float[]{ 252f/0xff,255f/0xff,  0f/0xff}, // ﾎｰｸ(黄色)
        new float[]{ 255f/0xff,  0f/0xff,  0f/0xff}, // 楽天(赤)
        new float[]{  64f/0xff,160f/0xff,255f/0xff}, // ﾊﾑ(淡青)
    };

    protected override void InitBG(CardFrameAsset frameAssets)
    {
        // Returning here also skips the particle lookup, so top-rarity cards never get a
        // background effect prefab.
        if (IsTopRarity)
        {// 最上位レアならBGを消す
            RemoveSprite("BG");
            RemoveSprite("FrameF");
            RemoveSprite("FrameFt");
            RemoveSprite("FrameB");
            return;
        }

        Sprites["BG"].spriteName = "BG_" + PELDETRO.Card_Ext.GetShortName(Info.RarityRaw);
        var sprite = Sprites["FrameB"];
        // The frame atlas is created and attached to FrameB before the rarity branch, so it is
        // built even when the else branch then removes FrameB. The atlas object is parented under
        // the card, so it is destroyed with it.
        var atlas = CreateFrameAtlas(frameAssets);
        sprite.atlas.replacement = atlas;
        sprite.UpdateUVs(true);
        MCUIManager.AddChild(gameObject, atlas.gameObject);

        if (IsHighRarity)
        {
            RemoveSprite("FrameF");
            Sprites["FrameFt"].spriteName = "CardFrame11";
            Sprites["FrameFt"].transform.localScale = new Vector3(480, 640, 1);
        }
        else
        {
            RemoveSprite("FrameB");
        }


        // PARTICLE_TBL is indexed by the raw rarity value. A null entry means that rarity has no
        // effect, and m_bgEffectPrefab stays unset.
        var particle = PARTICLE_TBL[(int)Info.RarityRaw];
        if (particle == null)
            return;
        m_bgEffectPrefab = frameAssets.GetPrefab("CardEffect_" + particle, Info);
    }

    protected override void InitLabelInternal()
    {
        // Ultra-star cards lose the season label entirely; every other rarity gets the season
        // name.
        if (Info.RarityRaw == PELDETRO.CardRarityRaw.UltraStar)
        {
            RemoveLabel("Season");
        }
        else
        {
            Labels["Season"].text = Info.GetSeasonName();

            if (IsHighRarity == false)
                Labels["Season"].color = Color.black;
            else if (Info.RarityRaw != PELDETRO.CardRarityRaw.Legend)
            {// レジェンドは白固定
                var col = SEASON_COLOR_TBL[(int)Info.OfficialTeam];
                // 255 / 0xff is integer division and equals 1, so the team colour is fully opaque.
                Labels["Season"].color = new Color(col[0], col[1], col[2], 255 / 0xff);
            }
        }

        if (IsTopRarity)
        {// 最上位レアはラベル削除
            RemoveLabel("Myoji");
            RemoveLabel("Name");
            RemoveLabel("BackNumL");
            RemoveLabel("BackNumS");
            return;
        }

        // AlphabetName must contain '_'. For example, "SURNAME_GIVEN" puts SURNAME in Myoji and
        // GIVEN in Name. Without an underscore split[1] is out of range, and any text after a
        // second underscore is dropped.
        var split = Info.AlphabetName.Split('_');
        Labels["Myoji"].text = split[0];
        Labels["Name"].text = split[1];

        // Only one back-number label survives: high rarity keeps the large white one, other cards
        // keep the small black one.
        if (IsHighRarity)
        {
            RemoveLabel("BackNumS");
            Labels["BackNumL"].text = Info.PlayerNumber;
            Labels["BackNumL"].color = Color.white;
        }
        else
        {
            RemoveLabel("BackNumL");
            Labels["BackNumS"].text = Info.PlayerNumber;
            Labels["BackNumS"].color = Color.black;
        }
    }

    protected override void InitPositionIcon()
    {
        if (IsTopRarity)
        {	// 最上位レアは消去
            RemoveSprite("PositionIcon");
            return;
        }

        var icon = Sprites["PositionIcon"];
        if (IsHighRarity)
        {
            icon.color = Color.white;
            icon.transform.localPosition = PositionPosTbl[1][(int)Info.MainPosition];
        }
        else
        {
            icon.color = Color.black;
            icon.transform.localPosition = PositionPosTbl[0][(int)Info.MainPosition];
        }
    }
}
