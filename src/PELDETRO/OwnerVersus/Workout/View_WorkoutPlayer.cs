/*
 * Shows one workout target card: rarity icon, level, total power, backgrounds from the player's
 * ability state, a button label that depends on IsUltra, and either a Max marker or the try button
 * depending on IsComplete. A small card is created asynchronously and placed under CardAnchor.
 * PlayEffect_1 and PlayEffect_2 play a flash prefab's two animations and share one flash object
 * between them. IsPlayEffect is true while either animation runs, so callers poll it to wait. A
 * tap raises DidTapWorkoutEvent with this view.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;
using System;

namespace PELDETRO.OwnerVersus.Workout {
	public class View_WorkoutPlayer : MCView {
		public GameObject CardAnchor;
		public WorkoutPlayerData PlayerData;
		public GameObject FlushEffectPrefab;
		
		private GameObject cardObj;
		private GameObject flashObj;
		
		public event Action<View_WorkoutPlayer> DidTapWorkoutEvent;
		
		public bool IsPlayEffect{ get; private set; }
	    
	    protected override void OnDestroy() {
	        DidTapWorkoutEvent = null;
	        DestroyCard();
	        base.OnDestroy();
	    }
	    
	    public void Init( WorkoutPlayerData playerData ){
			InitInternalLabel();
			InitInternalSprite();
			InitInternalButton();
			
			// Resets the effect flag so a caller polling IsPlayEffect does not wait on a fresh
			// view.
			IsPlayEffect = false;
			
			InitDisp( playerData );
		}
		
		private void InitDisp( WorkoutPlayerData playerData ){
			this.PlayerData = playerData;
			
			// ===== データ表示 =====
			OwnPlayerCard nowPlayer = PlayerData.Player;
			
			//レアリティのアイコンを変更
			Sprites[ "RarityIcon" ].spriteName = WorkoutHelper.RarityToIconName( nowPlayer.RarityRaw );
			
			//カード側のレベル・総合力表示を変更
			Labels[ "PGM_CardLv" ].text  = nowPlayer.Level.ToString();
			Labels[ "PGM_CardPow" ].text = nowPlayer.TotalPower.ToString();
			
			// The level and power backgrounds share one sprite chosen from the player's current
			// ability state.
			string bgSpriteName = PlayerData.GetNowAbilitySpriteName();
			
			Sprites[ "CardLevelBg" ].spriteName = bgSpriteName;
			Sprites[ "CardPowBg" ].spriteName = bgSpriteName;
			
			//ボタン側の文字目を変更
			Sprites[ "BtnText" ].spriteName = ( playerData.IsUltra )? "Btn_Tup": "Btn_Rup";
			
			Sprites[ "Text_Max" ].gameObject.SetActive( playerData.IsComplete );
			Buttons[ "TryButton" ].gameObject.SetActive( playerData.IsComplete == false );
			
			//名前表示をスケーリングする
			float baseScale = Sprites[ "NameBG" ].transform.localScale.x;
			nowPlayer.SetFullNameScaleToLabel( Labels[ "PGM_Name" ]
								, baseScale );
			
			CreateSmallCard( nowPlayer );
		}
		
		private void CreateSmallCard( OwnPlayerCard player ){
			CardSmall.CreateForDetailButton( player, ( card )=>{
				// The card can arrive after this view is destroyed; it is destroyed at once so it
				// is not left behind.
				if( IsDestroyed ){
					GameObject.Destroy( card.gameObject );
					return;
				}
				// Replaces any earlier card, for example the one from before UpdateDisp.
				DestroyCard();
				cardObj = card.gameObject;
				// The new card takes the anchor's active state in the hierarchy, so it stays
				// hidden while the screen is hidden.
				cardObj.SetActive( CardAnchor.activeInHierarchy );
				MCUIManager.AddChild( CardAnchor, cardObj );
			} );
		}
		
		private void DestroyCard(){
			if( cardObj != null ){
				Destroy( cardObj );
			}
		}
		
		//ワークアウトを実行した場合の処理
		public void PlayEffect_1(){
			StartCoroutine( PlayFlashAnimation() );
		}
		
		private IEnumerator PlayFlashAnimation(){
			IsPlayEffect = true;
			
			// Effect 1 removes any leftover flash and creates a new one. Effect 2 reuses that
			// flash and destroys it at the end.
			DestroyFlashObject();
			Animation anim = CreateFlashAnimation();
			
			anim.Play( "View_Workout_CardEffect1" );
			while( anim.isPlaying ){
				yield return null;
			}
			
			IsPlayEffect = false;
		}
		
		public void PlayEffect_2(){
			StartCoroutine( PlayFlashAnimationReverse() );
		}
		
		private IEnumerator PlayFlashAnimationReverse(){
			IsPlayEffect = true;
			
			Animation anim = CreateFlashAnimation();
			
			anim.Play( "View_Workout_CardEffect2" );
			while( anim.isPlaying ){
				yield return null;
			}
			
			DestroyFlashObject();
			
			IsPlayEffect = false;
		}
		
		private Animation CreateFlashAnimation(){
			// Creates the flash only when none exists, which lets effect 2 pick up the object left
			// by effect 1.
			if( flashObj == null ){
				flashObj = MCUIManager.CreateChild( CardAnchor, FlushEffectPrefab );
			}
			
			return flashObj.GetComponent<Animation>();
		}
		
		private void DestroyFlashObject(){
			if( flashObj != null ){
				Destroy( flashObj );
				flashObj = null;
			}
		}
		
		//ワークアウトをした際の挙動
		private void DidTapWorkout(){
			if( DidTapWorkoutEvent != null ){
				DidTapWorkoutEvent( this );
			}
		}
		
		/// <summary>
		/// ワークアウトの処理をした場合、情報を更新して表示する
		/// </summary>
		public void UpdateDisp( WorkoutPlayerData newData ){
			// Runs the full display setup again, which also requests a new small card; the old one
			// is destroyed when the new one arrives.
			InitDisp( newData );
		}
	}
}
