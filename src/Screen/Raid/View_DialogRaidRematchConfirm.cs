/*
 * Shows a confirmation dialog, loaded from a Resources prefab, for replaying a raid battle. Create
 * instantiates it and stores the Yes and No callbacks through Init. InitDisp fills the labels from
 * a RaidBattleData. Each button runs its callback, if set, and then destroys the dialog. InitDisp
 * depends on the labels that Init prepares, so it must be called after Create.
 */
using PELDETRO;
using UnityEngine;
using PELDETRO.Raid;

/**
 * @file Dialog_RaidRematchConfirm.cs
 * @brief レイド再戦確認ダイアログのクラス
 */
public class View_DialogRaidRematchConfirm : MCView
{
	#region 変数
	/// <summary>
	/// はいボタン押下時のコールバック
	/// </summary>
	private System.Action didTapYes;
	
	/// <summary>
	/// いいえボタン押下時のコールバック
	/// </summary>
	private System.Action didTapNo;
	#endregion
	#region Static
	public static View_DialogRaidRematchConfirm Create(System.Action didTapYes, System.Action didTapNo) 
	{
		// The loaded prefab must carry this component, since the result of GetComponent is used
		// directly.
		var ret = (GameObject.Instantiate(Resources.Load("_Raid/_Result/Dialog_Raid_RematchConfirm")) as GameObject).GetComponent<View_DialogRaidRematchConfirm>();
		ret.Init (didTapYes, didTapNo);

		return ret;
	}
	#endregion
	#region Unity
	/// <summary>
	/// デストラクタ
	/// </summary>
	/// <returns>無し</returns>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// 開始時に呼び出される
	/// </summary>
	/// <returns>無し</returns>
	void Start() 
	{
	}
	#endregion
	#region public
	/// <summary>
	/// 自身を初期化する
	/// </summary>
	/// <returns>無し</returns>
	public void Init( System.Action didTapYes, System.Action didTapNo )
	{
		this.didTapYes = didTapYes;
		this.didTapNo = didTapNo;

		this.InitInternalLabel ();
	}
	
	public void InitDisp(RaidBattleData battleData)
	{
		// NormalPower shows one localized attack-type text and every other type shows the other;
		// the digest label works the same way from IsDigest.
		Labels["PGM_AttackType"].text = (battleData.AttackType == RaidBattleData.RaidAttackType.NormalPower) ? Localization.instance["RAID_REMATCH_DIALOG_0"] : Localization.instance["RAID_REMATCH_DIALOG_1"];
		Labels["PGM_IsShowDigest"].text = battleData.IsDigest ? Localization.instance["RAID_REMATCH_DIALOG_2"] : Localization.instance["RAID_REMATCH_DIALOG_3"];

		// 表示上は4つまでに制限する
		if (battleData.ItemList.ItemList.Count > 0) {
			int count = 0;
			foreach (PELDETRO.Raid.RaidRecoverItem item in battleData.ItemList.ItemList) {
				if (count >= 4) {
					break;
				}
				
				string key = string.Format("PGM_UseItem_{0}", count++);
				Labels[key].text = item.Name;
			}
		}
		else {
			Labels["PGM_UseItem_0"].text = Localization.instance["RAID_REMATCH_DIALOG_4"];
		}
	}
	#endregion
	#region コールバック
	private void DidTapYes()
	{
		// The callback runs before the dialog destroys itself, and a null callback is skipped.
		if (this.didTapYes != null) {
			this.didTapYes ();
		}
		
		GameObject.Destroy (this.gameObject);
	}

	private void DidTapNo()
	{
		if (this.didTapNo != null) {
			this.didTapNo ();
		}
		
		GameObject.Destroy (this.gameObject);
	}
	#endregion
}
