/*
 * Keeps a single current mini view under this object and swaps it for another prefab from
 * _Mission/_MiniView on each ChangeTo call, initialising the new view's script with the given
 * data. StartInningEffect picks one of six effect prefabs and sounds at random, weighted by the
 * effect parameters for an event type, and reports the end of the animation through a callback.
 * WaitNowViewAnimation lets callers wait on whatever view is current.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;
using PlayerCard = PELDETRO.PlayerCard;
using System;

using TM_MSEC = PELDETRO.Net.Tm_mission_effect_control_list;

public class MissionMiniView : MCView {

	/// <summary>
	/// The view currently shown; CreateMiniView destroys it before creating the next one, and Clear
	/// and OnDestroy also destroy it.
	/// </summary>
	GameObject m_nowGO;

	//---------------------------------------------------------------------------
	private static string[] PrefabNameList = new string[]
	{
		"View_MissionMiniViewGameSetEv",
		"View_MissionMiniViewHit",
		"View_MissionMiniViewHomerun",		
		"View_MissionMiniViewStrikeOut",		
		"View_MissionMiniViewItemGetEv",
		"View_MissionMiniViewLegendCoach",
	};
	
	/// <summary>
	/// Paired by index with PrefabNameList and with the six rate columns read in StartInningEffect,
	/// so all three must keep the same length and order.
	/// </summary>
	private static YTSSoundClip[] SoundClipList = new YTSSoundClip[]
	{
		YTSSoundClip.SE_GameSet,
		YTSSoundClip.SE_HitBote,
		YTSSoundClip.SE_Dijest_Hitnice,
		YTSSoundClip.SE_Dijest_CatchStraight,
		YTSSoundClip.SE_Success,
		YTSSoundClip.SE_Success,
	};

	//---------------------------------------------------------------------------
	protected override void OnDestroy()
	{
		Clear();

		base.OnDestroy();
	}

	//-------------------------------------------------------------------
	public void Clear()
	{
		if ( m_nowGO != null )
		{
			Destroy( m_nowGO );
			System.GC.Collect();
		}
	}

	//---------------------------------------------------------------------------
	public void ChangeToDefault()
	{
		CreateMiniView("View_MissionMiniViewDefault");
	}

	//-------------------------------------------------------------------
	public void ChangeToCardGet(PlayerCard card, int autoSellYp = 0)
	{
		CreateMiniView("View_MissionMiniViewCardGet");
		m_nowGO.GetComponent<View_MissionMiniViewCardGet>().Init(card, autoSellYp);
	}

	//-------------------------------------------------------------------
	public void ChangeToPreview(RocMission data, bool bDispImmediate)
	{
		CreateMiniView("View_MissionMiniViewPreview");
		m_nowGO.GetComponent<View_MissionMiniViewPreview>().Init(data);

		// With bDispImmediate, every animation state is moved to its end, so the preview appears
		// already finished.
		if( bDispImmediate && m_nowGO.animation != null )
		{
			foreach( AnimationState state in m_nowGO.animation )
			{
				state.time = state.length;
			}
		}
	}

	//-------------------------------------------------------------------
	public void ChangeToItemGet(int itemId)
	{
		Item item = new Item(itemId);
		// The prefab is chosen by item use type: SpUpMission and ContributeUpMission each have
		// their own bonus view sharing one script, and any other type gets the plain item view.
		if( item.UseType == ItemUseType.SpUpMission )
		{
			CreateMiniView("View_MissionMiniViewItemGet_Bonus2");
			m_nowGO.GetComponent<View_MissionMiniViewItemGetBonus>().Init(itemId);
		}
		else if( item.UseType == ItemUseType.ContributeUpMission )
		{
			CreateMiniView("View_MissionMiniViewItemGet_Bonus");
			m_nowGO.GetComponent<View_MissionMiniViewItemGetBonus>().Init(itemId);
		}
		else
		{
			CreateMiniView("View_MissionMiniViewItemGet");
			m_nowGO.GetComponent<View_MissionMiniViewItemGet>().Init(itemId);
		}
	}

	//-------------------------------------------------------------------
	public void ChangeToInstancyItemGet(int itemId)
	{
		// 広告見たーの報酬演出はアイテム表示だけ
		CreateMiniView("View_MissionMiniViewItemGet");
		m_nowGO.GetComponent<View_MissionMiniViewItemGet>().Init(itemId);
	}

	//-------------------------------------------------------------------
	public void ChangeToFriend(RocFriendInfo data)
	{
		CreateMiniView("View_MissionMiniViewFriend");
		m_nowGO.GetComponent<View_MissionMiniViewFriend>().Init(data);
	}

	//-------------------------------------------------------------------
	public IEnumerator ChangeToGameSet(RocMission missionData, RocFowardInning inningData)
	{
		// A coroutine, so callers can wait for the game-set view's own initialisation to finish.
		CreateMiniView("View_MissionMiniViewGameSet");
		var view = m_nowGO.GetComponent<View_MissionMiniViewGameSet>();
		yield return StartCoroutine( view.Init(missionData, inningData) );
	}

	//-------------------------------------------------------------------
	public View_MissionMiniViewPreviewOpenGame ChangeToPreviewOpenGame(RocMission data, bool bDispImmediate)
	{
		// Returns the script so the caller can keep working with the open-game preview.
		CreateMiniView("View_MissionMiniViewPreviewOpenGame");
		
		var script = m_nowGO.GetComponent<View_MissionMiniViewPreviewOpenGame>();
		script.Init(data);

		if( bDispImmediate && m_nowGO.animation != null )
		{
			foreach( AnimationState state in m_nowGO.animation )
			{
				state.time = state.length;
			}
		}
		
		return script;
	}

	//-------------------------------------------------------------------
	public void ChangeToOpenGameWin()
	{
		CreateMiniView("View_MissionMiniViewOpenGameWin");
	}

	//-------------------------------------------------------------------
	public void ChangeToOpenGameLose()
	{
		CreateMiniView("View_MissionMiniViewOpenGameLose");
	}

	//-------------------------------------------------------------------
	public void ChangeToOther()
	{
		CreateMiniView("View_MissionMiniViewOther");
	}

	//-------------------------------------------------------------------
	public void ChangeToRaid(int raidId, int raidTemplateId, int rivalTemplateId)
	{
		var raidPrm = YTSParams.GetRaidTeamInfo(raidTemplateId, rivalTemplateId);
		// Without raid parameters, the current view is left unchanged.
		if(raidPrm == null){return;}

		// A nonzero team_type selects the special raid view.
		if(raidPrm.team_type != 0)
		{
			CreateMiniView("View_MissionMiniViewRaid_Sp");
			var raidGO = m_nowGO.GetComponent<View_MissionMiniViewRaidSp>();
			raidGO.Init(raidId, raidTemplateId, rivalTemplateId);
		}
		else
		{
			CreateMiniView("View_MissionMiniViewRaid");
			var raidGO = m_nowGO.GetComponent<View_MissionMiniViewRaid>();
			raidGO.Init(raidId, raidTemplateId, rivalTemplateId);
		}
	}

	//-------------------------------------------------------------------
	public void ChangeToDayClear()
	{
		CreateMiniView("View_MissionMiniViewDayClear");
	}

	//-------------------------------------------------------------------
	public void ChangeToStageClear()
	{
		CreateMiniView("View_MissionMiniViewStageClear");
	}

	//-------------------------------------------------------------------
	public void ChangeToBurstItemGet()
	{
		CreateMiniView("View_MissionMiniViewCoachGet");
	}

	//-------------------------------------------------------------------
	public void StartInningEffect( int eventType, Action didEnd )
	{
		// Uses the effect row whose mission_event_id equals eventType.
		var msecParam = YTSApp.SharedInstance.ParamManager.GetParam<Tm_mission_effect_control>();
		var effectParam = Array.Find(msecParam.items, (TM_MSEC i) => i.mission_event_id == eventType);

		int[] rates = new int[]{
			effectParam.rate_0, effectParam.rate_1,
			effectParam.rate_2, effectParam.rate_3,
			effectParam.rate_4, effectParam.rate_5
			};

		// Weighted pick. Example: rates 10,20,0,0,0,0 give a sum of 30; a roll of 15 is not below
		// 10, becomes 5, and is below 20, so index 1 is chosen. When every rate is zero, the roll
		// is 0, no rate wins and index stays 0.
		int sum = 0;
		foreach( var r in rates ) { sum += r; }

		int rand = UnityEngine.Random.Range(0, sum);

		int index = 0;
		for( int i = 0; i < rates.Length; ++i )
		{
			if( rand < rates[i] )
			{
				index = i;
				break;
			}
			rand -= rates[i];
		}

		YTSSoundControl.SharedInstance.PlaySE(SoundClipList[index], false);
		CreateMiniView(PrefabNameList[index]);

		// didEnd runs after the chosen view's animation stops.
		StartCoroutine( WaitNowViewAnimation(didEnd) );
	}

	//-------------------------------------------------------------------
	public IEnumerator WaitNowViewAnimation(Action didEnd = null)
	{
		// With no view or no animation, the callback runs at once.
		if( m_nowGO == null || m_nowGO.animation == null )
		{
			if(didEnd != null){didEnd();}
			yield break;
		}
		
		while(m_nowGO.animation.isPlaying) { yield return null; }

		if(didEnd != null){didEnd();}
	}

	//-------------------------------------------------------------------
	private void CreateMiniView( string prefabName )
	{
		// Every ChangeTo method goes through here: the previous view is handed to Destroy and a
		// garbage collection is forced before the next prefab is loaded.
		if ( m_nowGO != null )
		{
			Destroy( m_nowGO );
			System.GC.Collect();
		}

		m_nowGO = MCUIManager.CreateChild( gameObject, Resources.Load( "_Mission/_MiniView/" + prefabName ) as GameObject );
	}

	//-------------------------------------------------------------------
	public void SetEnableCardCamera(bool bEnable)
	{
		// Only the open-game preview has a card camera; for any other current view this does
		// nothing.
		var v = m_nowGO.GetComponent<View_MissionMiniViewPreviewOpenGame>();
		if(v != null)
		{
			v.CardCamera.enabled = bEnable;
		}
	}

	//-------------------------------------------------------------------
	public void SetEnableButton(bool bEnable)
	{
		if(m_nowGO != null)
		{
			// Enables or disables every button message in the current view, nested ones included;
			// does nothing when no view exists.
			var buttons = m_nowGO.GetComponentsInChildren<UIButtonMessage>();
			foreach( var b in buttons )
			{
				b.SetEnable(bEnable);
			}
		}
	}
}
