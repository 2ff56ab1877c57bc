/*
 * Shows a gacha's card lineup: an optional featured section, then cards grouped under team
 * headers, then a notes item. Init sets up the team filter buttons and starts StartDisp, which
 * also launches InitDisp to reposition the list while items are created. A filter tap stops these
 * coroutines and calls the filter on GachaLineupData, and FilterApply waits for IsSet before
 * clearing the list and running StartDisp again.
 */
using UnityEngine;
using System;
using System.Collections;
using PELDETRO;
using PELDETRO.GachaLineup;

public class Screen_GachaLineup : MCView
{
    public UIList List;
    private Action m_didClose;
    private GachaLineupData m_data;
    private GachaLineupListData[] m_lineupList;
    private OwnPlayerCard[] m_featuredCardList;
    private GameObject m_teamTitlePrefab;
    private GameObject m_featuredLineupPrefab;
    private GameObject m_featuredLineupTitlePrefab;
    private GameObject m_lineupPrefab;
    /// <summary>
    /// Every TeamID sorted by ascending GetPriority; DidTapFilter uses it to turn a button number
    /// into a team.
    /// </summary>
    private System.Collections.Generic.List<TeamID> m_teamRankInfo;

    protected override void OnDestroy()
    {
        List.ClearItems(true);

        base.OnDestroy();
    }

    public void Init(Action didClose, GachaLineupData data)
    {
        InitInternalButton();
        InitInternalSprite();

        m_teamRankInfo = new System.Collections.Generic.List<TeamID>();
        // 引数取得
        m_didClose       = didClose;
        m_data           = data;
        m_lineupList     = m_data.Lineup;
        m_featuredCardList = m_data.FeaturedLineup;

        // チームランキング順でチームのフィルタ
        for (int i = 0; i < Enum.GetValues(typeof(TeamID)).Length; i++)
        {
            string priority = ( (TeamID)i ).GetPriority().ToString();

            Sprites["FilterIcon" + priority].spriteName = ( (TeamID)i ).ToSpriteNameOfLogoS();

            if (m_data.GetLineupInTeam(i).Length <= 0)
            {
                Buttons["FilterBtn" + priority].gameObject.SetActive(false);
            }

            m_teamRankInfo.Add((TeamID)i);
        }

        m_teamRankInfo.Sort( (x,y)=> { 
            return x.GetPriority() - y.GetPriority();
        });

        // A URL of "0" means there is no info page; DidTapNotice checks the same value.
        if(m_data.URL == "0") {
            Buttons["InfoButton"].gameObject.SetActive(false);
        }
        StartCoroutine("StartDisp");

        // NowLoading固定解除
        View_NowLoading.SharedInstance.IsVisibleLock = false;
    }

    private IEnumerator InitDisp()
    {
        // Input stays locked during the 0.2 s wait while the list sits off screen at y = -3000.
        MCUIManager.SharedInstance.LockInput = true;

        // 一度画面外に出し、リストの再計算、IsActiveを適切なものにする
        List.transform.localPosition = new Vector3(0.0f, -3000.0f, 0.0f);
        // BGからマスクが外れる時間を待つ
        yield return new WaitForSeconds(0.2f);

        Vector3 pos = List.transform.parent.localPosition;
        pos.x= 0.0f;
        List.transform.parent.localPosition = pos;
        List.transform.localPosition = Vector3.zero;
        List.Reposition(true);

        MCUIManager.SharedInstance.LockInput = false;
    }

    private IEnumerator StartDisp()
    {
        // Not awaited: InitDisp's wait overlaps the item creation below.
        StartCoroutine("InitDisp");

        if (m_featuredCardList != null)
        {
            // A non-null but empty featured array still gets its title item.
            List.CreateItem(FeatuedLineupTitlePrefab);

            foreach (var card in m_featuredCardList)
            {
                View_ListItem_GachaLineup_Feature item = List.CreateItem(FeaturedLineupPrefab).GetComponent<View_ListItem_GachaLineup_Feature>();
                item.Init(card);
            }
        }
        List.Reposition(false);
        yield return null;

        int cnt = 0;
        int prevTeamID = -1;

        foreach (var data in m_lineupList)
        {
            // A header is added whenever the team differs from the previous entry, so the lineup
            // must be grouped by team; the order A, B, A would give A two headers.
            if (prevTeamID != (int)data.OfficialTeam)
            {
                View_ListItem_GachaLineup_Title title = List.CreateItem(TeamTitlePrefab).GetComponent<View_ListItem_GachaLineup_Title>();
                // The second argument is true only for team values below 12.
                title.Init(data.OfficialTeam, (int)(data.OfficialTeam) < 12);
            }

            View_ListItem_GachaLineup item = List.CreateItem(LineupPrefab).GetComponent<View_ListItem_GachaLineup>();
            item.Init(data);

            //リストが作成された時点で一度RepositionしないとItemの高さが反映されないのでYieldする
            if (prevTeamID != -1 && prevTeamID != (int)data.OfficialTeam)
            {
                List.Reposition(false);
                yield return null;
            }

            prevTeamID = (int)data.OfficialTeam;
            cnt++;
        }

        // 注意書きメッセージ表示
        GameObject prefab = Resources.Load("_InfoList/ListItem_InfoNote") as GameObject;
        View_ListItem_InfoNote notes = List.CreateItem(prefab).GetComponent<View_ListItem_InfoNote>();
        notes.Init(Localization.instance["GACHA_LINEUP_NOTES_TITLE"], Localization.instance["GACHA_LINEUP_NOTES_TEXT"]);
        
        List.Reposition(false);
    }
    /// <summary>
    /// Each prefab getter loads its resource on first use and reuses the cached reference
    /// afterwards.
    /// </summary>
    private GameObject TeamTitlePrefab
    {
        // リストアイテム（チーム別タイトル）のPrefab
        get
        {
            if (m_teamTitlePrefab == null)
            {
                m_teamTitlePrefab = Resources.Load("_Scout/ListItem_GachaLineup_Title") as GameObject;
            }

            return m_teamTitlePrefab;
        }
    }

    private GameObject FeatuedLineupTitlePrefab
    {
        // リストアイテム（フィーチャードラインナップタイトル）のPrefab
        get
        {
            if (m_featuredLineupTitlePrefab == null)
            {
                m_featuredLineupTitlePrefab = Resources.Load("_Scout/ListItem_GachaLineup_FeatureTitle") as GameObject;
            }

            return m_featuredLineupTitlePrefab;
        }
    }

    private GameObject FeaturedLineupPrefab
    {
        // リストアイテム（フィーチャードラインナップ）のPrefab
        get
        {
            if (m_featuredLineupPrefab == null)
            {
                m_featuredLineupPrefab = Resources.Load("_Scout/ListItem_GachaLineup_Feature") as GameObject;
            }

            return m_featuredLineupPrefab;
        }
    }

    private GameObject LineupPrefab
    {
        // リストアイテム（ラインナップ）のPrefab
        get
        {
            if (m_lineupPrefab == null)
            {
                m_lineupPrefab = Resources.Load("_Scout/ListItem_GachaLineup") as GameObject;
            }

            return m_lineupPrefab;
        }
    }

    private void DidTapClose()
    {
        if (m_didClose != null)
        {
            m_didClose.Invoke();
        }

        // The close callback runs before this screen destroys itself.
        Destroy(gameObject);
    }

    private void DidTapNotice()
    {
        if(m_data.URL == "0") {
            return;
        }
        Screen_WebView.Open(m_data.URL, "お知らせ", null);
    }

    private void DidTapFilter(GameObject obj)
    {
        UIButtonSelectable button = obj.GetComponent<UIButtonSelectable>();

        // 既に選択中なら何もしない
        if (button.IsSelected)
        {
            return;
        }

        // Stops any StartDisp or InitDisp still building, so the old and new lists never
        // interleave.
        StopAllCoroutines();
        
        Action filterAction = null;
        if (obj.name.Equals("FilterBtn0"))
        {
            filterAction = delegate{ m_data.TeamFileterReset(); };
        }
        else
        {
            // A button number i maps to the team whose GetPriority equals i; FilterBtn3 filters
            // the team with priority 3. The break leaves i fixed at the matched value the closure
            // captured.
            for (int i = 1; i < Enum.GetValues(typeof(TeamID)).Length + 1; i++)
            {
                if (obj.name.Equals("FilterBtn" + i.ToString()))
                {
                    filterAction = delegate{
                        // ぐだって来たけど、ボタンが1～11の順番になっているので GetPriority = Index + 1 になっている
                           m_data.TeamFilterApply((int)(m_teamRankInfo.Find( (j)=>{ return j.GetPriority() == i; } )));
                        };
                    break;
                }
            }
        }
        // A button name that matches nothing leaves filterAction null, and FilterApply then
        // returns at once.
        StartCoroutine(FilterApply(filterAction));
    }

    private IEnumerator FilterApply(Action func)
    {
        if (func == null)
        {
            yield break;
        }

        MCUIManager.SharedInstance.LockInput = true;

        // ラインナップリスト取得
        func();
        // The filter call may finish later, so the list is rebuilt only once GachaLineupData
        // reports IsSet.
        while (!m_data.IsSet)
        {
            yield return null;
        }

        // フィルタ後の表示更新処理
        List.ClearItems(true);
        m_lineupList = m_data.Lineup;
        m_featuredCardList = m_data.FeaturedLineup;

        // ネットワークキャッシュを解除して最初から読み込み直し
        YTSApp.SharedInstance.CardAssets.TextureS.StopLoad();

        StartCoroutine("StartDisp");

        MCUIManager.SharedInstance.LockInput = false;
    }
}
