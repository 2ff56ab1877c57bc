/*
 * A dialog for choosing how many of one supervisor item to use. Init prices a single unit, caps
 * the choices by the held count and by Yp, and preselects the largest allowed count. Each
 * selection refreshes the Yp and count labels, and enables Use only when both Yp and held items
 * cover it. The callback gets the chosen count on OK or 0 on cancel, and the dialog then destroys
 * its own GameObject.
 */
using PELDETRO;
using System;
using UnityEngine;

public class Dialog_CardMixItemCount : MCView
{
	private int m_price;
	private int m_count;
	private PELDETRO.Item m_item;
	private Action<int> m_didEnd;

	public Dialog_CardMixItemCount ()
	{

	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	public void Init (PELDETRO.Item item, Action<int> didEnd)
	{
		// Labels and Buttons must be set up before OnSelectionChange writes to them below.
		InitInternalLabel ();
		InitInternalButton ();

		m_item = item;
		m_didEnd = didEnd;
		m_price = CardMixHelper.GetPriceNormalCoarch (item, 1);

		var itemInfo = GetComponent<View_ListItem_ItemInfo> ();
		itemInfo.InitForSupervisor (item);

		int maxnum = GetMaxNum ();
		// With one unit or fewer affordable there is nothing to choose, so the selector button
		// stops taking taps.
		if (maxnum <= 1) {
			Buttons ["ChangeNumButton"].collider.enabled = false;
		}

		var countList = GetCountList ();
		OnSelectionChange (countList[countList.Length - 1]);
	}

	private void OnSelectionChange (int cnt)
	{
		m_count = cnt;

		bool yp = YTSApp.SharedInstance.MyUser.Info.Static.Yp >= m_price * m_count;
		bool itemCount = m_item.Count >= m_count;

		Labels ["PGM_useYP"].text = (m_price * m_count).ToString ();
		Labels ["PGM_useYP"].color = yp ? Color.white : Color.red;
		Labels ["PGM_UseNum"].text = m_count.ToString ();
		Buttons ["UseButton"].SetEnable (yp && itemCount);
	}

	private int GetMaxNum ()
	{
		int numByUserItem = YTSApp.SharedInstance.MyUser.ItemList.GetHaveCount (m_item.ID);
		// The maximum is the smaller of the held count and whole units of Yp.
		int numByUserYP = YTSApp.SharedInstance.MyUser.Info.Static.Yp / m_price;
		return numByUserItem < numByUserYP ? numByUserItem : numByUserYP;
	}

	private int[] GetCountList ()
	{
		var countList = new int[]{ 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 20, 50, 100};
		// Clamping to 1 keeps the list non-empty, so indexing its last element stays valid. A
		// maximum of 15 yields 1 to 10.
		var num = Math.Max(1, GetMaxNum ());
		var ret = Array.FindAll(countList, i => {
			return i <= num;
		});
		return ret;
	}

	///<summary>選択肢ボタン変更</summary>
	private void DidTapChangeNum()
	{
		var countList = GetCountList ();
		var strs = Array.ConvertAll (countList, i => i.ToString ());
		int defaultNum = System.Convert.ToInt32 (Labels ["PGM_UseNum"].text);
		// The picker opens with the largest option highlighted.
		int idx = countList.Length - 1;
		View_DialogStringSelector.Open (strs, Localization.instance ["CARDMIX_COUNTDIALOG_TITLE"], (index) => {
			// A negative index means the picker closed without a choice.
			if (index < 0)
				return;
			var cnt = countList [index];
			OnSelectionChange (cnt);
		}, idx);
	}

	///<summary>OKボタン</summary>
	private void DidTapOk()
	{
		if(m_didEnd != null){
			m_didEnd(m_count);
		}
		
		GameObject.Destroy(this.gameObject);
	}
	
	///<summary>キャンセルボタン</summary>
	private void DidTapBack()
	{
		if(m_didEnd != null){
			m_didEnd(0);
		}
		
		GameObject.Destroy(this.gameObject);
	}
}
