using UnityEngine;

namespace PELDETRO.Notification {
	// 通知の種別
	public enum LocalNotificationType {
		/// <summary>
		/// Values are implicit from 0, so reordering members changes every later value.
		/// </summary>
		RecoveryActionPoint,	// アクションポイント回復通知
		RecoveryGamePoint,		// ゲームポイント回復要求通知
		RecoveryOwnerVsPoint,	// オーナー対戦POINT回復
		NextLoginBonus,			// 次回ログインボーナス
	}
}
