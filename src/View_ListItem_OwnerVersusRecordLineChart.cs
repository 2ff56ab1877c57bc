/*
 * Plots the player's owner class over six season slots. Each slot's marker is moved up by class
 * and rank, or to a fixed height for major class, and slots without data are hidden. An arrow
 * marks the current season. When at least two slots have data, a line is built through the markers
 * and drawn again in every LateUpdate. Init stores the data, and Start waits for it before
 * drawing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.OwnerVersus;

public class View_ListItem_OwnerVersusRecordLineChart : YTSView
{
    /// <summary>
    /// Number of slots, and so of "PGM_DayN" labels and "OwnerStatsN" sprites the prefab must have,
    /// from 0 to 5.
    /// </summary>
    private const int DAYS_NUM = 6;
    
    public float MajorLocalPositonY;
    public float RankPositionHeight;
    public GameObject GraphGO;
    public GameObject AllowGo;
    // 線の太さ(%)
    public float LineWidth;
    
    private OwnerVersusRecordClassHistoryData m_data = null;
    private VectorLine m_line;

    // - - -

    public static GameObject Prefab
    {
        get {
            return Resources.Load("_OwnerVersus/_Record/ListItem_OwnerVersusRecordLineChart") as GameObject;
        }
    }

    // - - -

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    // - - -
    
    IEnumerator Start()
    {
        while (m_data == null) {
            yield return null;
        }
        InitDisp();
    }

    public void Init(OwnerVersusRecordClassHistoryData data)
    {
        m_data = data;
        InitInternalLabel();
        InitInternalSprite();
    }

    // - - -

    private void InitDisp()
    {
        Labels["PGM_TotalRank"].text = m_data.TotalRank != 0 ? m_data.TotalRank.ToString() : "-";
        
        List<Vector3> positionList = new List<Vector3>();
        for (int i = 0; i < DAYS_NUM; i++) {
            // Slot labels are consecutive seasons starting at StartSeason, shown even for slots
            // without data.
            Labels["PGM_Day" + i].text = (m_data.StartSeason + i).ToString();
            if (i < m_data.OwnerClassList.Length) {
                Vector3 originalPos = Sprites["OwnerStats" + i].transform.localPosition;
                float yVal = 0.0f;
                if (m_data.OwnerClassList[i].IsClassMajor) {
                    yVal = MajorLocalPositonY;
                } else {
                    // Non-major heights are measured from the marker's own start position. Each
                    // class step is 10 rank steps. Example: class value 2, rank 3 and
                    // RankPositionHeight 5 give 1*10*5 + 2*5 = 60 above the start.
                    float classIndexHeight = ((int)m_data.OwnerClassList[i].Class-1) * 10 * RankPositionHeight;
                    float rankIndexHeight = (m_data.OwnerClassList[i].Rank - 1) * RankPositionHeight;
                    yVal = originalPos.y + classIndexHeight + rankIndexHeight;
                }
                
                Vector3 newPos = new Vector3(originalPos.x, yVal, originalPos.z);
                Sprites["OwnerStats" + i].transform.localPosition = newPos;
                positionList.Add(newPos);
            } else {
                Sprites["OwnerStats" + i].enabled = false;
            }
            // The arrow takes the y of the current season's marker. For a slot without data, that
            // marker was not moved, so the arrow uses its start height.
            if (m_data.StartSeason + i == m_data.NowSeason) {
                Vector3 originalPos = AllowGo.transform.localPosition;
                Vector3 newPos = new Vector3(originalPos.x, Sprites["OwnerStats" + i].transform.localPosition.y, originalPos.z);
                AllowGo.transform.localPosition = newPos;
            }
        }
        
        if (positionList.Count == 0) {
            AllowGo.SetActive(false);
        }
        
        // データが2個以上存在するときのみ書く
        if (positionList.Count >= 2) {
            var material = Resources.Load("_OwnerVersus/_Record/ChartLine") as Material;
            // The line is created with a 2-point array and then resized to the marker positions,
            // in slot order.
            m_line = new VectorLine("ChartLine", new Vector3[2], Color.white, material, LineWidth * 480f, LineType.Continuous);
            MCUIManager.AddChild(GraphGO, m_line.vectorObject);
            // Placed under GraphGO at local z = 1.
            m_line.vectorObject.transform.localPosition = new Vector3(0f, 0f, 1f);
            m_line.Resize(positionList.ToArray());
        }
    }
    
    void LateUpdate()
    {
        // Nothing is drawn when fewer than two slots had data.
        if (m_line == null) {
            return;
        }
        Vector.DrawLine3D(m_line);
    }
}
