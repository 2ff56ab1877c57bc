/*
 * Fills the class summary item of the record screen. It shows the current class icon and rank, the
 * highest class, total wins, win, loss and draw counts, and major days. Everything is drawn at
 * once when Init is called, so Init must come after the object is created from Prefab.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.OwnerVersus;

public class View_ListItem_OwnerVersusRecordClass : YTSView
{
    public GameObject ClassAnchor;
    
    private OwnerVersusRecordClassData m_classData = null;

    // - - -

    public static GameObject Prefab
    {
        get {
            // Calls Resources.Load again on every access; nothing is cached.
            return Resources.Load("_OwnerVersus/_Record/ListItem_OwnerVersusRecordClass") as GameObject;
        }
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init(OwnerVersusRecordClassData data)
    {
        m_classData = data;
        InitDisp();
    }

    // - - -

    private void InitDisp()
    {
        InitInternalLabel();
        InitInternalSprite();

        MCUIManager.AddChild(ClassAnchor, m_classData.NowOwnerClass.CreateClassIcon().gameObject);
        Labels["PGM_Class"].text = m_classData.NowOwnerClass.ToClassRankString();
        Labels["PGM_TotalWinNum"].text = m_classData.WinCountTotal.ToString();
        Labels["PGM_MaxClass"].text = m_classData.MaxOwnerClass.ToClassRankString();
        Labels["PGM_OwnerWin"].text = m_classData.WinCount.ToString();
        Labels["PGM_OwnerLose"].text = m_classData.LoseCount.ToString();
        Labels["PGM_OwnerDraw"].text = m_classData.DrawCount.ToString();
        Labels["PGM_MajorDate"].text = m_classData.MajorDays.ToString();
        // A current major class selects "Owner_MyStatsBg_gold"; any other class selects
        // "Owner_MyStatsBg".
        Sprites["MyStatsBg"].spriteName = "Owner_MyStatsBg" + (m_classData.NowOwnerClass.IsClassMajor ? "_gold" : string.Empty);
    }
}
