using UnityEngine;

/// <summary>
/// ゲームのビューの基底.
/// MCView のラベル/スプライト/ボタンの表に、端末フォントのラベル(UISysFontLabel)の表 SFLabels を加える.
/// 日本語の自由入力文字列(チーム名・コメントなど)は端末フォントで描くため SFLabels で引く.
/// </summary>
public class YTSView : MCView
{
	MCViewWidgets<UISysFontLabel> m_sfLabels;

	/// <summary>
	/// 子オブジェクト名 → UISysFontLabel.
	/// </summary>
	public MCViewWidgets<UISysFontLabel> SFLabels
	{
		get
		{
			if (m_sfLabels == null) InitInternalSFLabel();
			return m_sfLabels;
		}
	}

	/// <summary>
	/// 配下の UISysFontLabel を子オブジェクト名で登録し直す.
	/// </summary>
	protected void InitInternalSFLabel()
	{
		m_sfLabels = new MCViewWidgets<UISysFontLabel>(transform);
	}

	protected override void OnDestroy()
	{
		m_sfLabels = null;
		base.OnDestroy();
	}
}
