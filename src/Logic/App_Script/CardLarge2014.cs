/*
 * Configures the 2014-style large card and is the base class that later card years override step
 * by step. InitBG sets the optional pet mark and the background, then sets the frame atlas and
 * frame sprites through the overridable InitFrame, then loads a rarity effect. InitLabelInternal
 * first calls the overridable InitSeasonStr, then fills the name and back-number labels; the
 * back-number colour comes from the overridable GetBackNumColor. Colour tables are indexed by team
 * ID, and the icon tables by position or pitcher role.
 */
using UnityEngine;

/// <summary>
/// 2014年型2Dカードの切替クラス
/// </summary>
public class CardLarge2014 : CardLarge
{
    /// <summary>
    /// Indexed by (int)MainPosition. Slot 0 is null because pitchers take their icon name from
    /// POS_PITCHER_SPRITE_TBL instead.
    /// </summary>
    private static readonly string[] POS_FIELDER_SPRITE_TBL = {
        null, "C", "1B", "2B", "3B", "SS", "OF",
    };

    /// <summary>
    /// Indexed by Info.Proper / 2, so Proper 0–1 maps to SP, 2–3 to MR, 4–5 to SU and 6–7 to CL.
    /// Larger values fall outside the table.
    /// </summary>
    private static readonly string[] POS_PITCHER_SPRITE_TBL = {
        "SP", "MR", "SU", "CL",
    };

    /// <summary>
    /// Back-number RGB per team, indexed by (int)OfficialTeam; GetBackNumColor adds alpha 200/255
    /// to it.
    /// </summary>
    private static readonly float[][] BACKNUM_COLOR_TBL =
    {// 12球団でソート
        new float[]{  54f/0xff, 149f/0xff,255f/0xff }, // 中日
        new float[]{255f/0xff, 144f/0xff,  0f/0xff }, // 巨人
        new float[]{  0f/0xff,255f/0xff,255f/0xff }, // 阪神
        new float[]{140f/0xff,140f/0xff,140f/0xff }, // 広島
        new float[]{130f/0xff,149f/0xff,254f/0xff }, // ＤＮＡ
        new float[]{255f/0xff,  0f/0xff, 50f/0xff }, // 横浜
        new float[]{ 80f/0xff,163f/0xff,255f/0xff }, // ﾔｸﾙﾄ
        new float[]{128f/0xff,188f/0xff,255f/0xff}, // 西武
        new float[]{254f/0xff,249f/0xff,  0f/0xff}, // ﾛｯﾃ
        new float[]{255f/0xff,162f/0xff,  0f/0xff}, // ﾎｰｸ
        new float[]{255f/0xff,116f/0xff,116f/0xff}, // 楽天
        new float[]{ 11f/0xff,255f/0xff,253f/0xff}, // ﾊﾑ
    };

    static readonly float[][] SEASON_COLOR_TBL =
    {// 12球団でソート
        new float[]{186f/0xff, 12f/0xff, 39f/0xff}, // 中日
        new float[]{255f/0xff,180f/0xff,  0f/0xff}, // 巨人
        new float[]{229f/0xff,167f/0xff, 32f/0xff}, // 阪神
        new float[]{240f/0xff, 69f/0xff, 77f/0xff}, // 広島
        new float[]{158f/0xff,116f/0xff, 30f/0xff}, // ＤＮＡ
        new float[]{245f/0xff,170f/0xff,  0f/0xff}, // 横浜
        new float[]{242f/0xff, 68f/0xff, 77f/0xff}, // ﾔｸﾙﾄ
        new float[]{254f/0xff,  0f/0xff,  0f/0xff}, // 西武
        new float[]{255f/0xff,131f/0xff,  0f/0xff}, // ﾛｯﾃ
        new float[]{255f/0xff,255f/0xff,  0f/0xff}, // ﾎｰｸ
        new float[]{  2f/0xff,160f/0xff,233f/0xff}, // 楽天
        new float[]{252f/0xff,216f/0xff,  0f/0xff}, // ﾊﾑ
    };

    protected override void InitBG(CardFrameAsset frameAssets)
    {
        if (Info.RarityRaw == PELDETRO.CardRarityRaw.Legend)
        {// レジェンドはフレーム用のSpriteがないので、スルー
            return;
        }

        // ペットマーク
        if (Sprites.ContainsKey("PetMk"))
        {
            // PetMk exists only in some prefabs. When it is present it gets its own freshly
            // created frame atlas, in the same way FrameB does in InitFrame.
            InitBGFrameAtlas("PetMk", frameAssets);
        }

        if (Sprites.ContainsKey("BG"))
        {
            if ((int)Info.RarityRaw < 10)
            { // 超レアと限定はカードの見た目が違う
                Sprites["BG"].spriteName = GetBGSpriteName();
            }
        }

        // Raw rarity 10 and above stops here, so those cards keep their prefab frames and get no
        // effect prefab.
        if ((int)Info.RarityRaw >= 10)
        {
            return;
        }

        InitFrame(frameAssets);

        // PARTICLE_TBL is indexed by raw rarity; a null entry leaves m_bgEffectPrefab unset.
        var particle = PARTICLE_TBL[(int)Info.RarityRaw];
        if (particle == null)
            return;

        m_bgEffectPrefab = frameAssets.GetPrefab("CardEffect_" + particle, Info);
    }

    /// <summary>
    /// Virtual so that later card years can change only the frame sprite names. FrameB's atlas is
    /// replaced first, then both frame names are chosen by IsHighRarity.
    /// </summary>
    protected virtual void InitFrame(CardFrameAsset frameAssets)
    {
		InitBGFrameAtlas("FrameB", frameAssets);
        if (IsHighRarity)
        {// 限定系
            Sprites["FrameB"].spriteName = "CardFrame03";
            Sprites["FrameF"].spriteName = "CardFrame02";
        }
        else
        {
            Sprites["FrameB"].spriteName = "CardFrame01";
            Sprites["FrameF"].spriteName = "CardFrame00";
        }
    }

    /// <summary>
    /// Replaces the named sprite's atlas through its replacement reference with a newly created
    /// frame atlas, refreshes the sprite's UVs, and parents the atlas object under the card so it
    /// is removed with it. Each call creates a new atlas.
    /// </summary>
    protected void InitBGFrameAtlas(string spriteName, CardFrameAsset frameAssets) {
        var sprite = Sprites[spriteName];
        var atlas = CreateFrameAtlas(frameAssets);
        sprite.atlas.replacement = atlas;
        sprite.UpdateUVs(true);
        MCUIManager.AddChild(gameObject, atlas.gameObject);
    }

    private string GetBGSpriteName()
    {
        // Builds "BG_" plus the rarity's short name. Only Star and SuperStar add the suffix "14";
        // every other rarity uses the plain name.
        string sprite = "BG_" + PELDETRO.Card_Ext.GetShortName(Info.RarityRaw);
        if (Info.RarityRaw == PELDETRO.CardRarityRaw.Star || Info.RarityRaw == PELDETRO.CardRarityRaw.SuperStar)
        {
            sprite += "14";
        }
        return sprite;
    }

    protected override void InitLabelInternal()
    {
        // Season text and colour are set first, through the overridable InitSeasonStr; the
        // top-rarity branch below may then remove the Season label.
        InitSeasonStr();

        if (IsTopRarity)
        {// レジェンドは名前描画しない
            RemoveLabel("Myoji");
            RemoveLabel("Name");
            RemoveLabel("BackNum");
            if (Info.RarityRaw == PELDETRO.CardRarityRaw.UltraStar) {
                RemoveLabel("Season");
            }
        }
        else
        {
            // AlphabetName must contain '_': "SURNAME_GIVEN" fills Myoji with SURNAME and Name
            // with GIVEN, and without an underscore split[1] is out of range.
            var split = Info.AlphabetName.Split('_');
            Labels["Myoji"].text = split[0];
            Labels["Name"].text = split[1];

            Labels["BackNum"].text = Info.PlayerNumber;
            Labels["BackNum"].color = GetBackNumColor();
        }

        // Name_jp is filled for every rarity whenever the prefab has it. On high-rarity cards with
        // the Hawks or Tigers team ID its text turns black; otherwise it keeps the prefab colour.
        if (Labels.ContainsKey("Name_jp"))
        {// 名前(日本語)
            Labels["Name_jp"].text = Info.FullName;
            if (IsHighRarity)
            {
                if (Info.OfficialTeam == PELDETRO.TeamID.Hawks || Info.OfficialTeam == PELDETRO.TeamID.Tigers)
                {
                    Labels["Name_jp"].color = Color.black;
                }
            }
        }
    }

    protected virtual void InitSeasonStr()
    {
        // UltraStar leaves the Season label untouched here. InitLabelInternal removes it when the
        // card is also top rarity.
        if (Info.RarityRaw != PELDETRO.CardRarityRaw.UltraStar)
        {
            if (Labels.ContainsKey("Season")) {
                Labels["Season"].text = Info.GetSeasonName();
            }
            
            if (!Labels.ContainsKey("Season"))
                return;
            // Normal cards use white and Legend keeps its prefab colour. Other high rarities use
            // the team colour, which is opaque because 255 / 0xff is the integer 1.
            if (IsHighRarity == false) {
                Labels["Season"].color = Color.white;
            }
            else if ( Info.RarityRaw != PELDETRO.CardRarityRaw.Legend) {
				var col = SEASON_COLOR_TBL[(int)Info.OfficialTeam];
                Labels["Season"].color = new Color(col[0], col[1], col[2], 255  / 0xff);
            }
        }
    }

    protected override void InitPositionIcon()
    {
        if (IsTopRarity)
        {
            return;
        }

        string positionName = string.Empty;
        if (Info.MainPosition == PELDETRO.CardMainPosition.Pitcher)
        {/// 投手時は、Protperからポジション名を出す
            // For example, Proper 5 gives index 2, so the icon sprite becomes "Posi_SU".
            positionName = POS_PITCHER_SPRITE_TBL[(Info.Proper / 2)];
        }
        else
        {
            positionName = POS_FIELDER_SPRITE_TBL[(int)Info.MainPosition];
        }
        Sprites["PositionIcon"].spriteName = "Posi_" + positionName;
    }

    /// <summary>
    /// Normal cards get an opaque black number. High rarity uses the team colour at alpha 200/255 ≈
    /// 0.78.
    /// </summary>
    protected virtual Color GetBackNumColor() {
        if (IsHighRarity == false)
            return Color.black;
        var col = BACKNUM_COLOR_TBL[(int)Info.OfficialTeam];
        return new Color(col[0], col[1], col[2], 200f / 0xff);
    }

}
