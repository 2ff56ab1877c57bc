using UnityEngine;
using PELDETRO.Net;
using PELDETRO.Raid;

/// <summary>
/// 注意書きItem
/// </summary>
public class ListItem_RaidBattle_Notes : MCView
{
	#region Private variables

	/// <summary>
	/// 自身のプレハブ
	/// </summary>
	private static GameObject s_prefab;

	#endregion


	#region Public properties

	/// <summary>
	/// プレハブの取得
	/// </summary>
	public static GameObject Prefab
	{
		get
		{
			// The prefab is cached for all instances, but any instance's OnDestroy clears it, so
			// the next access loads it again.
			if (s_prefab == null)
			{
				s_prefab = Resources.Load("_Raid/_Battle/ListItem_RaidBattle_Notes") as GameObject;
			}

			return s_prefab;
		}
	}
	#endregion


	#region Public methods

	/// <summary>
	/// OnDestroy event.
	/// </summary>
	protected override void OnDestroy()
	{
		// 保持してたプレハブ破棄
		s_prefab = null;

		//親クラスのプロパティ
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(
		string title,
		string text)
	{
		// This must run before Labels is indexed below.
		base.InitInternalLabel();

		// 表示情報格納ラベル
		Labels["PGM_Title"].text = title;
		Labels["PGM_Text"].text = text;
	}

	#endregion
}
