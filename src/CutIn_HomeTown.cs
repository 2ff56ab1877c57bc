/*
 * Shows the hometown rank-up cut-ins for each reward in the given guerdon list and claims each
 * reward from the server. Open loads the view prefab under a parent and calls Init, which waits
 * for the HomeTown atlas, then either destroys the cut-in on error or keeps the list and starts
 * Play. Play walks the level-up table in order. For each row with a reward it plays a celebration
 * animation, a rank dialog and a present dialog, waiting each time until the dialog destroys
 * itself, then sends the claim and waits for the reply. m_view holds the open dialog that the
 * coroutine polls, and the cut-in destroys itself after the last row.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// ホームタウン獲得カットイン
/// </summary>
public class CutIn_HomeTown : MonoBehaviour {

	private GameObject		m_view;
	private PELDETRO.Net.RocHometownGuerdonList m_info;


	/// <summary>
	/// カットイン表示
	/// </summary>
	public static GameObject Open(GameObject parentObject, PELDETRO.Net.RocHometownGuerdonList _info)
	{
		// View プレハブロード
		GameObject _obj = UnityEngine.Resources.Load("_HomeTown/_CutIn/View_MypageCutIn_HomeTown") as GameObject;

		// Gameオブジェクトに子供としてアタッチ
		_obj = MCUIManager.CreateChild( parentObject, _obj );

		// スクリプトコンポーネント取得
		_obj.GetComponent<CutIn_HomeTown>().Init( _info );

		return _obj;
	}

	private void Init(PELDETRO.Net.RocHometownGuerdonList _info)
    {
		YTSApp.SharedInstance.PartsAssets.LoadAtlas(PELDETRO.PartsAssetBundleType.HomeTown, (bool bError) => {
			if(bError) {
				GameObject.Destroy(gameObject);
				return;
			}
			m_info = _info;
			StartCoroutine(Play());
		});
	}

	IEnumerator Play()
	{
		PELDETRO.Net.Tm_hometown_lvup_info_list[] _list = YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_hometown_lvup_info>().items;		
		for( int i = 0; i < _list.Length; ++i)
		{	
			PELDETRO.Net.Tm_hometown_lvup_info_list li = _list[i];
			// Rank 0 rows are skipped, and a row counts only when the list has a reward matching
			// both its area and its rank.
			if( li.rank == 0 ) continue;

			PELDETRO.Net.RocHometownGuerdonInfo ghInfo = System.Array.Find(m_info.RocHometownGuerdonInfo, (PELDETRO.Net.RocHometownGuerdonInfo a ) => ( a.AreaId == li.area_id && a.Rank == li.rank )  );
			if( ghInfo == null ) continue; // 獲得してなければスキップ

			int maxRank = GetAreaMaxRank( li.area_id );
			// If the table lists ranks 1 to 3 for an area, rank 3 is its max, and for area 6 that
			// picks the other secretary and present texts.
			bool isMax  = li.rank >= maxRank ? true:false;

			GameObject obj = Instantiate(Resources.Load("_Pennant/EventWindow/View_PennantCelebration")) as GameObject;
			Animation anim = obj.GetComponentInChildren<Animation>();
			while (anim.isPlaying)
			{
				yield return null;
			}
			Destroy(obj);


			if( li.area_id == 6 )
			{
				// 秘書
				m_view = MCUIManager.CreateChild( gameObject, Resources.Load("_HomeTown/_CutIn/Dialog_MypageCutIn_HomeTown1") as GameObject );
				m_view.AddComponent<CutIn_HomeTown1>().Init(li.area_id, li.rank, isMax ? Localization.instance["HOME_TOWN_RANK_UP_SECRETARY_7"] : Localization.instance["HOME_TOWN_RANK_UP_SECRETARY_6"]);
			}
			else
			{
				// ホームタウン開放
				m_view = MCUIManager.CreateChild( gameObject, Resources.Load("_HomeTown/_CutIn/Dialog_MypageCutIn_HomeTown2") as GameObject );
				m_view.AddComponent<CutIn_HomeTown2>().Init(li.area_id, null);
			}

			// A destroyed Unity object compares as false, so this waits until the dialog removes
			// itself.
			while (m_view)
			{
				yield return null;
			}


			// プレゼント
			m_view = MCUIManager.CreateChild( gameObject, Resources.Load("_HomeTown/_CutIn/Dialog_MypageCutIn_HomeTown3") as GameObject );
			
			if( li.area_id == 6 )
			{
				m_view.AddComponent<CutIn_HomeTown3>().Init(li.item_template_id, li.item_count, isMax ? Localization.instance["HOME_TOWN_RANK_UP_PRESENT_2"] : Localization.instance["HOME_TOWN_RANK_UP_PRESENT_1"]);
			}
			else
			{
				m_view.AddComponent<CutIn_HomeTown3>().Init(li.item_template_id, li.item_count, Localization.instance["HOME_TOWN_RANK_UP_PRESENT_0"]);
			}
			
			while (m_view)
			{
				yield return null;
			}

			PELDETRO.Net.ReqApiGainGuerdonHometown req = PELDETRO.Net.NetCommandExtension.ToRequest( PELDETRO.Net.NetCommand.REQ_API_GAIN_GUERDON_HOMETOWN ) as PELDETRO.Net.ReqApiGainGuerdonHometown;
			req.item_index = ghInfo.ItemIndex;
			bool bConnecting = true;
			// The flag clears on any response, so the next row follows whatever the server
			// answers.
			req.ConnectToServer( (PELDETRO.Net.NetResponse res) => {
				bConnecting = false;
			});

			while( bConnecting ) 
			{
				yield return null;
			}
		}
		
		Destroy(gameObject);
	}

	/// <summary>
	/// Gives the highest rank the table lists for the area, or 0 if it lists none.
	/// </summary>
	public int GetAreaMaxRank( int areaID )
	{
		PELDETRO.Net.Tm_hometown_lvup_info_list[] _list = YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_hometown_lvup_info>().items;	
		int maxRank = 0;
		foreach ( PELDETRO.Net.Tm_hometown_lvup_info_list list in _list)
		{
			if( list.area_id != areaID ) continue;
			if( list.rank <= maxRank ) continue;
			maxRank = list.rank > maxRank ? list.rank : maxRank;
		}
		return maxRank;
	}
}
