/*
 * Fills one lineup row: the name label plus a rarity icon for each rarity bit set in LineupRarity,
 * highest rarity first, placed into RaritySprites from slot 0. A flash effect is added under an
 * icon when its rarity's special effect ID is above zero.
 */
using UnityEngine;
using System;
using PELDETRO;
using GachaLineup = PELDETRO.GachaLineup;

public class View_ListItem_GachaLineup : MCView
{
    public UISprite[] RaritySprites;
    public GameObject[] EffectAnchors;

    GachaLineup.GachaLineupListData m_data;
    GameObject m_prefab;
    public void Init(GachaLineup.GachaLineupListData data)
    {
        InitInternalLabel();
        m_data = data;

        InitDisp();
    }

    void InitDisp()
    {
        Labels["PGM_Name"].text = m_data.FullName;

        int number = 0;
        int index = 0;
        // Bit i of LineupRarity stands for rarity value i. For example, with 3 rarities and mask
        // 0b101, rarity 2 fills slot 0 and rarity 0 fills slot 1.
        int Range = Enum.GetValues(typeof(CardRarity)).Length;
        for (int i = Range - 1; i >= 0; --i)
        {
            number = (1 << i) & m_data.LineupRarity;
            if (number == 0)
            {
                continue;
            }

            Debug.Log(Card_Ext.ToIconSpriteName((CardRarity)i));

            RaritySprites[index].spriteName = Card_Ext.ToIconSpriteName((CardRarity)i);
            RaritySprites[index].gameObject.SetActive(true);

            int effectID = m_data.GetSpecialEffectID(i);
            if (effectID > 0)
            {
                GameObject obj = Resources.Load("_Scout/_Effect/View_GacaLineup_IconFlash") as GameObject;
                MCUIManager.CreateChild(EffectAnchors[index], obj);
                EffectAnchors[index].SetActive(true);
            }

            ++index;
        }
    }
}
