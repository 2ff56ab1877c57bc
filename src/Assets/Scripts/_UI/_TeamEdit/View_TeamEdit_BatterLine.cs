/*
 * Draws the batting-order analysis as a vector line through nine points. For each batting slot,
 * the analysis value sets the point's x between the anchors, and the slot index sets its y. Init
 * creates the line once and places it under the HUD. UpdateLine moves the points and hides the
 * line while it does so. LateUpdate redraws the line every frame while it is visible.
 */
using UnityEngine;
using System.Linq;
using PELDETRO;

public class View_TeamEdit_BatterLine : MonoBehaviour
{
    public UnityEngine.Transform[] LinePoints;
    public UnityEngine.Transform[] PointAnchorX;
    public UnityEngine.Transform[] PointAnchorY;

    public float LineWidth = 20f;

    private bool m_bVisible;
	private VectorLine m_line;
	
	public bool IsVisible
	{
		get {return m_bVisible; }
		set { 
			m_bVisible = value;
			if (m_line == null)
			{
				return;
			}
			
			Vector3 pos = m_line.vectorObject.transform.localPosition;
			// Visibility is shown by moving the line object to z 1 or z 100 rather than
			// deactivating it, and LateUpdate also stops drawing while the line is hidden.
			pos.z = value ? 1 : 100;
			m_line.vectorObject.transform.localPosition = pos;
		}
	}
	
	public void Init(TeamSet teamSet)
	{
		IsVisible = false;
		
		Material mat = Resources.Load("_TeamEdit/AnalysisLine") as Material;
		
		m_line = new VectorLine("AnalysisLine", new Vector3[2], Color.white, mat, LineWidth * 480, LineType.Continuous);
		
		// HUDの下に入らないといけないので
		MCUIManager.AddChild(gameObject, m_line.vectorObject);
		m_line.vectorObject.transform.localPosition = new Vector3(0, 0, 1);
		
		UpdateLine(teamSet);
	}
	
	public void UpdateLine(TeamSet teamSet)
	{
		IsVisible = false;

        Vector3 localPos;
        int value;
        // 横
        float scaleX = PointAnchorX[2].localPosition.x - PointAnchorX[0].localPosition.x;
        float offsetX = PointAnchorX[0].localPosition.x;
        // 縦
        float offsetY = LinePoints[0].localPosition.y;
        float scaleY = PointAnchorY[1].localPosition.y - PointAnchorY[0].localPosition.y;
        for (int i = 0; i < 9; i++)
        {
            value = teamSet.GetBattingOrderAnalyzeValue(i);
            localPos = new Vector3();
            // 値を位置に
            localPos.x = offsetX + scaleX * value / 100.0f;
            // 直線なのでそのまま
            localPos.y = offsetY + scaleY * i;
            localPos.z = 0;
            LinePoints[i].localPosition = localPos;
        }

		m_line.Resize(LinePoints.Select(i => i.localPosition).ToArray());
		
		IsVisible = true;
    }

    void LateUpdate()
	{
		if (m_line == null || IsVisible == false)
		{
			return;
		}
		
		Vector.DrawLine3D(m_line);
	}
}
