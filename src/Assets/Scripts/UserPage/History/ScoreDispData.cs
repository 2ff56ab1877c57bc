/*
 * Pairs one score string with its color, red when highlighted and white otherwise; both are fixed
 * at construction and read-only afterwards.
 */
using UnityEngine;

namespace PELDETRO.UserPage.History
{
	/// <summary>
	/// スコア表示要素
	/// </summary>
	public class DispInfo
	{
		private readonly Color defaultColor = Color.white;
		private readonly Color highlightColor = Color.red;
		
		public DispInfo(string text, bool isHighlight)
		{
			Text = text;
			TextColor = isHighlight ? highlightColor : defaultColor;
		}
		
		public string Text { get; private set; }
		public Color TextColor { get; private set; }
	}
}
