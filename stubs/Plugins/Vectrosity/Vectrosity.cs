// Stand-in for the Vectrosity line-drawing plug-in (VectorLine, Vector, LineType): written from the calls in src/
// (View_Pennant_LeagueABGraph, View_TeamEdit_BatterLine, View_ListItem_OwnerVersusRecordLineChart); not the plug-in's
// code. Nothing is rasterised: a line keeps its points, colour and width on a GameObject of its own, and prints them
// on the screen dump once drawn.
using System.Text;
using UnityEngine;

public enum LineType { Continuous, Discrete }

public class VectorLine
{
	public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType)
		: this(name, points, Color.white, material, width, lineType) { }

	public VectorLine(string name, Vector3[] points, Color color, Material material, float width, LineType lineType)
	{
		this.name = name;
		this.points3 = points ?? new Vector3[0];
		this.color = color;
		this.material = material;
		this.lineWidth = width;
		this.lineType = lineType;
		vectorObject = new GameObject(name);
		vectorObject.AddComponent<VectorLineView>().line = this;
	}

	public string name;
	public Vector3[] points3;
	public Color color;
	public Material material;
	public float lineWidth;
	public LineType lineType;
	public GameObject vectorObject;
	/// <summary>How many times the line has been drawn (Vector.DrawLine3D).</summary>
	public int drawCount;

	public void Resize(Vector3[] newPoints) { points3 = newPoints ?? new Vector3[0]; }
}

/// <summary>The component on a line's GameObject: what the screen dump shows of it.</summary>
public class VectorLineView : MonoBehaviour, IScreenText
{
	public VectorLine line;

	public string ScreenText
	{
		get
		{
			if (line == null || line.drawCount == 0) return null;
			var sb = new StringBuilder("line " + line.name + " (");
			for (int i = 0; i < line.points3.Length; i++)
				sb.Append(i == 0 ? "" : " ").Append(line.points3[i].x.ToString("0.#")).Append(',').Append(line.points3[i].y.ToString("0.#"));
			return sb.Append(')').ToString();
		}
	}
}

public static class Vector
{
	/// <summary>
	/// Real Vectrosity renders the line; this stub only counts the call.
	/// </summary>
	public static void DrawLine3D(VectorLine line) { line.drawCount++; }

	public static void SetColor(VectorLine line, Color color) { line.color = color; }

	public static void DestroyLine(ref VectorLine line)
	{
		if (line == null) return;
		if (line.vectorObject != null) Object.Destroy(line.vectorObject);
		line.vectorObject = null;
		line = null;
	}
}
