/*
 * Names the integer codes the server sends in AbilityExplosionHistory fields; each class defines
 * one value and notes the other value beside it.
 */
namespace PELDETRO.Net
{
	// 能力爆発の履歴(AbilityExplosionHistory)の各値. サーバからは int で届く.

	/// <summary>能力爆発の結果(AbilityExplosionHistory.Result)</summary>
	public static class AbilityExplosionResult
	{
		public const int AbilityExplosionResultSuccess = 1;	// 成功(0:失敗)
	}

	/// <summary>能力爆発を実行した場所(AbilityExplosionHistory.ExecType)</summary>
	public static class AbilityExplosionType
	{
		public const int AbilityExplosionTypeMission = 0;	// ミッションから(1:バースト画面から)
	}

	/// <summary>能力爆発の精算状態(AbilityExplosionHistory.IsAccounting)</summary>
	public static class AbilityExplosionAccountState
	{
		public const int Already = 1;	// 精算済み(0:未精算)
	}
}
