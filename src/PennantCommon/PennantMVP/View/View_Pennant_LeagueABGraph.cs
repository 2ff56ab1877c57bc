/*
 * Draws a rank-transition line graph of up to six teams over up to six day columns. Init must
 * first copy the six serialized anchor arrays into graphAnchor2D, because every later step indexes
 * it by [day][rank - 1]. Each team's ranks become node positions and then one polyline, and
 * columns beyond the day count are hidden. Tapping a team button resets every line and node and
 * then highlights that team's line and nodes.
 */
using PELDETRO;
using UnityEngine;
using System.Collections.Generic;
using System;

public class View_Pennant_LeagueABGraph : YTSView
{
	/// <summary>
	/// Size of graphAnchor2D, one entry per day column; InitFocus also uses it as the limit for
	/// team focus buttons.
	/// </summary>
	const int MaxNodeNum = 6;

	public GameObject	graphParent;
	public Transform    offsTransform;
    public Color        defaultLineColor;
    public Color        focusLineColor;
    public float        lineWidth;

    public GameObject[] graphAnchorDay1;
    public GameObject[] graphAnchorDay2;
    public GameObject[] graphAnchorDay3;
    public GameObject[] graphAnchorDay4;
    public GameObject[] graphAnchorDay5;
    public GameObject[] graphAnchorDay6;


    private GameObject[][]	    graphAnchor2D = new GameObject[MaxNodeNum][];
    /// <summary>
    /// nodePos[team][day] is the anchor position for that team's rank on that day.
    /// </summary>
    private Vector3[][]         nodePos;

    private VectorLine[]        graphLines;


    /// <summary>
    /// rankingArray2D[team][day] holds a 1-based rank and refers to each team's own
    /// RankingTransition array.
    /// </summary>
    private int[][]				rankingArray2D;


	protected override void OnDestroy()
	{
		DestroyLineAll();
		base.OnDestroy();
	}

	private void DestroyLineAll()
	{
		for (int i = 0; i < graphLines.Length; i++)
        {
			Vector.DestroyLine(ref graphLines[i]);
            graphLines[i] = null;
        }
	}

	//----------
	// member
	//----------
    public void Init(List<PELDETRO.TeamRankGraphData> rankTransition)
    {
        graphAnchor2D[0] = this.graphAnchorDay1;
        graphAnchor2D[1] = this.graphAnchorDay2;
        graphAnchor2D[2] = this.graphAnchorDay3;
        graphAnchor2D[3] = this.graphAnchorDay4;
        graphAnchor2D[4] = this.graphAnchorDay5;
        graphAnchor2D[5] = this.graphAnchorDay6;

        InitInternalLabel();
        InitInternalSFLabel();
        InitInternalButton();

        InitRankGraphIndex(rankTransition);
        InitDays(rankTransition);
        rankingArray2D = CreateRankingArray2D(rankTransition);
        DrawRankingGraph();
        InitFocus(rankTransition);
    }

    private void InitRankGraphIndex( List<PELDETRO.TeamRankGraphData> rankTransition )
    {
        for ( int i = 0; i < rankTransition.Count; i++ )
        {
            // Team i in list order fills label PGM_GraphTeamName_{i+1}.
            string key = string.Format( "PGM_GraphTeamName_{0}", i + 1 );
            SFLabels[ key ].Text = rankTransition[ i ].TeamName;
        }
    }
  
    private void InitDays(List<PELDETRO.TeamRankGraphData> rankTransition)
    {
        if (rankTransition.Count <= 0)
        {
            return;
        }

        int dayCnt = rankTransition[0].RankingTransition.Length;
        if (dayCnt <= 0)
        {
            return;
        }
       
        // Day labels count down: with 3 days, PGM_Day1 gets 3, PGM_Day2 gets 2 and PGM_Day3 gets
        // 1.
        int idx = dayCnt;
        int iDay = 0;
        while (idx > 0)
        {
            string labelKey = string.Format("PGM_Day{0}", iDay + 1);
            Labels[labelKey].text = string.Format(Localization.instance["PENNANT_RANK_TRANSITION_DAY_COUNT"], idx);

            idx--;
            iDay++;
        }
    }

    private int[][] CreateRankingArray2D(List<PELDETRO.TeamRankGraphData> rankTransition)
    {        
        int[][] rankingArray2D = new int[rankTransition.Count][];
        for (int iC = 0; iC < rankTransition.Count; iC++)
        {
            rankingArray2D[iC] = rankTransition[iC].RankingTransition;
        }
        return rankingArray2D;
    }

    private void DrawRankingGraph()
    {
        InitGraphPos();
        DrawLineAll();
        DisableUnnecessaryNode();
    }

	// ノード位置を初期化
	void InitGraphPos()
	{
        int nodeGroupNum = rankingArray2D.Length;
		// The first team's day count is used for every team.
		int nodeNum = nodeGroupNum > 0 ? rankingArray2D[0].Length : 0;

        nodePos = new Vector3[nodeGroupNum][];

		for (int iG = 0; iG < nodeGroupNum; iG++)
		{
            nodePos[iG] = new Vector3[nodeNum];

			for (int iN = 0; iN < nodeNum; iN++)
			{
                Vector3 v = graphAnchor2D[iN][rankingArray2D[iG][iN] - 1].transform.localPosition;
                // Keeps the anchor's x, adds the offset transform's y and adds 2 to z.
                nodePos[iG][iN] = new Vector3(v.x, v.y + offsTransform.localPosition.y, v.z + 2.0f);
			}
		}
	}

	void DrawLineAll()
	{
        int cnt = rankingArray2D.Length;
        graphLines = new VectorLine[cnt];
        for (int i = 0; i < cnt; i++)
        {
            // A team with one node or none gets no line, and its graphLines entry stays null.
            if (nodePos[i].Length <= 1)
            {
                continue;
            }

            graphLines[i] = DrawLine(nodePos[i]);
            MCUIManager.AddChild(graphParent, graphLines[i].vectorObject);
        }
	}

    VectorLine DrawLine(Vector3[] pos)
    {
        VectorLine prefabLine = new VectorLine("Line", pos, null, lineWidth * 480.0f, LineType.Continuous);
        Vector.SetColor(prefabLine, defaultLineColor);
        Vector.DrawLine3D(prefabLine);
        return prefabLine;
    }

    void DisableUnnecessaryNode()
    {
        // Every anchor in day columns from the day count up to the last column has its sprite
        // disabled.
        int idx = (rankingArray2D.Length > 0) ? rankingArray2D[0].Length : 0;
        for (int i = idx; i < graphAnchor2D.Length; i++)
        {
            for (int j = 0; j < graphAnchor2D[i].Length; j++)
            {
                graphAnchor2D[i][j].GetComponent<UISprite>().enabled = false;
            }
        }
    }

	void InitFocus(List<PELDETRO.TeamRankGraphData> rankTransition)
	{
		// 初期フォーカス
		int iF = rankTransition.FindIndex(i =>
	        {
				return i.IsMyself;
	        });
        
        if (iF < 0)
        {
            return;
        }
        if (iF >= MaxNodeNum)
        {
            return;
        }

	    UIButtonSelectable teamButton = Buttons[string.Format("TeamFocusButton_{0}", iF + 1)].gameObject.GetComponent<UIButtonSelectable>();	    
		if (teamButton != null) {
		    teamButton.IsSelected = true;
		}
	}
  
    void DidTapTeamFocus(GameObject sender)
    {
		// どのチームが選択されたかを判定
		int idxFocus = int.Parse( sender.name.Substring( sender.name.Length - 1, 1 ) );

		ResetLinePosAndColor();
        ResetNodeColor();
		HighlightFocusTeam( idxFocus );
    }

    void ResetLinePosAndColor()
    {
        foreach (var line in graphLines)
        {
            if (line == null)
            {
                continue;
            }
            Vector.SetColor(line, defaultLineColor);
            // Returns lines to z 0, undoing the offset applied by HighlightFocusTeam.
            line.vectorObject.transform.localPosition = Vector3.zero;
        }
    }

    void ResetNodeColor()
    {
        for (int i = 0; i < graphAnchor2D.Length; i++)
        {
            for (int j = 0; j < graphAnchor2D[i].Length; j++)
            {
                graphAnchor2D[i][j].GetComponent<UISprite>().spriteName = "TeamRank0";
            }
        }
    }

    void HighlightFocusTeam(int idxFocus)
    {
        if (graphLines.Length == 0)
        {
            return;
        }

        // 選択状況を対象線にセット
        int idx = 0;
        // Walks to the focused team's zero-based index, idxFocus - 1, and returns early if a team
        // before it has no ranks.
        for (; idx < rankingArray2D.Length; idx++)
        {
            int[] ranking = rankingArray2D[idx];
            if (ranking.Length <= 0)
            {
                return;
            }

            if (idxFocus == idx + 1)
            {
                break;
            }
        }

        idxFocus = idx;
        if (graphLines[idxFocus] != null)
        {
            Vector.SetColor(graphLines[idxFocus], focusLineColor);
            Vector3 v = graphLines[idxFocus].vectorObject.transform.localPosition;
            // Sets the focused line's z to -1; ResetLinePosAndColor restores it to 0.
            v.z = -1.0f;
            graphLines[idxFocus].vectorObject.transform.localPosition = v;
        }

        // 選択状況を対象ノードにセット
        int[] ra = rankingArray2D[idxFocus];
        for (int j = 0; j < ra.Length; j++)
        {
            // Marks the focused team's node in each day column with the "TeamRank1" sprite;
            // ResetNodeColor sets all nodes back to "TeamRank0".
            graphAnchor2D[j][ra[j] - 1].GetComponent<UISprite>().spriteName = "TeamRank1";
        }
    }
}
