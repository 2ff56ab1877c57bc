using PELDETRO;

namespace PELDETRO.SecretaryWish {
	/// <summary>
	/// None is 0, and the scenes follow implicitly from Quiz 1 through VsOwner 19. Reordering
	/// shifts each later value.
	/// </summary>
	public enum JumpScene{
	    None,
	    Quiz,                       	//クイズ 
		HomeTown,	                    //オーナーの街 
		Pennant,                    	//ペナント 
		Mission,                    	//ミッション 
		TeamInfo,                   	//TOPの　　『オーナー情報』
		CardMix,                    	//カード合体 
		SkillMix,                   	//スキル合体 
		CardSell,                   	//カードを売るSellコーナー 
		PlayerList,                 	//所持カード
		TemaEdit,                   	//チーム編集
		Raid,                       	//プロ野球エキシビジョン 
		Gacha,                      	//ガチャ 
		Shop,                       	//ショップ 
		ItemList,                   	//持ちアイテム 
		PresentBox,                 	//プレゼントボックス 
		FriendList,                 	//フレンドリスト 
		Config,                     	//設定 
		SNS,                        	//SNS 
		VsOwner,	                    //オーナー対戦 
	}
	
	/// <summary>
	/// クエストのカテゴリ
	/// TM_QUEST_CONTROL.questtype
	/// </summary>
	public enum QuestCategory : int{
		/// <summary>
		/// The values are explicit, so reordering the members keeps them stable.
		/// </summary>
		Normal = 0,
		Achieved = 1,	// 達成
		Event = 2,		// イベント
	}
	
	/// <summary>
	/// クエストの色
	/// TM_QUEST_CONTROL.questcolor
	/// </summary>
	public enum QuestColor : int{
		/// <summary>
		/// None (0) is the case with no color, and the colors run from 1 to 5.
		/// </summary>
		None = 0,
		Red = 1,
		Blue = 2,
		Green = 3,
		Silver = 4,
		Gold = 5,
		
	}
}
