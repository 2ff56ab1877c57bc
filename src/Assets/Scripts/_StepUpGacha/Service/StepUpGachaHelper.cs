/*
 * Reads and clears the bit with value 16 in the user's general notification flags as the retry
 * right, and reports whether any step-up gacha management entry passes validation.
 */
using UnityEngine ;
using PELDETRO.Net ;

public static class StepUpGachaHelper
{
	/// <summary>再挑戦権をもっているかどうか</summary>
	public static bool IsHaveRetryRight
	{
		get
		{
			// 0~65535 で16bitなので32bit整数であるintでOK
			int flags = YTSApp.SharedInstance.MyUser.Info.Dynamic.GeneralNotification ;
			// With flags of 19, 19 & 16 is 16, so the result is true. With flags of 3 the result
			// is false.
			return ((flags & 16) != 0) ;
		}
	}
	
	/// <summary>当選時に再挑戦権を失う</summary>
	public static void LoseRetryRight()
	{
		// 0~65535 で16bitなので32bit整数であるintでOK
		int flags = YTSApp.SharedInstance.MyUser.Info.Dynamic.GeneralNotification ;
		// Only that bit is cleared, for example 19 becomes 3. The other flags are passed back
		// unchanged.
		flags &= ~16 ;
		YTSApp.SharedInstance.MyUser.Info.Dynamic.UpdateGeneralNotification( flags ) ;
	}
	
	/// <summary>受注期間かどうか</summary>
	public static bool IsStepUpGachaPeriod()
	{
		// 販売期間をチェック
		var itemList = YTSApp.SharedInstance.ParamManager.GetParam<Tm_stepup_gacha_management>().items ;
		foreach(var i in itemList){
			// The loop returns on the first valid entry. An empty list gives false.
			if (TemplateValidationHelper.IsValid(i)) {	// 受注期間内かどうか
				return true ;
			}
		}
		return false ;
	}

}
