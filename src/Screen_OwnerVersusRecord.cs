/*
 * Builds the owner-versus record screen as one list. It has a ranking item, a class summary and a
 * line chart of class history. Then come a result row and a score row for each result, and a notes
 * item at the end. Init reads the player info from the network cache. Start waits for Init and
 * then runs InitDisp. InitDisp moves the view out of place and locks input while items are created
 * over several frames. It then waits briefly, puts the view back, unlocks input and repositions
 * the list.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.OwnerVersus;

public class Screen_OwnerVersusRecord : YTSView, IViewReloadable
{
    public UIList List;
    public UIDraggablePanel DragPanel;
    private OwnerVersusScreen m_commonData = null;
    private OwnerVersusRecordInfo m_recordInfo = null;
    private Vector3 m_originalPos;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    IEnumerator Start()
    {
        while (m_commonData == null) {
            yield return null;
        }

        StartCoroutine(InitDisp());
    }

    public void Init(OwnerVersusScreen data)
    {
        // This sets m_commonData, which Start is waiting for. Because of that, the record info
        // exists before InitDisp reads it.
        m_commonData = data;
        InitInternalLabel();
        InitInternalSprite();
        var ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocOwnerVsPlayerInfo] as RocOwnerVsPlayerInfo;
        m_recordInfo = new OwnerVersusRecordInfo(ro);
    }

    // - - -
    IEnumerator InitDisp()
    {
        ToScreenOut();
        var ro = m_recordInfo.RankingData;
        var item = List.CreateItem(View_ListItem_OwnerVersusRecordRanking.Prefab);
        item.GetComponent<View_ListItem_OwnerVersusRecordRanking>().Init(m_commonData, ro);

        var classData = m_recordInfo.ClassData;
        item = List.CreateItem(View_ListItem_OwnerVersusRecordClass.Prefab);
        item.GetComponent<View_ListItem_OwnerVersusRecordClass>().Init(classData);

        // Item creation is spread over frames, with one frame after the first two items and one
        // after the chart.
        yield return null;
        
        var historyData = m_recordInfo.HistoryData;
        item = List.CreateItem(View_ListItem_OwnerVersusRecordLineChart.Prefab);
        item.GetComponent<View_ListItem_OwnerVersusRecordLineChart>().Init(historyData);

        yield return null;
        
        for(int i = 0; i < m_recordInfo.ResultDataList.Length; i++) {
            var resultData = m_recordInfo.ResultDataList[i];
            item = List.CreateItem(View_ListItem_OwnerVersusRecordResultMain.Prefab);
            var resultItem = item.GetComponent<View_ListItem_OwnerVersusRecordResultMain>();
            resultItem.Init(resultData);
            
            item = List.CreateItem(View_ListItem_OwnerVersusRecordResultScore.Prefab);
            var scoreItem = item.GetComponent<View_ListItem_OwnerVersusRecordResultScore>();
            scoreItem.Init(resultData);
            
            // Links each result row to the score row created just after it, together with the list
            // and drag panel.
            resultItem.SetScoreView(scoreItem, List, DragPanel);
        }

        item = List.CreateItem(View_ListItem_SimpleNotes.Prefab);
        item.GetComponent<View_ListItem_SimpleNotes>().Init(
            Localization.instance["OWNERVS_RECORD_NOTE_TITLE"],
            Localization.instance["OWNERVS_RECORD_NOTE_MESSAGE"]);
        
        // The list is repositioned only after the view is back in place and input is unlocked.
        yield return StartCoroutine(ScreenIn());
        
        // 用語集は最後に改めてReposition
        List.Reposition(true);
    }
    
    /// <summary>
    /// 画面外に移動
    /// </summary>
    void ToScreenOut()
    {
        // Saves the position that ScreenIn restores. The two always run as a pair within InitDisp,
        // and input stays locked between them.
        m_originalPos = transform.localPosition;
        transform.localPosition = new Vector3(m_originalPos.x + 1000.0f,m_originalPos.y - 1000.0f,m_originalPos.z);
        MCUIManager.SharedInstance.LockInput = true;
    }
    
    /// <summary>
    /// 画面内に移動
    /// </summary>
    IEnumerator ScreenIn()
    {
        // 少し待つ
        yield return new WaitForSeconds(0.1f);
        transform.localPosition = m_originalPos;
        MCUIManager.SharedInstance.LockInput = false;
    }

    public void Reload()
    {
        // ないはずだが
    }
}
