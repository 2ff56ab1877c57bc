/*
 * Holds a global switch read by mc.Debug.LogWarning. While IsEnable is false, warnings sent
 * through that method are dropped, but direct UnityEngine.Debug calls still log.
 */
namespace MeldavelMC.Unity
{
	/// <summary>
	/// デバッグ出力の有効/無効(重い処理の間は止める).
	/// </summary>
	public static class MCDebug
	{
		static bool s_bEnable = true;

		public static bool IsEnable
		{
			get { return s_bEnable; }
			set { s_bEnable = value; }
		}
	}
}

namespace mc
{
	/// <summary>
	/// MCDebug.IsEnable のときだけ出すログ.
	/// </summary>
	public static class Debug
	{
		public static void LogWarning(object message)
		{
			if (MeldavelMC.Unity.MCDebug.IsEnable)
			{
				UnityEngine.Debug.LogWarning(message);
			}
		}
	}
}
