/*
 * Builds a list row for one hometown reward. It shows the reward item and either a rank icon or,
 * in total mode, a percentage. State then decides the progress bar, completion icon and receive
 * icon. GetItemName builds a display name from the item's use-name template.
 */
using UnityEngine;

public class ListItem_HomeTown : MCView {

	public enum State { Standby, Complate, Challenge }
	/// <summary>
	/// 終了処理
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(PELDETRO.Net.Tm_hometown_lvup_info_list item, State state, float complate, bool total)
	{

		// Atlas,Labels,UISprite,アニメーションのコンポーネントを取得
		InitInternalLabel();
		InitInternalSprite();
		if( total ) 
		{
			Sprites["RankIcon"].gameObject.SetActive( false );
			// Appends "0.0%" to the rank, so rank 5 gives "50.0%".
			Labels["PGM_Progress"].text = item.rank.ToString() + "0.0%";
		}
		else
		{
			Labels["PGM_Progress"].gameObject.SetActive( false );
			Sprites["RankIcon"].spriteName = Screen_HomeTown.GetRankIconName( item.rank );
		}

		PELDETRO.Item itemData = new PELDETRO.Item(item.item_template_id, item.item_count);
		View_ListItem_ItemInfo info = gameObject.AddComponent<View_ListItem_ItemInfo>();
		info.Init(itemData);

		// アイテム名
		Labels["PGM_ItemName"].text = itemData.NameWithCount;

		// 報酬受け取りまでのプログレスバー
        if ( state == State.Challenge )
		{
			// The bar is shown only for Challenge and is filled to complate; other states hide it.
			UISlider slider = transform.Find("Progress Bar").GetComponent<UISlider>();
			slider.sliderValue = complate;
		}
		else
		{
			transform.Find("Progress Bar").gameObject.SetActive( false );
		}
		
		if ( state == State.Complate )
		{
			Sprites["CompIcon"].spriteName = "HT_Icon01";
		}

		// 受け取りボタン表示
		if ( state != State.Complate )
		{
			// Only Complate rows keep the receive icon visible.
			Sprites["GetIcon"].gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// アイテム名テキスト生成（使用後表記語尾）
	/// </summary>
	public string GetItemName(int itemID, int itemCount)
	{
		// If the use name contains "{0}", the count is formatted into it. Otherwise a count above
		// 1 is appended, so "Potion" with 3 gives "Potion x 3", and a count of 1 or less returns
		// the name alone.
		if (PELDETRO.Net.YTSParams.GetItemName(itemID).item_use_name.IndexOf("{0}") >= 0)
		{
			return string.Format(PELDETRO.Net.YTSParams.GetItemName(itemID).item_use_name, itemCount);
		}
		else if (itemCount > 1)
		{
			return PELDETRO.Net.YTSParams.GetItemName(itemID).item_use_name + " x " + itemCount;
		}
		return PELDETRO.Net.YTSParams.GetItemName(itemID).item_use_name;
	}	
}
