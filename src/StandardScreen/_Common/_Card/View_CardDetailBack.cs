/*
 * Shows the back of a card: static labels and sprites for the player, plus one of four tab panels
 * (ability, two skill pages and profile). Init caches the UI parts, deactivates the view, fills
 * the static fields, and hands the rarity section to View_CardDetailBack2014 on the same
 * GameObject. Each panel is created from its prefab the first time its tab is shown and is then
 * cached; m_Current tracks the panel on screen so that a tab switch can hide it. Setting IsActive
 * to true hides every panel and reapplies m_nowTab, and Reset destroys the cached panels before
 * running Init again.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// カードの裏面ビュー
///  ---[構成]---
///      パラメータ部分/プロフィール部分/スキル部分
/// </summary>
public class View_CardDetailBack : MCView
{
    // ロジック中で使用するため
    public enum Tab
    {
        /// <summary>
        /// The values 0 to 3 double as indices into TabButtons, and the names build the sprite keys
        /// in UpdateDispTabSpriteColor; for example, Skill1 gives "TabSkill1".
        /// </summary>
        Ability = 0,
        Skill1,
        Skill2,
        Profile,
    };


    // ---- [サブビュー参照]-------------------------------------------
    // アビリティ
    public GameObject AbilityFPrefab;
    public GameObject AbilityPPrefab;
    // スキル
    public GameObject SkillPrefab;
    // プロフィール
    public GameObject ProfilePrefab;


    // ---- [プロパティ]----------------------------------------------
    public UISlider ExpSlider;  // キャリアレベル
    /// <summary>
    /// Indexed by (int)Tab, so the buttons must be assigned in enum order.
    /// </summary>
    public UIButtonSelectable[] TabButtons; // タブ４種
    private Tab m_nowTab = Tab.Ability; // 先に表示するタブ
    public Tab NowTab
    {
        get{ return m_nowTab;}
        // While the back is hidden the tab is only stored; it takes effect the next time IsActive
        // becomes true.
        set
        {
            m_nowTab = value;
            // すでに表示されていれば、即適用
            if(m_bVisible == true)
            {
                UpdateDispTab();
            }
        }
    }

    // ゲームオブジェクト　キャッシュ
    private GameObject m_Current = null;
    /// <summary>
    /// These are filled on first use by the tab handlers; both skill tabs share m_Skill.
    /// </summary>
    private GameObject m_AbilityF = null;
    private GameObject m_AbilityP = null;
    private GameObject m_Skill = null;
    private GameObject m_Profile = null;

    // 表示状態
    private bool m_bVisible = false;
    
    // 対象の選手パラメータ情報保持
    private PELDETRO.OwnPlayerCard m_player;



    // ----[ プロパティ ]-----------------------------------------------
    public bool IsActive 
    {
        get{return m_bVisible;}
        set
        {
            // The GameObject follows the flag; on activation every panel is hidden first and the
            // stored tab is then shown, so an old panel never stays visible.
            m_bVisible = value;
            gameObject.SetActive(value);

            if(m_bVisible == true)
            {
                Hide();
                // 常にタブの表示状態の初期化する
                UpdateDispTab();
            }
        }
    }
    // ----------------------------------------------------------------
    private void UpdateDispTab()
    {
        // Marks the tab's button as selected; the handler then shows the matching panel and
        // recolors the tab sprites.
        this.TabButtons[(int)this.m_nowTab].IsSelected = true;
        switch(this.m_nowTab)
        {
        case Tab.Ability: DidTapAbility(); break;
        case Tab.Skill1: DidTapSkill1(); break;
        case Tab.Skill2: DidTapSkill2(); break;
        case Tab.Profile: DidTapProfile(); break;
        }
    }


    // ----------------------------------------------------------------
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    // ----------------------------------------------------------------
    //-- 表示状態を初期に戻す
    // ----------------------------------------------------------------
    public void Reset(PELDETRO.OwnPlayerCard player)
    {
        this.m_Current = null;
        // Only the ability button is marked as selected here; m_nowTab keeps its value.
        this.Buttons["ButtonAbility"].GetComponent<UIButtonSelectable>().IsSelected = true;
        // Panels built for the previous player are destroyed here.
        MCUIManager.SafeDestroy(ref m_AbilityF);
        MCUIManager.SafeDestroy(ref m_AbilityP);
        MCUIManager.SafeDestroy(ref m_Skill);
        MCUIManager.SafeDestroy(ref m_Profile);
        this.Init(player);
        return;
    }

    //----------------------------------------------------------------
    //-- 初期化
    //----------------------------------------------------------------
    public void Init(PELDETRO.OwnPlayerCard player)
    {
        // ---- 状態変数初期化 ---- 
        this.m_player = player;

        // ---- 各パーツ作成 ---- 
        InitInternalLabel();
        InitInternalButton();
        InitInternalSprite();

        // 表示/非表示制御
        this.IsActive = false;

        // ---- 静的な表示はここで設定 ---- 
        InitDispStatus(m_player);

        return;
    }

    // ----------------------------------------------------------------
    private void InitDispStatus(PELDETRO.OwnPlayerCard player)
    {

        // Label
        this.Labels["PGM_Name"].text = player.FullName; 
        this.Labels["PGM_NameRuby"].text = player.FuriganaName;
        this.Labels["PGM_Rarity"].text = player.Rarity.GetFullName();
        this.Labels["PGM_Cost"].text = player.Cost.ToString();
        this.Labels["PGM_Level"].text = player.Level.ToString();
        this.Labels["PGM_Number"].text = player.PlayerNumber.ToString();
        this.Labels["PGM_CardYear"].text = player.GetSeasonNameKana();

        // Sprite
        Sprites["TeamMarkSprite"].spriteName = player.OfficialTeam.ToSpriteNameOfLogoS();
        // Uses "SkillIcon_mini0" when the skill list is expanded, and "SkillIcon_mini1" otherwise.
        Sprites["SkillIcon_mini2"].spriteName = player.SkillList.IsExpand ? "SkillIcon_mini0" : "SkillIcon_mini1";

        ExpSlider.sliderValue = player.ExpPercent;




        //---- バージョン対応のため　カード詳細２０１４スクリプトを付加 ----
        var v2014 = this.gameObject.GetComponent<View_CardDetailBack2014>();
        // A View_CardDetailBack2014 component must be on the same GameObject, because it fills the
        // rarity panels.
        v2014.Init(player);

    }


    //----------------------------------------------------------------
    //-- Event
    //----------------------------------------------------------------
    // ----------------------------------------------------------------
    //-- ボタンタップイベント
    //----------------------------------------------------------------
    private void DidTapAbility()
    {
        this.m_nowTab = Tab.Ability;
        // Pitchers and fielders get separate ability panels from different prefabs; each is set up
        // once with its own InitDisp method and refreshed on every visit.
        if(this.m_player.IsTypePitcher ==true)
        {
            // Hides the panel currently shown unless it is the one about to be shown.
            if(this.m_Current != this.m_AbilityP)
            {
                this.m_Current.SetActive(false);
            }
            if(this.m_AbilityP == null)
            {
                m_AbilityP = MCUIManager.CreateChild(this.gameObject, this.AbilityPPrefab);
                m_AbilityP.GetComponent<View_CardDetailBackInfo>().InitDispAbilityP(m_player);
            }
            // UpdateDispAbility runs on every tap, while the InitDisp call above runs only when
            // the panel is first created.
            var script = m_AbilityP.GetComponent<View_CardDetailBackInfo>();
            script.UpdateDispAbility(m_player);
            m_AbilityP.SetActive(true);
            m_Current = m_AbilityP;
        }
        else
        {
            if(this.m_Current != this.m_AbilityF)
            {
                this.m_Current.SetActive(false);
            }
            if(this.m_AbilityF == null)
            {
                m_AbilityF = MCUIManager.CreateChild(this.gameObject, this.AbilityFPrefab);
                m_AbilityF.GetComponent<View_CardDetailBackInfo>().InitDispAbilityF(m_player);
            }
            var script = m_AbilityF.GetComponent<View_CardDetailBackInfo>();
            script.UpdateDispAbility(m_player);
            m_AbilityF.SetActive(true);
            m_Current = m_AbilityF;
        }
        this.UpdateDispTabSpriteColor();

    }

    public void DidTapSkill1()
    {
        this.m_nowTab = Tab.Skill1;
        // Both skill tabs share one panel; the second argument to UpdateDispSkill (0 here, 1 in
        // DidTapSkill2) chooses which skill page it shows.
        if(this.m_Current != this.m_Skill)
        {
            this.m_Current.SetActive(false);
        }
        if(this.m_Skill == null)
        {
            m_Skill = MCUIManager.CreateChild(this.gameObject, SkillPrefab);
            m_Skill.GetComponent<View_CardDetailBackInfo>().InitDispSkill(m_player);
        }
        var script = m_Skill.GetComponent<View_CardDetailBackInfo>();
        // The skill panel refreshes ability data as well as the selected skill.
        script.UpdateDispSkill(m_player, 0);
        script.UpdateDispAbility(m_player);
        m_Skill.SetActive(true);

        this.UpdateDispTabSpriteColor();
        m_Current = m_Skill;

    }


    private void DidTapSkill2()
    {
        this.m_nowTab = Tab.Skill2;
        if(this.m_Current != this.m_Skill)
        {
            this.m_Current.SetActive(false);
        }
        if(this.m_Skill == null)
        {
            m_Skill = MCUIManager.CreateChild(this.gameObject, SkillPrefab);
            m_Skill.GetComponent<View_CardDetailBackInfo>().InitDispSkill(m_player);
        }
        var script = m_Skill.GetComponent<View_CardDetailBackInfo>();
        script.UpdateDispSkill(m_player, 1);
        script.UpdateDispAbility(m_player);
        m_Skill.SetActive(true);

        this.UpdateDispTabSpriteColor();
        m_Current = m_Skill;
    }

    private void DidTapProfile()
    {
        this.m_nowTab = Tab.Profile;
        if(this.m_Current != this.m_Profile)
        {
            this.m_Current.SetActive(false);
        }
        if(this.m_Profile == null)
        {
            m_Profile = MCUIManager.CreateChild(this.gameObject, this.ProfilePrefab);
            m_Profile.GetComponent<View_CardDetailBackInfo>().InitDispProfile(m_player);
        }
        // The profile panel is filled only when it is created, unlike the other tabs, which
        // refresh on each visit.
        m_Profile.SetActive(true);

        this.UpdateDispTabSpriteColor();
        m_Current = m_Profile;

    }

    private void UpdateDispTabSpriteColor()
    {
        // All four tab sprites are reset to white, and then the one named after m_nowTab turns
        // black; for example, Tab.Profile gives the key "TabProfile".
        Sprites["TabAbility"].color = Color.white;
        Sprites["TabSkill1"].color = Color.white;
        Sprites["TabSkill2"].color = Color.white;
        Sprites["TabProfile"].color = Color.white;
        Sprites["Tab" + this.m_nowTab.ToString()].color = Color.black;
    }

    /// <summary>
    /// Hides only the panels that exist and leaves m_Current pointing at its panel, which the next
    /// tab handler hides again.
    /// </summary>
    void Hide()
    {
        // 全子ビュー非表示
        if(m_AbilityF != null)
        {
            m_AbilityF.SetActive(false);
        }
        if(m_AbilityP != null)
        {
            m_AbilityP.SetActive(false);
        }
        if(m_Skill != null)
        {
            m_Skill.SetActive(false);
        }
        if(m_Profile != null)
        {
            m_Profile.SetActive(false);
        }
    }
}
