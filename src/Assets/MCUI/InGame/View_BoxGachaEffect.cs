/*
 * Plays the draw animation, then hands control back through a callback. Init picks one of three
 * coroutines by Type. Single plays two effect prefabs in turn for the highest rarity drawn. Eleven
 * and event place up to eleven file prefabs into numbered anchors and play one shared animation.
 * All endings go through EndEffect: single calls it when done, and the other two loop forever, so
 * only the skip button ends them. The callback is held in a static field.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// 
/// </summary>
public class View_BoxGachaEffect : MCView {
	public enum Type{
		Single,			//単発
		Eleven,			//11連
		Events,			//ガチャイベント
	};

	//////////////////////////////////////////////////
	#region Members
	
	private static System.Action m_didEnd;

	#endregion
	
	
	//////////////////////////////////////////////////
	#region event Methods
	
	protected override void OnDestroy() {
		
		base.OnDestroy();
	}

	#endregion
	
	
	//////////////////////////////////////////////////
	#region public Methods
	
	public void Init( Type type, System.Action didEnd ) {
		// Static, so it is shared by all instances and replaced on each Init.
		m_didEnd = didEnd;
		
		InitInternalLabel();
		InitInternalButton();
		InitInternalSprite();

		if ( type == Type.Single ) {
			// The start sound plays only for the single effect.
			YTSSoundControl.SharedInstance.PlaySE( YTSSoundClip.SE_EffectStart , false);
			StartCoroutine( PlayEffect01() );
		} else if ( type == Type.Eleven ) {
			StartCoroutine( PlayEffectEleven() );
		} else {
			StartCoroutine( PlayEffectEvent() );
		}

		Buttons["Button"].target = this.gameObject;
		Buttons["Button"].functionName = "DidTapSkip";
	}

	private void DidTapSkip(){
		EndEffect();
	}
	
	private System.Collections.IEnumerator PlayEffect01() {
		PELDETRO.Net.RocGachaGainItemList ro = YTSNetManager.SharedInstance.NetCaches[ PELDETRO.Net.ServerClassCode.RocGachaGainItemList ] as PELDETRO.Net.RocGachaGainItemList;
		
		// With no cards, the effect ends at once and the callback still runs.
		if ( ro.TotalCardList.Length <= 0 ) {
			//カードスカウトが取得できなかった場合は終わりにする
			EndEffect();
			yield break;
		}
	
		//エフェクト開始
		PELDETRO.CardRarityRaw maxRarity = ro.TotalCardList.Max( i => i.RarityRaw );
		
		{
			GameObject obj = MCUIManager.CreateChild( this.gameObject, Resources.Load("_Scout/_Effect/View_SpecialScout_Effect1") as GameObject ); 
			// Waits one frame at a time until the first animation stops.
			while( obj.animation.isPlaying ) {
				yield return null;
			}
		}
		{
			GameObject obj = MCUIManager.CreateChild( this.gameObject, Resources.Load("_Scout/_Effect/View_SpecialScout_EffectMain") as GameObject ); 
			MCSimpleView simple = obj.GetComponent<MCSimpleView>();
			simple.InitSprite();
			// GetRarityVal returns 1 to 3, giving sprite names from Rarity1 to Rarity3.
			simple.Sprites["RarityPaper"].spriteName = "Rarity" + GetRarityVal( maxRarity ).ToString();
			// The team logo comes from the first card holding the highest rarity.
			simple.Sprites["TeamMark"].spriteName = PELDETRO.Card_Ext.ToSpriteNameOfLogoS( System.Array.Find( ro.TotalCardList, i => i.RarityRaw == maxRarity ).OfficialTeam );
			while( obj.animation.isPlaying ) {
				yield return null;
			}
		}
		EndEffect();
	}
	
	/// <summary>
	/// Rolls a display grade of 1 to 3 from the rarity's row in the effect probability table, using
	/// weights out of 10000. For example, with grade_0 of 3000 and grade_1 of 5000, rolls of 0 to
	/// 3000 give 1, rolls of 3001 to 8000 give 2, and rolls of 8001 to 9999 give 3.
	/// </summary>
	private static int GetRarityVal( PELDETRO.CardRarityRaw r ) {
		int rarity = (int)r;
		PELDETRO.Net.Tm_gacha_effect_probability_list list = System.Array.Find( YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_gacha_effect_probability>().items,
		                                                                  i => i.rarity_id == rarity );
		
		int ret;
		
		// The integer overload excludes the upper bound, so rolls run from 0 to 9999.
		int r10000 = Random.Range( 0, 10000 );
		
		int val = list.grade_0;
		if ( r10000 <= val ) {
			ret = 0;
		} else {
			val += list.grade_1;
			if ( r10000 <= val ) {
				ret = 1;
			} else {
				ret = 2;
			}
		}
		
		return 1 + ret;
	}
	
	
	private System.Collections.IEnumerator PlayEffectEleven() {
		GameObject obj = MCUIManager.CreateChild( this.gameObject, Resources.Load("_Scout/_Effect/View_SpecialScout11Effect") as GameObject ); 
		int itemCount = 1;
		PELDETRO.Net.RocGachaGainItemList ro = YTSNetManager.SharedInstance.NetCaches[ PELDETRO.Net.ServerClassCode.RocGachaGainItemList ] as PELDETRO.Net.RocGachaGainItemList;
		foreach( PELDETRO.OwnPlayerCard card in ro.TotalCardList ) {
			// Only the first eleven cards are placed, matching anchors 01 to 11.
			if ( itemCount > 11 ) {
				break;
			}
			// D2 pads to two digits, so item 3 goes to ScoutFileAnchor03.
			string anchorPath = "ScoutFileAnchor" + itemCount.ToString("D2");
			int rarityVal = GetRarityVal( card.RarityRaw );
			string prefabName = "_Scout/_Effect/View_ScoutFile" + rarityVal.ToString();
			GameObject item = MCUIManager.CreateChild( obj.transform.Find( anchorPath ).gameObject, Resources.Load( prefabName ) as GameObject );
			item.name = "ScoutFile";
			// Grade 3 is the top value GetRarityVal can return, so only those files get the pulse.
			if ( rarityVal >= 3 ) {
				StartCoroutine( GetEventSS( item, itemCount ) );
			}
			MCSimpleView simple = item.AddComponent<MCSimpleView>();
			simple.InitSprite();
			simple.Sprites["TeamMark"].spriteName = PELDETRO.Card_Ext.ToSpriteNameOfLogoS( card.OfficialTeam );
			++itemCount;
		}
		yield return null;
		obj.animation.Play();
		// Keeps the coroutine alive; this effect ends only when the skip button destroys the
		// object.
		while( true ) {
			yield return null;
		}
	}

	private System.Collections.IEnumerator GetEventSS( GameObject obj, int index ) {
		// Pulses are staggered by position: item 3 starts after 1.02 seconds, doubles in scale
		// over 0.17 seconds, then returns to normal size over the next 0.17 seconds.
		yield return new WaitForSeconds( ( 0.34F * index ) );
		TweenScale.Begin ( obj, 0.17F, new Vector3(2.0F, 2.0F, 2.0F)  );
		yield return new WaitForSeconds( 0.17F );
		TweenScale.Begin ( obj, 0.17F, new Vector3(1.0F, 1.0F, 1.0F)  );
	}
	
	//イベントのスカウトエフェクト
	private System.Collections.IEnumerator PlayEffectEvent() {
		GameObject obj = MCUIManager.CreateChild( this.gameObject, Resources.Load("_Scout/_Effect/View_SpecialScout11Effect") as GameObject ); 
		PELDETRO.Net.RocGachaLotItemList itemList = YTSNetManager.SharedInstance.NetCaches[ PELDETRO.Net.ServerClassCode.RocGachaLotItemList ] as PELDETRO.Net.RocGachaLotItemList;
		int itemCount = 1;
		foreach( PELDETRO.Net.RocGachaLotItem lotItem in itemList.GachaLotItemList ) {
			if ( itemCount > 11 ) {
				break;
			}
			string anchorPath = "ScoutFileAnchor" + itemCount.ToString("D2");
			// Lot entries of type 1 are built as player cards from their template id. Other
			// entries are shown as items in the ScoutFile0 prefab, with a count of 1.
			if ( lotItem.ItemType == 1 ) {
				PELDETRO.PlayerCard info = new PELDETRO.PlayerCard( lotItem.ItemTemplateId );
				int rarityVal = GetRarityVal( info.RarityRaw );
				string prefabName = "_Scout/_Effect/View_ScoutFile" + rarityVal.ToString();
				GameObject item = MCUIManager.CreateChild( obj.transform.Find( anchorPath ).gameObject, Resources.Load( prefabName ) as GameObject );
				MCSimpleView simple = item.AddComponent<MCSimpleView>();
				simple.InitSprite();
				simple.Sprites["TeamMark"].spriteName = PELDETRO.Card_Ext.ToSpriteNameOfLogoS( info.OfficialTeam );
				if ( rarityVal >= 3 ) {
					StartCoroutine( GetEventSS( item, itemCount ) );
				}
			} else {
				PELDETRO.Item info = new PELDETRO.Item( (int)lotItem.ItemTemplateId, 1 );
				GameObject item = MCUIManager.CreateChild( obj.transform.Find( anchorPath ).gameObject, Resources.Load("_Scout/_Effect/View_ScoutFile0") as GameObject );
				View_ListItem_ItemInfo list = item.AddComponent<View_ListItem_ItemInfo>();
				list.Init( info );
			}
			++itemCount;
		}
		yield return null;
		obj.animation.Play();
		while( true ) {
			yield return null;
		}
	}

	
	/// <summary>
	/// Ends the effect.
	/// </summary>
	public void EndEffect() {
		// Destroy takes effect at the end of the frame, so the callback runs while the object
		// still exists.
		Destroy( this.gameObject );
		if ( m_didEnd != null ) {
			m_didEnd();
		}
	}
	#endregion
}
