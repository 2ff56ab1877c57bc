/*
 * Fills the rarity section of the card back. Init treats a card as fixed when it is retired, when
 * its rarity is Legend or SLegend, or when it is one of the UltraStar variants other than plain
 * UltraStar. A fixed card gets the fixed panel with a single icon; any other card gets the regular
 * panel, with its current rarity icon swapped, an arrow created under the matching anchor, and
 * icons shown up to the highest rarity it can evolve to. Sprite names are built from a short
 * rarity code plus a suffix.
 */
using UnityEngine;
using System;
using System.Linq;
using PELDETRO;
using System.Text;

/// <summary>
/// カード詳細裏面の２０１４バージョンへの対応と初期化を行う
/// </summary>
public class View_CardDetailBack2014 : MCView
{

    public GameObject RarityStatePanel;
    public GameObject FixedRarityPanel;
    public GameObject[] ArrowAnchors;
    public GameObject ArrowPrefab;

    private GameObject m_arrowView;



    public void Init(PELDETRO.OwnPlayerCard card)
    {
        InitInternalSprite();


        // レア度用
        bool bFixed =
            card.Rarity == PELDETRO.CardRarity.Legend ||
            card.Rarity == PELDETRO.CardRarity.SLegend ||
            card.Rarity == PELDETRO.CardRarity.UltraStarAnim ||
            card.Rarity == PELDETRO.CardRarity.UltraStarSign ||
            card.Rarity == PELDETRO.CardRarity.UltraStarEvent ||
            card.Rarity == PELDETRO.CardRarity.UltraStarGrowth || 
            card.IsRetire == true;

        // Exactly one of the two panels is active.
        RarityStatePanel.SetActive(!bFixed);
        FixedRarityPanel.SetActive(bFixed);

        if(bFixed == true)
        {
            Sprites["Icon_RearityFix"].spriteName = GetSpriteName(card.Rarity , bFixed);
        }
        else
        {
            // 通常レア度表示
            var short_name = GetRarityShort(card.Rarity);
            // In the regular panel the icon for the current rarity gets its "1" sprite; for
            // example, Star uses the key "icon_s" and the sprite "icon_s1".
            Sprites["icon_" + short_name].spriteName = GetSpriteName(card.Rarity , bFixed);

            // 矢印アニメ再生
            GameObject  parentAnchor = Array.Find<GameObject>(ArrowAnchors,
                (GameObject i) => i.name == "Anchor_"+ short_name);
            // Anchors are matched by name, for example "Anchor_ss" for SuperStar; if none matches,
            // no new arrow is created and any earlier arrow stays.
            if(parentAnchor != null)
            {
                // Any earlier arrow is destroyed first, so repeated Init calls leave a single
                // arrow.
                if(m_arrowView != null)
                {
                    GameObject.Destroy(m_arrowView);
                    m_arrowView = null;
                }
                m_arrowView = MCUIManager.CreateChild(parentAnchor, ArrowPrefab);
            }


            // アイコン表示状態
            Sprites["icon_r"].enabled = (int)card.EvolutionMaxRarity >= (int)CardRarity.Regular;
            // Each icon here is enabled when EvolutionMaxRarity is at least that rarity by enum
            // value, so this depends on enum order; for example, a maximum of Star enables r, g
            // and s and disables ss, us and usp.
            Sprites["icon_g"].enabled = (int)card.EvolutionMaxRarity >= (int)CardRarity.Great;
            Sprites["icon_s"].enabled = (int)card.EvolutionMaxRarity >= (int)CardRarity.Star;
            Sprites["icon_ss"].enabled = (int)card.EvolutionMaxRarity >= (int)CardRarity.SuperStar;
            Sprites["icon_us"].enabled = (int)card.EvolutionMaxRarity >= (int)CardRarity.UltraStar;
            Sprites["icon_usp"].enabled = (int)card.EvolutionMaxRarity >= (int)CardRarity.UltraStarEvent;
        }
    }


    //--------
    //-- ハンドメイドなので、設定異常注意
    //--------

    string GetSpriteName(PELDETRO.CardRarity rarity, bool bFixed)
    {
        // Builds "icon_", then the short code, then "2" for a fixed card or "1" otherwise; for
        // example, Legend when fixed gives "icon_l2".
        var builder = new StringBuilder();
        // 主桁
        builder.Append("icon_");
        builder.Append(GetRarityShort(rarity));
        // 副桁
        builder.Append(bFixed == true ? "2" : "1");

        return builder.ToString();
    }

    string GetRarityShort(PELDETRO.CardRarity rarity)
    {
        // All five UltraStar variants share "us"; a rarity not listed falls through to the
        // empty-string return.
        switch(rarity)
        {
        case PELDETRO.CardRarity.Normal: return "n";
        case PELDETRO.CardRarity.Regular: return "r";
        case PELDETRO.CardRarity.Great: return "g";
        case PELDETRO.CardRarity.Star: return "s";
        case PELDETRO.CardRarity.SuperStar: return "ss";
        case PELDETRO.CardRarity.UltraStar: 
        case PELDETRO.CardRarity.UltraStarEvent:
        case PELDETRO.CardRarity.UltraStarSign:
        case PELDETRO.CardRarity.UltraStarAnim:
        case PELDETRO.CardRarity.UltraStarGrowth:
            return "us";
        case PELDETRO.CardRarity.Legend: return "l";
        case PELDETRO.CardRarity.SLegend: return "sl";
        }
        return string.Empty;

    }

}
