namespace PELDETRO.SecretaryAdvice {
	/// <summary>アドバイスの種別</summary>
	public enum AdviceType {
		Default,    // 共通
		FielderStrength,    // 野手の強さ
		PitcherStrength,    // 投手力
		ProperBattingOrder, // 得意な打順
		Skill,              // 相性の良さ
		Cooperation,        // 連携度
		TeamColor,          // チームの雰囲気
		Condition,          // チーム全体のコンディション
		KeyPlayer,          // キープレイヤー
		BatteryEvaluation,  // バッテリーの相性
	}
	
	public enum TeamSide {
		Self,	// 自分チーム
		Other,	// 相手チーム
	}
	
	/// <summary>
	/// These have the same names as AdviceType but in a different order, so the values differ.
	/// FielderStrength is 1 there but 0 here.
	/// </summary>
	public enum AnalysisParams {
		FielderStrength,	// 野手の強さ
		Condition,	    	// チーム全体のコンディション
		TeamColor,	    	// チームの雰囲気
		Cooperation,    	// 連携度
		Skill,	        	// 相性の良さ
		BatteryEvaluation,	// バッテリーの相性
		ProperBattingOrder,	// 得意な打順
		PitcherStrength,	// 投手力
	}
	
	
	
}
