using UnityEngine;
using PELDETRO;
using PELDETRO.Raid;

namespace PELDETRO.RankBonus {
	public enum ScreenMode{
		MyRank,		 //自分のランキング画面
		BonusList,	 //ボーナス一覧画面
		BonusAchievement, //ボーナス達成画面
	}
	/// <summary>
	/// The values are implicit: Raid 0, OwnerVS 1 and Burst 2, so member order fixes them.
	/// </summary>
	public enum Mode{
		Raid,	 	 //レイド
		OwnerVS,	 //オーナー対戦
		Burst,		 //バースト
	}

}
