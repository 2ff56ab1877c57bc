/*
 * Controls the step-up gacha screen. Init must set the first gacha ID before OnInit runs. OnInit
 * loads the asset atlas, then InitRequest fetches the gacha list and either fails or chooses the
 * first display mode. OnDispStart plays background music and hands that mode to the screen data.
 * Each ChangeModeEvent then swaps the displayed screen through GoNextScreen.
 */
using PELDETRO;
using UnityEngine ;
using System;
using System.Collections ;
using System.Collections.Generic ;
using PELDETRO ;
using PELDETRO.Net ;

using PELDETRO.StepUpGacha ;

public class StepUpGachaSController : MCScreenController 
{
	int firstViewID ;
	DispMode firstViewMode ;
	StepUpGachaScreen screenData ;
	GameObject currentScreen ;

	/// <summary>
	/// This is set when the user's flags hold a retry right but the fetched data has none or
	/// contains no gacha. It is exposed so the caller can react after OnInit reports failure.
	/// </summary>
	bool bExpiredRetryRight ;

	public bool IsExistExpiredRetryRight {
		get { return bExpiredRetryRight ; }
	}

	public void Init(int firstViewID)
	{
		this.firstViewID = firstViewID ;
		this.bExpiredRetryRight = false ;
	}

	/// <summary>
	/// The handler is removed so screenData does not keep calling into a disposed controller.
	/// </summary>
	public override void Dispose()
	{
		if(screenData != null) screenData.ChangeModeEvent -= ChangeMode ;
		
		base.Dispose() ;
	}

	public override void OnInit (Action<bool> didEnd)
	{
		YTSApp.SharedInstance.PartsAssets.ClearMemCache();
		YTSApp.SharedInstance.PartsAssets.LoadAtlas(PartsAssetBundleType.StepUpGacha, (bool bError) => {
			if (bError){
				didEnd(false) ;
				return;
			}
			InitRequest(didEnd) ;
		}) ;
	}
	
	void InitRequest(Action<bool> didEnd)
	{
		screenData = new StepUpGachaScreen() ;
		screenData.ChangeModeEvent += ChangeMode ;
		screenData.UpdateGachaList(firstViewID, (bool bSuccess)=> {
			if (IsDestroyed || !bSuccess){
				didEnd(false) ;
				return;
			}
			
			// This check runs before the no-data dialog. So with the retry flag set and no gacha
			// data, initialisation fails with only the expired flag set and no dialog is shown.
			if( StepUpGachaHelper.IsHaveRetryRight )
			{
				if( !screenData.IsHaveRetryRight || screenData.IsNothingGachaData )
				{
					bExpiredRetryRight = true;
					didEnd(false) ;
					return ;
				}
			}

			if (screenData.IsNothingGachaData)
			{
				var dialog = CommonDialogFactory.CreateSystemErrorWithClose();
				dialog.Init(Localization.instance["STEPUP_GACHA_ERROR_INVALID_ALL"], ()=>{
					YTSScreenNavigator.SharedInstance.GoToSceneMypage((bSuccess_2)=>{}) ;
				});
				didEnd(false) ;
				return ;
			}			
			
			// The Result screen opens first only when both the user's flags and the fetched data
			// have a retry right. Otherwise the Top screen opens first.
			if( StepUpGachaHelper.IsHaveRetryRight && screenData.IsHaveRetryRight )
			{
				firstViewMode = DispMode.Result;
			}
			else
			{
				firstViewMode = DispMode.Top;
			}

			didEnd(true) ;
		}) ;
	}

	public override void OnDispStart ()
	{
		YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);
		screenData.ChangeMode(firstViewMode);
	}

	void ChangeMode(DispMode mode)
	{
		StartCoroutine(GoNextScreen(mode)) ;
	}
	
	IEnumerator GoNextScreen(DispMode mode)
	{
		// Input stays locked for the whole swap, including the frames spent unloading, and is
		// unlocked after the new screen is created.
		MCUIManager.SharedInstance.LockInput = true ;
		
		// The old screen is destroyed and caches are cleared, then unused assets are unloaded and
		// garbage is collected, all before the next screen loads, so the two screens are not held
		// in memory together.
		ClearCurrentScreen();
		YTSApp.SharedInstance.CardAssets.ClearMemCache(false);
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		yield return null;
		
		// Any mode other than Top and Result creates no screen, leaving the controller empty once
		// input is unlocked.
		switch(mode){
		case DispMode.Top: 
			InitScreenTop() ;
			break ;
		case DispMode.Result: 
			InitScreenResult() ;
			break ;
		}
		
		MCUIManager.SharedInstance.LockInput = false ;
	}

	void InitScreenTop() 
	{
		currentScreen = MCUIManager.CreateChild(gameObject, MCSceneAssets.Load("_StepUpGacha/Screen_StepUpGacha_Top") as GameObject);
		currentScreen.GetComponent<Screen_StepUpGacha_Top>().Init(screenData) ;
	}

	void InitScreenResult() 
	{
		currentScreen = MCUIManager.CreateChild(gameObject, MCSceneAssets.Load("_StepUpGacha/Screen_StepUpGacha_Result") as GameObject);
		currentScreen.GetComponent<Screen_StepUpGacha_Result>().Init(screenData) ;
	}

	void ClearCurrentScreen()
	{
		if (currentScreen != null){
			Destroy(currentScreen) ;
			currentScreen = null ;
		}
	}

}
